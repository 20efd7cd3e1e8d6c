/*
 * Display shape for a promotion: title, validity, discount value, type and duration, status flags,
 * a user count and total discount, short and long descriptions, a terms link, a code and a circle
 * id.
 */
namespace CalbeVio.FenrelioApiService.Responses
{
    public class PromotionView
    {
        public bool myPromo { get; set; }
        public string title { get; set; }
        public string validityStart { get; set; }
        public string validityEnd { get; set; }
        public string discountValue { get; set; }
        public string discountType { get; set; }
        public string discountDuration { get; set; }
        public bool active { get; set; }
        public string primary { get; set; }
        public int countUser { get; set; }
        /// <summary>
        /// totalDiscount is a double while discountValue is a string, so the two cannot be compared
        /// without parsing.
        /// </summary>
        public double totalDiscount { get; set; }
        public string description { get; set; }
        public string longDescription { get; set; }
        public string termsAndConditionsLink { get; set; }
        public string code { get; set; }
        public string circleId { get; set; }
    }
}
