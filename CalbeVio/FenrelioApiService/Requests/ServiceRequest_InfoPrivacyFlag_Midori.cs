/*
 * Narrower form of the privacy update. It uses the same envelope fields, but each entry carries
 * only the consumption monitoring flag and date alongside action, account, changed object and data
 * type.
 */
using System.Collections.Generic;
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService.Requests
{

    public class ServiceRequest_InfoPrivacyFlagMidori : BaseBindingModel
    {
        public string transactionId { get; set; }
        public string flowCode { get; set; }
        public string serviceCode { get; set; }
        public List<RequestJsonInfoPrivacyMidori> requestJson { get; set; }
    }

    public class RequestJsonInfoPrivacyMidori : BaseBindingModel
    {
        public string action { get; set; }
        public string accountId { get; set; }
        public string changedObject { get; set; }
        public string changedDataType { get; set; }
        /// <summary>
        /// Like the other flags, this is false when not set.
        /// </summary>
        public bool consumptionMonitoringFlag { get; set; }
        public string consumptionMonitoringDate { get; set; }
    }
}
