/*
 * Envelope for updating privacy consents. Transaction, flow and service codes wrap a list of
 * entries. Each entry carries an action, an account id, the changed object and data type, and four
 * consent pairs: marketing, third party, profiling and consumption monitoring. Each pair is a bool
 * flag and a date string.
 */
using System.Collections.Generic;
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService.Requests
{
    public class ServiceRequest_InfoPrivacyFlag : BaseBindingModel
    {
        public string transactionId { get; set; }
        public string flowCode { get; set; }
        public string serviceCode { get; set; }
        public List<RequestJsonInfoPrivacy> requestJson { get; set; }
    }

    public class RequestJsonInfoPrivacy : BaseBindingModel
    {
        public string action { get; set; }
        public string accountId { get; set; }
        public string marketingDate { get; set; }
        /// <summary>
        /// The flags are non-nullable bools, so an unset flag is sent as false rather than left
        /// out.
        /// </summary>
        public bool marketingFlag { get; set; }
        public string thirdPartDate { get; set; }
        public bool thirdPartFlag { get; set; }
        public string profilingDate { get; set; }
        public bool profilingFlag { get; set; }
        public string changedObject { get; set; }
        public string changedDataType { get; set; }
        public bool consumptionMonitoringFlag { get; set; }
        public string consumptionMonitoringDate { get; set; }
    }
}
