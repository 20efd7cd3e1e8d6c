/*
 * A content-managed initiative card: title, subtitle, type, button text, large image and the URL
 * it points to.
 */
namespace CalbeVio.Model
{
    public class CMS_Initiative : CMS_BaseModel
    {
        public string InitiativeTitle { get; set; }
        public string InitiativeSubTitle { get; set; }
        public string InitiativeType { get; set; }
        public string InitiativeButtonText { get; set; }
        public string InitiativeBigImage { get; set; }
        public string InitiativeUrl { get; set; }
    }
}
