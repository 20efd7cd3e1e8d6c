/*
 * Shared base for content-managed items, adding uuid, slug, language and name to the
 * JSON-serializable model.
 */
namespace CalbeVio.Model
{
    public class CMS_BaseModel : BaseBindingModel
    {
        public string uuid { get; set; }
        public string slug { get; set; }
        public string lang { get; set; }
        public string name { get; set; }
    }
}
