/*
 * Offer information request: requestJson lists RequestJsonOfferInfo entries, each pairing an
 * account id with an asset id.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using CalbeVio.Helpers;
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService
{
    public class ServiceRequest_RetriveOfferInfo : BaseBindingModel
    {
        public List<RequestJsonOfferInfo> requestJson { get; set; }
    }

    public class RequestJsonOfferInfo : BaseBindingModel
    {
        public string accountId { get; set; }
        public string assetId { get; set; }
    }
}
