/*
 * Username recovery envelope: transaction, flow and service codes wrap a list of entries holding
 * e-mail, fiscal code, mobile phone and company.
 */
using System.Collections.Generic;
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService.Requests
{
    public class ServiceRequest_RecoveryUsername : BaseBindingModel
    {
        public string transactionId { get; set; }
        public string flowCode { get; set; }
        public string serviceCode { get; set; }
        public List<RequestJsonRecoveryUsername> requestJson { get; set; }
    }
    public class RequestJsonRecoveryUsername : BaseBindingModel
    {
        public string email { get; set; }
        public string fiscalCode { get; set; }
        public string mobilePhone { get; set; }
        public string company { get; set; }
    }
}
