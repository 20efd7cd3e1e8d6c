/*
 * Holds app-wide constants. The API base address is read from the CALBEVIO_SERVER environment
 * variable, with a built-in fallback, and ends in a {0} placeholder for string.Format. The rest
 * are the embedded SVG resource prefix and enums whose explicit numbers fix the bill status,
 * supply type and CMS folder codes.
 */
using CalbeVio.Helpers;

namespace CalbeVio.Services
{
    public static class Constants
    {
        /// <summary>
        /// Evaluated on every access. string.Format(ApiUrl, "login") yields the base address
        /// followed by login, so the base must end with a slash.
        /// </summary>
        public static string ApiUrl => (System.Environment.GetEnvironmentVariable("CALBEVIO_SERVER") ?? "https://energy-app-api.example/") + "{0}";

        public static string PathSVGImages = "CalbeVio.SVGs";
        public enum BillStatus
        {

            PAID = 0,

            REFOUNDED = 1,

            INCHARGE = 2,

            INSTALLMENTS = 3,

            TOBEPAY = 4,

            PARTIALPAID = 5,

            TOBEREFOUND = 6,

            EXPIRING = 7,

            EXPIRED = 8,

            DELAY = 9
        };

        public static class Apiuser
        {
            public static string username => "APIInternalUser";         

            public static string password => "<API_PASSWORD>";
        }

        public enum SupplyType
        {
            ELE = 0,

            GAS = 1
        }

        public enum CMSFolders
        {
            labels = 0
        }
    }
}
