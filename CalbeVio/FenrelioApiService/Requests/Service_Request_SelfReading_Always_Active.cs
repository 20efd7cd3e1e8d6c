/*
 * Body with a requestJson list of entries, each an account id and a supply point.
 */
using System.Collections.Generic;
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService.Requests
{
    public class SelfReadingAlwaysActiveRequest : BaseBindingModel
    {
        public List<SelfReadingAlwaysActiveRequestBody> requestJson { get; set; }
    }

    public class SelfReadingAlwaysActiveRequestBody 
    {
        public string accountId { get; set; }
        public string podPdr { get; set; }
    }
}
