/*
 * Flat reply for a promo code check: validity and discount flags, discount value and type, partner
 * fields and vas-prefixed counterparts.
 */
namespace CalbeVio.FenrelioApiService.Responses
{
    public class CheckPromoCodeResponse
    {
        public int code { get; set; }
        public bool check { get; set; }
        public string message { get; set; }
        public bool isValid { get; set; }
        public bool isDiscount { get; set; }
        /// <summary>
        /// This and the other object-typed members take whatever JSON value arrives, so callers
        /// must check the runtime type before use.
        /// </summary>
        public object promoCode { get; set; }
        public string promoName { get; set; }
        public object attributeCode { get; set; }
        public bool isPartnerRedeemable { get; set; }
        public string promoPartnerCode { get; set; }
        /// <summary>
        /// A string, not a number, so any arithmetic on it needs parsing first.
        /// </summary>
        public string discountValue { get; set; }
        public string discountType { get; set; }
        public object discountDuration { get; set; }
        public object promoType { get; set; }
        public object promoId { get; set; }
        public object circleId { get; set; }
        public bool isVas { get; set; }
        public object vasDiscountType { get; set; }
        public object vasDiscountValue { get; set; }
        public object vasDiscountDuration { get; set; }
        public object vasDiscountDescr { get; set; }
        public object vasProductsCode { get; set; }
        public object fiscalCodePortante { get; set; }
        public object promoCompleanno { get; set; }
        public object giorniValidi { get; set; }
    }
}
