// Stand-in for the Pelrora micro-app SDK (EU.Pelrora.Microappwrapperlibrary, wrapped by IxbeRia's PelroraMicroappAndroidLibService): widgets from the stand-in server, the micro-app's screens printed by the device.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using DaldeTor;
using Newtonsoft.Json;
using Xamarin.Essentials;

[assembly: Xamarin.Forms.Dependency(typeof(Stubs.Phone.MicroappSdk))]

namespace Stubs.Phone
{
    public class MicroappSdk : IMicroappLibService
    {
        string userId, token, contractId;

        public string Version() => "stand-in";

        public Task<bool> InitMicroApp() => Task.FromResult(true);

        public Task<bool> Configure(string username, string token, string contractId)
        {
            userId = username;
            this.token = token;
            this.contractId = contractId;
            return Task.FromResult(!string.IsNullOrEmpty(username) && !string.IsNullOrEmpty(token));
        }

        public Task<bool> ShowMicroAppHome()
        {
            DeviceHost.Act($"Midori micro-app: home of {userId}" + (string.IsNullOrEmpty(contractId) ? "" : " (contract " + contractId + ")"));
            return Task.FromResult(true);
        }

        public Task<string> GetWidgets(string userId) => Get(userId, null);

        public Task<string> GetWidgetDetails(string userId, string contractId) => Get(userId, contractId);

        public Task<bool> NotificationClicked(Dictionary<string, object> notificationData)
        {
            DeviceHost.Act($"Midori micro-app: notification of {userId}: " + JsonConvert.SerializeObject(notificationData.Where(kv => kv.Value != null).ToDictionary(kv => kv.Key, kv => kv.Value)));
            return Task.FromResult(true);
        }

        async Task<string> Get(string user, string contract)
        {
            using var http = new HttpClient();
            http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            var r = await http.GetAsync(new Uri(new Uri(Environment.GetEnvironmentVariable("CALBEVIO_SERVER")), "midori/widgets/" + Uri.EscapeDataString(user) + (contract == null ? "" : "?contractId=" + Uri.EscapeDataString(contract))));
            if (!r.IsSuccessStatusCode) throw new MidoriMicroappException(MidoriMicroappException.ConfigureError, "Widgets: HTTP " + (int)r.StatusCode);
            return await r.Content.ReadAsStringAsync();
        }
    }
}
