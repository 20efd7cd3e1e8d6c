/*
 * Request for the 0451 service: transaction, flow and service codes wrap a requestJson list of
 * RequestJson0451 entries, each with an account id, X_ID_FLUSSO, X_POD and X_DATA_PROMO as
 * strings; RequestJson451ExtensionBill has no members.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using CalbeVio.Helpers;
using CalbeVio.Model;
namespace CalbeVio.FenrelioApiService
{
    public class ServiceRequest_Web0451Request : BaseBindingModel
    {
        public string transactionId { get; set; }
        public string flowCode { get; set; }
        public string serviceCode { get; set; }
        public List<RequestJson0451> requestJson { get; set; }
    }
    public class RequestJson0451 :  BaseBindingModel
    {
        public string accountId { get; set; }
        public string X_ID_FLUSSO { get; set; }
        public string X_POD { get; set; }
        public string X_DATA_PROMO { get; set; }
    }
    public class RequestJson451ExtensionBill : BaseBindingModel
    {

    }
}
