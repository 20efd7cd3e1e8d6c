/*
 * Body with a requestJson list of RequestJsonWindowsSelfReading entries, each holding only an
 * account id.
 */
using System.Collections.Generic;
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService.Requests
{
    public class ServiceRequest_CheckWindowSelfReport : BaseBindingModel
    {
        public List<RequestJsonWindowsSelfReading> requestJson { get; set; }
    }

    public class RequestJsonWindowsSelfReading 
    {
        public string accountId { get; set; }
    }
}
