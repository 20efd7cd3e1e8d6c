/*
 * Process-wide static store shared by the app: API responses, CMS content, tokens and expirations,
 * the current user, cookies and Midori state, all as mutable static members. Reference members
 * read as null until some code assigns them. The helpers read from it: ParameterHelper reads
 * Parameters, SupportDataHelper reads CMSSupportData, the translate helpers read CMSLabels,
 * LangCode and ZenvotecResources. MidoriHelper and Settings write the Midori and token fields.
 */
using System;
using System.Collections.Generic;
using System.Net;
using CalbeVio.Model;
using CalbeVio.FenrelioApiService.Responses;
using CalbeVio.Models;
using CalbeVio.Models.FenrelioApiResponses;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Xamarin.Forms;
using CalbeVio.Services;
using DaldeTor;

namespace CalbeVio.Helpers
{
    public static class SavedEntityInstance
    {
        /// <summary>
        /// Groups the latest Fenrelio API responses, one static slot per call. The nested class
        /// adds no state of its own.
        /// </summary>
        public static class FenrelioAPIResponse
        {
            public static FenrelioApiLoginResponse loginResponse { get; set; }
            public static FenrelioApiLoginMFAResponse loginMFAResponse { get; set; }

            public static Web0060Response Web0060_Response { get; set; }
            public static Web0061Response Web0061_Response { get; set; }
            public static Web0050Response Web0050_Response { get; set; }
            public static Web0055Response Web0055_Response { get; set; }

            public static SendOTPResponse SendOTP_Response { get; set; }
            public static VerifyOTPResponse VerifyOTP_Response { get; set; }

            public static Web0575Response Web0575_Response { get; set; }
            public static Web0450Response Web0450_Response { get; set; }

            public static GetAllVasResponse GetAllVas_Response { get; set; }
            public static UserPromoResponse UserPromoResponse { get; set; }

        }

        public static class CMSResponse
        {
            public static CMS_Version CmsVersion { get; set; }
        }

        /// <summary>
        /// A public field rather than a property, unlike most members here.
        /// </summary>
        public static Xamarin.Forms.OSAppTheme AppTheme;


        /// <summary>
        /// TranslateHelper finds a label only when its lang equals this value exactly.
        /// </summary>
        public static string LangCode { get; set; }

        public static string CMSResourceUrlAppIcon { get; set; }

        public static List<CMS_Language> CMSLanguages { get; set; }
        public static List<CMS_Label> CMSLabels { get; set; }
        public static List<CMS_Status> CMSStatus { get; set; }
        public static List<CMS_VasPoints> CMSVasPoints { get; set; }
        public static List<CMS_Vas> CMSVas { get; set; }
        /// <summary>
        /// SupportDataHelper queries this list without a null check, so it must be loaded before
        /// those helpers are called.
        /// </summary>
        public static List<CMS_SupportData> CMSSupportData { get; set; }
        public static List<CMS_Link> CMSLinks { get; set; }
        public static List<CMS_Initiative> CMSInitiatives { get; set; }
        public static List<CMS_Promo> CMSPromos { get; set; }
        public static List<Datum> AllSelfReading { get; set; }
        /// <summary>
        /// ParameterHelper tolerates this being null and then returns null.
        /// </summary>
        public static List<Parameter> Parameters { get; set; }
        public static List<AppVersion> AppVersions { get; set; }
        /// <summary>
        /// Kept as object; ZenvotecTranslateHelper parses its ToString() as JSON on every lookup.
        /// </summary>
        public static object ZenvotecResources { get; set; }
        public static SupportRequestSectionResponse SupportSections { get; set; }
        /// <summary>
        /// Settings.removeLastLoginData resets this to an empty string and APITokenExpiration to
        /// the current time.
        /// </summary>
        public static string APIToken { get; set; }
        public static DateTime APITokenExpiration { get; set; }
        public static string MidoriToken { get; set; }
        /// <summary>
        /// LaunchMidori passes this token when it reconfigures the library.
        /// </summary>
        public static string JWTToken { get; set; }
        public static string Fenrelio_APIToken { get; set; }
        public static string Fenrelio_APICompany { get; set; }
        public static DateTime Fenrelio_APITokenExpiration { get; set; }
        public static string Fenrelio_LOGIN_APIToken { get; set; }
        public static string Fenrelio_AccountId { get; set; }
        public static string MarketingCloudAnonymousToken { get; set; }
        public static string Fenrelio_AssetId { get; set; }
        public static string Fenrelio_PodPdr { get; set; }
        /// <summary>
        /// Initialised eagerly, like cookieContainerStatic, so it is not null unless reassigned.
        /// </summary>
        public static List<CellMethodPayment> listSavedMethodPayments = new List<CellMethodPayment>();
        /// <summary>
        /// MidoriHelper reads ClientCode from this, so it must be set before any Midori call.
        /// </summary>
        public static User CurrentUserStatic { get; set; }
        /// <summary>
        /// One CookieContainer is shared by the whole process.
        /// </summary>
        public static CookieContainer cookieContainerStatic = new CookieContainer();
        public static string privateTokenCookie { get; set; }

        public static InfoPunto CurrentLightSupply { get; set; }
        /// <summary>
        /// Set by InitMidori from the configuration result and reset by removeLastLoginData. It
        /// gates OpenMidoriNotificationReceived.
        /// </summary>
        public static bool IsMidoriAvailable { get; set; } = false;

        /// <summary>
        /// Null until InitMidori reaches its assignment.
        /// </summary>
        public static DaldeTor.MidoriMicroappLib MicroappLib { get; set; }
        /// <summary>
        /// Raw JSON payload; OpenMidoriNotificationReceived parses it and then sets it back to
        /// null.
        /// </summary>
        public static string MidoriNotificationReceived { get; set; }

        public static bool isBiometricAccess { get; set; }
        
    }
}
