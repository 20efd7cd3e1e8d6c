/*
 * Sends JSON API calls over one HttpClient per instance and wraps every outcome in BaseResponse.
 * Get and both Post overloads send the request and hand the HttpResponseMessage to Resolve.
 * Resolve deserializes a successful body into T or records the status name as ErrorCode, and any
 * thrown exception leaves a failure result. DoAPILogin clears the default headers and posts
 * form-encoded credentials, while GetAllResources first calls SetHeader to attach the stored
 * bearer token, so the headers are mutable state shared by every call on the instance. Two more
 * methods read JSON files embedded in the assembly instead of calling the network.
 */
using Newtonsoft.Json;
using CalbeVio.Helpers;
using CalbeVio.Models.AppApiResponse;
using CalbeVio.FenrelioApiService;
using CalbeVio.FenrelioApiService.Responses;
using CalbeVio.Services;
using CalbeVio.Services.Requests;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeVio.Services
{
    public class RestService : IRestService, IDisposable
    {
        /// <summary>
        /// Captured once when the type is initialized, so a later change to CALBEVIO_SERVER does
        /// not reach this value; it still holds the {0} slot for the endpoint path.
        /// </summary>
        public static string RestUrl = Constants.ApiUrl;

        readonly HttpClient _client;
        private bool _disposedValue = false;
        public RestService()
        {
            var handler = new HttpClientHandler();

            _client = new HttpClient(handler);
            // 25,600,000 bytes. A response body larger than this makes the buffered read throw,
            // and the Post and Get wrappers turn that into a failure result.
            _client.MaxResponseContentBufferSize = 25600000; //25MB for avoid Overflow exception
            // A request running past 30 seconds is cancelled with an exception, which the wrappers
            // catch, leaving ErrorCode as "BadRequest".
            _client.Timeout = TimeSpan.FromSeconds(30);

            _client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        private async void RenewToken()
        {
        }

        private void SetHeader()
        {
            if (SavedEntityInstance.APITokenExpiration <= DateTime.Now)
            {
                RenewToken();
            }
            // Clearing also drops the Accept header set in the constructor, so it is added again
            // before the Authorization header.
            _client.DefaultRequestHeaders.Clear();
            _client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            // The token is read from SavedEntityInstance on each call, so the latest stored value
            // is the one sent.
            var token = SavedEntityInstance.APIToken;
            _client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", token);
        }

        /// <summary>
        /// Starts from a failure result with ErrorCode "BadRequest". That result is returned
        /// unchanged if PostAsync throws; otherwise Resolve builds the result from the response.
        /// </summary>
        async Task<BaseResponse<T>> Post<T>(Uri requestUri, HttpContent content)
        {
            var result = new BaseResponse<T>() { Error = true, ErrorCode = HttpStatusCode.BadRequest.ToString() };

            try
            {
                var response = await _client.PostAsync(requestUri, content);
                result = await Resolve<T>(response);
            }
            catch (Exception e) { result.Error = true; }

            return result;
        }

        //FormEncodeContent
        async Task<BaseResponse<T>> Post<T>(Uri requestUri, FormUrlEncodedContent content)
        {
            // Same flow as the HttpContent overload; overload resolution picks this one when the
            // argument is typed FormUrlEncodedContent, as in DoAPILogin.
            var result = new BaseResponse<T>() { Error = true, ErrorCode = HttpStatusCode.BadRequest.ToString() };

            try
            {
                var response = await _client.PostAsync(requestUri, content);
                result = await Resolve<T>(response);
            }
            catch (Exception e) { result.Error = true; }

            return result;
        }

        async Task<BaseResponse<T>> Get<T>(Uri requestUri)
        {
            // GET counterpart of Post: the same preset failure result covers exceptions while
            // sending, and Resolve handles any response.
            var result = new BaseResponse<T>() { Error = true, ErrorCode = HttpStatusCode.BadRequest.ToString() };

            try
            {
                var response = await _client.GetAsync(requestUri);
                result = await Resolve<T>(response);
            }
            catch (Exception e) { result.Error = true; }

            return result;
        }

        /// <summary>
        /// Reads the body as UTF-8 text. A 2xx status deserializes it into T, with Error false and
        /// an empty ErrorCode. Any other status keeps Error true, leaves DataObject at its default
        /// and sets ErrorCode to the status name; for example, 404 gives "NotFound". A
        /// deserialization exception keeps Error true with ErrorCode "BadRequest".
        /// </summary>
        async Task<BaseResponse<T>> Resolve<T>(HttpResponseMessage response)
        {
            var serializer = new JsonSerializer();
            var result = new BaseResponse<T>() { Error = true, ErrorCode = HttpStatusCode.BadRequest.ToString() };

            try
            {
                var buffer = await response.Content.ReadAsStreamAsync();
                var converted = new StreamReader(buffer, Encoding.UTF8).ReadToEnd();

                if (response.IsSuccessStatusCode)
                {
                    result.DataObject = (T)JsonConvert.DeserializeObject(converted, typeof(T));
                    result.Error = false;
                    result.ErrorCode = string.Empty;
                    return result;
                }
                else
                {
                    result.ErrorCode = response.StatusCode.ToString();
                }
            }
            catch (Exception e) { result.Error = true; }

            return result;
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing; the client is disposed only on the
            // first call with disposing true.
            if (!_disposedValue)
            {
                if (disposing)
                {
                    _client?.Dispose();
                }
                _disposedValue = true;
            }
        }


        public void Dispose()
        {
            Dispose(disposing: true);
        }

        public async Task<BaseResponse<LoginResponse>> DoAPILogin(ServiceRequest_Login serviceRequest_Login)
        {
            var uri = new Uri(string.Format(RestUrl, "login"));

            // Removes any bearer token and Accept header left by earlier calls, so the login
            // request carries neither.
            _client.DefaultRequestHeaders.Clear();

            //Create a new request a content service
            var content = new FormUrlEncodedContent(new Dictionary<string, string>()
            {
                {"Username", serviceRequest_Login.username },
                {"Password", serviceRequest_Login.password },
                {"grant_type", "password" },
            });
            // ConfigureAwait(false) lets the continuation resume off the calling thread, so
            // callers that update UI must marshal back themselves.
            return await Post<LoginResponse>(uri, content).ConfigureAwait(false);
        }

        public async Task<GetAllResourcesResponse> GetAllResources()
        {
            var applicationVersionString = AppInfo.VersionString;

            // Platform tag sent to the server: DROID on Android, IOS on iOS, and ??? on any other
            // platform.
            string os = "???";
            if (Device.RuntimePlatform == Device.Android)
                os = "DROID";
            if (Device.RuntimePlatform == Device.iOS)
                os = "IOS";

            var uri = new Uri(string.Format(RestUrl, "api/APP/Resource/GetAll"));
            SetHeader();
            var request = new ServiceRequest_Resources();
            request.username = Settings.LastLogin;
            request.device = os;
            request.version = applicationVersionString;
            // The response wraps a second envelope. The inner DataObject is returned, or null when
            // the outer call failed and its DataObject is null.
            return (await Post<ApiResourcesResponse>(uri, request.ToJsonContent()).ConfigureAwait(false)).DataObject?.DataObject;
        }

        public object GetJsonZenvotecData()
        {
            var assembly = Assembly.GetExecutingAssembly();

            object jsonObject = new object();

            // The resource is looked up by its full manifest name; if it is not embedded, the
            // stream is null and the StreamReader constructor throws.
            using (StreamReader r = new StreamReader(assembly.GetManifestResourceStream("CalbeVio.Helpers.RisorseZenvotec.json")))
            {
                string jsonInput = r.ReadToEnd();
                // Deserializing to object yields a JSON.NET token tree rather than a typed model.
                jsonObject = JsonConvert.DeserializeObject<object>(jsonInput);
            }

            return jsonObject;
        }

        public SupportRequestSectionResponse getSupportSections()
        {
            var assembly = Assembly.GetExecutingAssembly();
            SupportRequestSectionResponse items = new SupportRequestSectionResponse();
            using (StreamReader r = new StreamReader(assembly.GetManifestResourceStream("CalbeVio.Helpers.getSupportSections.json")))
            {
                string jsonInput = r.ReadToEnd();
                // Same embedded-resource pattern as GetJsonZenvotecData, but deserialized straight
                // into SupportRequestSectionResponse.
                items = JsonConvert.DeserializeObject<SupportRequestSectionResponse>(jsonInput);
            }

            return items;
        }
    }

    public class RetryHandler : DelegatingHandler
    {
        const int MaxRetries = 5;

        private readonly RestService _restService;

        public RetryHandler(HttpMessageHandler innerHandler, RestService restService)
            : base(innerHandler)
        {
            _restService = restService;
        }
    }
}
