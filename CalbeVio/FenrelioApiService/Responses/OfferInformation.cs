/*
 * Describes one offer. It holds product codes and name, brand, product and price types, commodity,
 * validity dates, contract length, customer segment and bundle, followed by price fields and
 * discount blocks. Prices are nullable doubles, so a price the offer lacks stays null instead of
 * reading as zero. Each discount kind (bonus, dual, new customer, promo, recurring, SDD) repeats
 * the same four string fields: description, period, type and value.
 */
using System;

namespace CalbeVio.FenrelioApiService.Responses
{
    public class OfferInformation
    {
        public string productCode { get; set; }
        public string productPriceTagCode { get; set; }
        public string brand { get; set; }
        public string productType { get; set; }
        public string priceType { get; set; }
        public string productName { get; set; }
        public string commodity { get; set; }
        public string powerRateType { get; set; }
        /// <summary>
        /// startDate and endDate are non-nullable DateTime. If absent, they keep DateTime.MinValue,
        /// so check for that before comparing dates.
        /// </summary>
        public DateTime startDate { get; set; }
        public DateTime endDate { get; set; }
        /// <summary>
        /// contractLength and flagPlacet are ints and read as 0 when missing, so a real 0 cannot be
        /// told apart from an absent value.
        /// </summary>
        public int contractLength { get; set; }
        public int flagPlacet { get; set; }
        public string profileConsumptionEE { get; set; }
        public string customerSegment { get; set; }
        public string bundleCode { get; set; }
        public string bundleName { get; set; }
        /// <summary>
        /// Gas has one flat price and one spread price, each null when not supplied.
        /// </summary>
        public double? gasFlatPrice { get; set; }
        public double? gasSpreadPrice { get; set; }
        /// <summary>
        /// Power flat and spread prices come in F0, F1, F2, F23 and F3 variants. Any of them may be
        /// null, so sum or compare them only after a null check.
        /// </summary>
        public double? powerFlatPriceF0 { get; set; }
        public double? powerFlatPriceF1 { get; set; }
        public double? powerFlatPriceF2 { get; set; }
        public double? powerFlatPriceF23 { get; set; }
        public double? powerFlatPriceF3 { get; set; }
        public double? powerSpreadPriceF0 { get; set; }
        public double? powerSpreadPriceF1 { get; set; }
        public double? powerSpreadPriceF2 { get; set; }
        public double? powerSpreadPriceF23 { get; set; }
        public double? powerSpreadPriceF3 { get; set; }
        /// <summary>
        /// The Multi series runs F1 to F6 for both flat and spread prices, separately from the F0
        /// to F3 set above.
        /// </summary>
        public double? powerFlatPriceMultiF1 { get; set; }
        public double? powerFlatPriceMultiF2 { get; set; }
        public double? powerFlatPriceMultiF3 { get; set; }
        public double? powerFlatPriceMultiF4 { get; set; }
        public double? powerFlatPriceMultiF5 { get; set; }
        public double? powerFlatPriceMultiF6 { get; set; }
        public double? powerSpreadPriceMultiF1 { get; set; }
        public double? powerSpreadPriceMultiF2 { get; set; }
        public double? powerSpreadPriceMultiF3 { get; set; }
        public double? powerSpreadPriceMultiF4 { get; set; }
        public double? powerSpreadPriceMultiF5 { get; set; }
        public double? powerSpreadPriceMultiF6 { get; set; }
        /// <summary>
        /// Discount values and periods are strings, not numbers, so callers must parse them before
        /// any arithmetic.
        /// </summary>
        public string discountBonusDescription { get; set; }
        public string discountBonusPeriod { get; set; }
        public string discountBonusType { get; set; }
        public string discountBonusValue { get; set; }
        public string discountDualDescription { get; set; }
        public string discountDualPeriod { get; set; }
        public string discountDualType { get; set; }
        public string discountDualValue { get; set; }
        public string discountNewCustomerDescription { get; set; }
        public string discountNewCustomerPeriod { get; set; }
        public string discountNewCustomerType { get; set; }
        public string discountNewCustomerValue { get; set; }
        public string discountPromoDescription { get; set; }
        public string discountPromoPeriod { get; set; }
        public string discountPromoType { get; set; }
        public string discountPromoValue { get; set; }
        public string discountRecurringDescription { get; set; }
        public string discountRecurringPeriod { get; set; }
        public string discountRecurringType { get; set; }
        public string discountRecurringValue { get; set; }
        public string discountSDDDescription { get; set; }
        public string discountSDDPeriod { get; set; }
        public string discountSDDType { get; set; }
        public string discountSDDValue { get; set; }
        /// <summary>
        /// The profile fields are plain strings as well, with no set of allowed values enforced
        /// here.
        /// </summary>
        public string profileAdvancedAssistance { get; set; }
        public string profileEnvironmentalInterest { get; set; }
        public string profileInterestUpgrade { get; set; }
        public string profilePropensityPlan { get; set; }
        /// <summary>
        /// vasPrice is a string and pairs with its unit in vasUom.
        /// </summary>
        public string vasPrice { get; set; }
        public string vasUom { get; set; }
    }

}
