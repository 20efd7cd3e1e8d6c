/*
 * Request whose requestJson list holds RequestJson0575 entries: account, contact, company and
 * division, a subject, an email verification link, an action field and offer, Pod, Pdr and supply
 * address details.
 */
using System.Collections.Generic;
using CalbeVio.Helpers;
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService
{
    public class ServiceRequest_Web0575Request : BaseBindingModel
    {
        public string transactionId;
        public string flowCode;
        public string serviceCode;
        /// <summary>
        /// Public fields here, while RequestJson0575 uses properties.
        /// </summary>
        public List<RequestJson0575> requestJson;
    }
    public class RequestJson0575 : BaseBindingModel
    {
        public string accountId { get; set; }
        public string requestSubject { get; set; }
        public string company { get; set; }
        public string division { get; set; }
        public string contactId { get; set; }
        public string emailVerifyLink { get; set; }
        public string sysTechAction { get; set; }
        public string OfferType { get; set; }
        public string Pod { get; set; }
        public string Pdr { get; set; }
        public string SupplyAddress { get; set; }
    }

}
