/*
 * Reply listing promotions: an int code, a message and a list of Promotion records. Each record
 * carries identity, account, status, validity, discount and VAS discount fields. All of them are
 * strings except the active flag.
 */
using System.Collections.Generic;

namespace CalbeVio.FenrelioApiService.Responses
{
    public class Promotion
    {
        public string title { get; set; }
        public string circleId { get; set; }
        public string id { get; set; }
        public string status { get; set; }
        public string code { get; set; }
        public string validityStart { get; set; }
        public string validityEnd { get; set; }
        public string discountValue { get; set; }
        public string discountType { get; set; }
        public string discountDuration { get; set; }
        /// <summary>
        /// active is a non-nullable bool, so a record without it reads as inactive.
        /// </summary>
        public bool active { get; set; }
        public string accountId { get; set; }
        public string description { get; set; }
        public string primary { get; set; }
        public string vasCode { get; set; }
        public string vasDiscountType { get; set; }
        public string vasDiscountValueprimary { get; set; }
        public string vasDiscountDuration { get; set; }
    }

    public class UserPromoResponse
    {
        /// <summary>
        /// code is an int, so a missing code reads as 0.
        /// </summary>
        public int code { get; set; }
        public string message { get; set; }
        /// <summary>
        /// promotions may be null or empty when the reply lists nothing; check before iterating.
        /// </summary>
        public List<Promotion> promotions { get; set; }
    }
}
