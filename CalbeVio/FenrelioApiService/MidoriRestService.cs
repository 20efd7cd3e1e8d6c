/*
 * Wraps two calls to the Midori REST endpoint under RestUrl: a login that posts form-encoded
 * credentials, and a widget-list fetch that sends a bearer token. Each call builds its own
 * HttpClient and deserializes the JSON body with Json.NET when the status is a success. On any
 * other status or exception it writes the status code or message to the console and returns null,
 * so callers must check for null rather than catch. The widget call reads the token and client
 * code from SavedEntityInstance, which must already hold them.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http.Headers;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Net.Http;
using CalbeVio.Helpers;
using CalbeVio.FenrelioApiService.Requests;
using CalbeVio.FenrelioApiService.Responses;

namespace CalbeVio.FenrelioApiService
{
    public class MidoriRestService : IMidoriRestService, IDisposable
    {
        public static string RestUrl = (Environment.GetEnvironmentVariable("CALBEVIO_SERVER") ?? "https://certmidori.example/") + "Midori-EXT";
        private HttpClient _client { get; set; }
        private HttpClientHandler _handler { get; set; }
        private bool _disposedValue;

        public MidoriRestService()
        {
            _handler = new HttpClientHandler()
            {
                AllowAutoRedirect = true
            };

            _client = new HttpClient(_handler);
            // The cap is in bytes, about 25.6 MB; a buffered response larger than this fails.
            _client.MaxResponseContentBufferSize = 25600000;
            _client.Timeout = TimeSpan.FromSeconds(30);
            _client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        private async void SetHeader()
        {
            _client.DefaultRequestHeaders.Clear();
            _client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            if (!string.IsNullOrEmpty(SavedEntityInstance.MidoriToken))
            {
                _client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", SavedEntityInstance.MidoriToken);
            }
        }

        public async Task<MidoriLoginResponse> MidoriLogin(MidoriLoginRequest requestInfo)
        {
            Uri midoriLoginUri = new Uri(RestUrl + "/Ned/login");
            var postData = new Dictionary<string, string>
            {
                ["password"] = requestInfo.password,
                ["username"] = requestInfo.username
            };

            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Clear();
                client.DefaultRequestHeaders.Add("accept", "application/json");

                // The two fields are sent as application/x-www-form-urlencoded, not as JSON, even
                // though a JSON reply is requested.
                var content = new FormUrlEncodedContent(postData);
                try
                {
                    // Network failures and timeouts are caught below and turned into a null
                    // result.
                    HttpResponseMessage response = await client.PostAsync(midoriLoginUri, content);

                    if (response.IsSuccessStatusCode)
                    {
                        string responseString = await response.Content.ReadAsStringAsync();
                        Console.WriteLine("Response: " + (int)response.StatusCode);
                        // Malformed JSON throws here and is caught below. A body whose properties
                        // do not match still yields an object with default fields.
                        return JsonConvert.DeserializeObject<MidoriLoginResponse>(responseString);
                    }
                    else
                    {
                        Console.WriteLine("Error: Status Code " + (int)response.StatusCode);
                        return null;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Exception: " + ex.Message);
                    return null;
                }
            }

        }

        public async Task<GetMidoriWidgetList> GetMidoriWidgetList()
        {
            // This URI is built outside the try, so a null CurrentUserStatic throws to the caller
            // instead of returning null. The client code becomes the last path segment.
            Uri midoriWidgetUri = new Uri(RestUrl + "/Ned/widget/" + SavedEntityInstance.CurrentUserStatic.ClientCode);

            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Clear();
                client.DefaultRequestHeaders.Add("accept", "application/json");
                // If the token is empty, the header is still sent as "Bearer " with nothing after
                // it.
                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + SavedEntityInstance.MidoriToken);
                try
                {
                    HttpResponseMessage response = await client.GetAsync(midoriWidgetUri);

                    if (response.IsSuccessStatusCode)
                    {
                        string responseString = await response.Content.ReadAsStringAsync();
                        // The body is expected to be a bare JSON array, which is wrapped here as
                        // the Items of the result.
                        List<MidoriItem> responseList = JsonConvert.DeserializeObject<List<MidoriItem>>(responseString);
                        return new GetMidoriWidgetList { Items = responseList };
                    }
                    else
                    {
                        Console.WriteLine("Error: Status Code " + (int)response.StatusCode);
                        return null;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Exception: " + ex.Message);
                    return null;
                }
            }

        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing after the first.
            if (!_disposedValue)
            {
                if (disposing)
                {
                    // The client is released only when disposing is true, the path taken by the
                    // public Dispose.
                    _client?.Dispose();
                }
                _disposedValue = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }
    }
}
