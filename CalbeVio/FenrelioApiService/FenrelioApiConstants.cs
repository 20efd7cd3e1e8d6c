/*
 * Shared, mutable static settings: service base addresses taken from the CALBEVIO_SERVER
 * environment variable with built-in fallbacks, and energy-meter item codes each paired with a
 * price-tag code.
 */
namespace CalbeVio.FenrelioApiService
{
    public static class FenrelioApiConstants
    {
        public static string SsoUrl { get; set; } = null;
        /// <summary>
        /// Both Salesforce addresses have their own fallback but read the same variable, so when it
        /// is set they are equal; NotificationService copies them once in its static constructor.
        /// </summary>
        public static string SalesforceUrl { get; set; } = System.Environment.GetEnvironmentVariable("CALBEVIO_SERVER") ?? "https://YOUR_MC_SUBDOMAIN.rest.marketingcloudapis.com";
        public static string SalesforceUrlToken { get; set; } = System.Environment.GetEnvironmentVariable("CALBEVIO_SERVER") ?? "https://YOUR_MC_SUBDOMAIN.auth.marketingcloudapis.com";
        public static string ApiUrl { get; set; } = null;
        public static string SamsungShopSharedSecret { get; set; } = "YOUR_SHARED_SECRET";
        public static string VasEnergyMeter = "Fenrelio00343";
        public static string VasEnergyMeterPriceTagCode = "040505EFFL10XXPULSEE23882410";
        public static string VasEnergyMeterIncluded = "Fenrelio00347";
        public static string VasEnergyMeterIncludedPriceTagCode = "040505EFFL10XXPULSEEFIX26022010";
    }
}
