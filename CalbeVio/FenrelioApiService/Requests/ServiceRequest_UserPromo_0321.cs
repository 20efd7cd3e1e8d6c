/*
 * Body whose requestJson list holds entries of account id, asset id and supply point.
 */
using System.Collections.Generic;
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService.Requests
{
    public class ServiceRequest_UserPromo : BaseBindingModel
    {
        public List<RequestJsonUserPromo> requestJson { get; set; }
    }

    public class RequestJsonUserPromo : BaseBindingModel
    {
        public string accountId { get; set; }
        public string assetId { get; set; }
        public string podPdr { get; set; }
    }
}
