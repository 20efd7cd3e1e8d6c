/*
 * Fetches push messages over REST through two static clients, one for messages and one for tokens.
 * GetNotifications first runs SetHeader, which calls RenewToken when no token is stored or its
 * expiry has passed, then sets the stored token as a bearer header. Token and expiry persist in
 * device Preferences across launches.
 */
using Newtonsoft.Json;
using CalbeVio.FenrelioApiService.Requests;
using CalbeVio.FenrelioApiService.Responses;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using XAM = Xamarin.Essentials;

namespace CalbeVio.FenrelioApiService
{
    public static class NotificationService
    {
        private static string baseUrl;
        private static string baseUrlToken;

        private static HttpClient _client;
        private static HttpClient _clientToken;

        /// <summary>
        /// Addresses are copied from FenrelioApiConstants only here, on first use of the class, so
        /// later changes to them are not seen.
        /// </summary>
        static NotificationService()
        {
            baseUrl = FenrelioApiConstants.SalesforceUrl;
            baseUrlToken = FenrelioApiConstants.SalesforceUrlToken;

            _client = new HttpClient { BaseAddress = new Uri(baseUrl) };
            _clientToken = new HttpClient { BaseAddress = new Uri(baseUrlToken) };
        }

        public static async Task<IEnumerable<Notification>> GetNotifications()
        {
            await SetHeader();
            string jsonContent = await _client.GetStringAsync("/push/v1/message");
            GetNotificationsResponse obj = JsonConvert.DeserializeObject<GetNotificationsResponse>(jsonContent);
            return obj.items;
        }

        public static async Task RenewToken()
        {
            NotificationTokenRequest request = new NotificationTokenRequest();
            var response = await _clientToken.PostAsync("/v1/requestToken", new StringContent(JsonConvert.SerializeObject(request), Encoding.UTF8, "application/json"));
            NotificationTokenResponse jsonContent = JsonConvert.DeserializeObject<NotificationTokenResponse>(response.Content.ReadAsStringAsync().Result);
            XAM.Preferences.Set("NotificationAPIToken", jsonContent.AccessToken);
            // Expiry is local now plus one hour, stored as current-culture text and parsed back in
            // SetHeader: renewing at 10:00 stores 11:00, and calls from 11:00 on renew again.
            XAM.Preferences.Set("NotificationAPITokenExpiration", DateTime.Now.AddHours(1).ToString());
        }

        private static async Task SetHeader()
        {
            // Everything below runs inside a catch-all, so a failed renewal or an unparsable
            // stored expiry is swallowed and the message client keeps whatever headers it already
            // had.
            try
            {
                string apiToken = XAM.Preferences.Get("NotificationAPIToken", null);
                string apiExpTime = XAM.Preferences.Get("NotificationAPITokenExpiration", null);

                if (apiToken == null || apiExpTime == null || DateTime.Parse(apiExpTime) <= DateTime.Now)
                    await RenewToken();

                _client.DefaultRequestHeaders.Clear();
                _client.DefaultRequestHeaders.Accept.Clear();
                _client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                if (!string.IsNullOrEmpty(XAM.Preferences.Get("NotificationAPIToken", null)))
                {
                    _client.DefaultRequestHeaders.Add("Authorization", "Bearer " + XAM.Preferences.Get("NotificationAPIToken", null));
                }
            }
            catch (Exception)
            {

            }
        }
    }
}
