/*
 * Self-reading submission envelope. Transaction, flow and service codes wrap a list of
 * RequestJson410 entries, each naming a company, channel, account, commodity, supply point, meter
 * and conv number, plus a reading date.
 */
using System.Collections.Generic;
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService.Requests
{
    public class ServiceRequest_410_selfReading : BaseBindingModel
    {
        public string transactionId { get; set; }
        public string flowCode { get; set; }
        public string serviceCode { get; set; }
        public List<RequestJson410> requestJson { get; set; }
    }

    /// <summary>
    /// Unlike the envelope, this entry type does not derive from BaseBindingModel.
    /// </summary>
    public class RequestJson410
    {
        public string company { get; set; }
        public string channel { get; set; }
        public string accountId { get; set; }
        public string commodityType { get; set; }
        public string podPdr { get; set; }
        public string meterNumber { get; set; }
        public string convNumber { get; set; }
        public string readingDate { get; set; }
        /// <summary>
        /// gyroMeterFlag is a non-nullable bool, so it is sent as false when never set.
        /// </summary>
        public bool gyroMeterFlag { get; set; }
        public string gasMeter { get; set; }
    }
}
