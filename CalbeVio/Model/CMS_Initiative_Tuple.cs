/*
 * Groups two initiative entries into one content-managed item, each in its own property.
 */
namespace CalbeVio.Model
{
    public class CMS_Initiative_Tuple : CMS_BaseModel
    {
        public CMS_Initiative Initiative1 { get; set; }
        public CMS_Initiative Initiative2 { get; set; }


    }
}
