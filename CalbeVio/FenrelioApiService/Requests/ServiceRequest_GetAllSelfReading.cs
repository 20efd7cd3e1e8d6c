/*
 * Body whose requestJson list holds entries of an account id, a supply point and a filterType
 * string; no filter values are checked here.
 */
using System.Collections.Generic;
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService.Requests
{
    public class ServiceRequest_GetAllSelfReading : BaseBindingModel
    {
        public List<RequestJsonAllSelfReading> requestJson { get; set; }
    }

    public class RequestJsonAllSelfReading
    {
        public string accountId { get; set; }
        public string podPdr { get; set; }
        public string filterType { get; set; }
    }

}
