/*
 * A content-managed link pairing a URL with its display text.
 */
namespace CalbeVio.Model
{
    public class CMS_Link : CMS_BaseModel
    {
        public string Url { get; set; }
        public string Text { get; set; }
    }
}
