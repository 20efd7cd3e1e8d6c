/*
 * Wraps a platform service, fetched through the Xamarin.Forms dependency service, behind one
 * shared entry point that tracks whether configuration succeeded. Callers configure first. Until a
 * configure call returns true, every call except initialization throws MidoriMicroappException
 * with code NotConfigured. Widget calls get raw JSON text from the service and turn it into lists
 * of the two widget classes. The JSON names of those classes are fixed by their attributes.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DaldeTor
{
    /// <summary>
    /// One home-screen widget as read from the service's JSON. A missing field leaves its property
    /// at the default value, such as null or zero.
    /// </summary>
    public class MidoriHomeWidget
    {
        [JsonProperty("reference")]
        public string Reference { get; set; }

        [JsonProperty("widgetType")]
        public string WidgetType { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("subtitle")]
        public string Subtitle { get; set; }

        [JsonProperty("text")]
        public string Text { get; set; }

        [JsonProperty("cta")]
        public string Cta { get; set; }

        [JsonProperty("energyLevelStatus")]
        public string EnergyLevelStatus { get; set; }

        [JsonProperty("consumption")]
        public double Consumption { get; set; }

        [JsonProperty("status")]
        public int Status { get; set; }

        /// <summary>
        /// Holds JSON values as loosely typed objects, so nested objects or arrays come through as
        /// Json.NET token objects rather than dictionaries or lists.
        /// </summary>
        [JsonProperty("intent_params")]
        public Dictionary<string, object> IntentParams { get; set; }

        [JsonProperty("goToUrl")]
        public string GoToUrl { get; set; }

        [JsonProperty("activityInfo")]
        public string ActivityInfo { get; set; }

    }
    
    /// <summary>
    /// Detail data for a widget. Monthly consumption arrives here as a string, unlike the numeric
    /// consumption on the home widget.
    /// </summary>
    public class PelroraHomeWidgetDetails{

        [JsonProperty("clientType")]
        public int ClientType { get; set; }

        [JsonProperty("status")]
        public int Status { get; set; }

        [JsonProperty("monthTitle")]
        public string MonthTitle { get; set; }

        [JsonProperty("monthConsumption")]
        public string MonthConsumption { get; set; }

        [JsonProperty("measure")]
        public string Measure { get; set; }

        [JsonProperty("coachTitle")]
        public string CoachTitle { get; set; }

        [JsonProperty("coachText")]
        public string CoachText { get; set; }

        [JsonProperty("intent_params")]
        public Dictionary<string, object> IntentParams { get; set; }

    }

    public sealed class MidoriMicroappLib
    {

        /// <summary>
        /// Created during static initialization, so the constructor and its service lookup run
        /// once.
        /// </summary>
        static readonly MidoriMicroappLib instance = new MidoriMicroappLib();
        IMicroappLibService microappLibService;
        private MidoriMicroappLib()
        {
            // GlobalInstance requests the one shared instance of the registered implementation,
            // not a new object per call.
            microappLibService = DependencyService.Get<IMicroappLibService>(DependencyFetchTarget.GlobalInstance);
        }

        public static MidoriMicroappLib Instance
        {
            get
            {
                return instance;
            }
        }

        public bool IsConfigured { get; private set; }

        public async Task<bool> ShowMicroAppHome()
        {
            if (!IsConfigured)
            {
                throw new MidoriMicroappException(MidoriMicroappException.NotConfigured, "MicroApp not configured");
            }
            return await microappLibService.ShowMicroAppHome();
        }

        /// <summary>
        /// This call is not guarded by IsConfigured, so it can run before configuration.
        /// </summary>
        public async Task<bool> InitMidoriMicroApp(){
            return await microappLibService.InitMicroApp();
        }

        public async Task<bool> ConfigureMicroApp(string userId, string token, string contractId)
        {
            // Each result overwrites the flag, so a failed reconfiguration makes later guarded
            // calls throw NotConfigured again.
            IsConfigured = await microappLibService.Configure(userId, token, contractId);
            return IsConfigured;
        }

        public async Task<List<MidoriHomeWidget>> GetWidgets(string userId)
        {
            if(!IsConfigured){
                throw new MidoriMicroappException(MidoriMicroappException.NotConfigured, "MicroApp not configured");
            }

            var jsonString = await microappLibService.GetWidgets(userId);
            // An absent or empty reply yields null rather than an empty list, so callers must
            // check for null.
            if (jsonString == null || jsonString.Length == 0){
                return null;
            }

            // Throws a Json.NET exception if the text is not a JSON array whose items fit the
            // widget fields.
            return JsonConvert.DeserializeObject<List<MidoriHomeWidget>>(jsonString);
        }

        public async Task<List<PelroraHomeWidgetDetails>> GetWidgetDetails(string userId, string contractId)
        {
            if (!IsConfigured)
            {
                throw new MidoriMicroappException(MidoriMicroappException.NotConfigured, "MicroApp not configured");
            }

            var jsonString = await microappLibService.GetWidgetDetails(userId, contractId);
            if (jsonString == null || jsonString.Length == 0)
            {
                return null;
            }

            return JsonConvert.DeserializeObject<List<PelroraHomeWidgetDetails>>(jsonString);
        }

        public async Task<bool> NotificationClicked(Dictionary<string,object> notificationData){
            if (!IsConfigured)
            {
                throw new MidoriMicroappException(MidoriMicroappException.NotConfigured, "MicroApp not configured");
            }

            return await microappLibService.NotificationClicked(notificationData);
        }
    }

}
