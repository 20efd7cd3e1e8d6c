/*
 * Request for the 0202 service: transaction, flow and service codes wrap a requestJson list of
 * RequestJson0202 entries with account, company, quote and annullment details.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using CalbeVio.Helpers;
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService
{
    /// <summary>
    /// Unlike most request models here, neither class in this file derives from BaseBindingModel.
    /// </summary>
    public class RequestJson0202 
    {
        public string accountId { get; set; }
        public string company { get; set; }
        public string quoteId { get; set; }
        public string annullmentReason { get; set; }
        public string annullmentNotes { get; set; }
        public string changedObject { get; set; }
        public string changedDataType { get; set; }

    }


    public class ServiceRequest_Web0202Request 
    {
        public string transactionId { get; set; }
        public string flowCode { get; set; }
        public string serviceCode { get; set; }
        public List<RequestJson0202> requestJson { get; set; }
    }
}
