/*
 * A content-managed promotion with a title, short and long descriptions, and a
 * terms-and-conditions link.
 */
namespace CalbeVio.Model
{
    public class CMS_Promo : CMS_BaseModel
    {
        public string PromoTitle { get; set; }
        public string PromoShortDescription { get; set; }
        public string PromoLongDescription { get; set; }
        public string PromoTermsAndConditionsLink { get; set; }

    }
}
