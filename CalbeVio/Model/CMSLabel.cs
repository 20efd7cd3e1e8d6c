/*
 * A content-managed item that carries one label text in LabelValue.
 */
namespace CalbeVio.Model
{
    public class CMS_Label : CMS_BaseModel
    {
        public string LabelValue { get; set; }
    }
}
