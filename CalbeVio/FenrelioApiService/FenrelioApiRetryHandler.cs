/*
 * Delegating HTTP handler that forwards to the inner handler it is built with and holds the REST
 * service passed alongside it.
 */
using System.Net.Http;
using Xamarin.Essentials;

namespace CalbeVio.FenrelioApiService
{
    public class FenrelioApiRetryHandler : DelegatingHandler
    {
        const int MaxRetries = 5;

        readonly FenrelioApiRestService _restService;

        public FenrelioApiRetryHandler(HttpMessageHandler innerHandler, FenrelioApiRestService restService) : base(innerHandler)
        {
            _restService = restService;
        }
    }
}
