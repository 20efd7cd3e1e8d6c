/*
 * Envelope for a complaint submission. The outer object carries transaction, flow and service
 * codes plus a requestJson list. Each entry describes the customer, supply point and asset, the
 * complaint's subjects, channel, category and direction, a note, and any attached documents as
 * Doc0525 items. Every value, dates included, is a plain string, so formatting is left to the
 * caller.
 */
using System.Collections.Generic;
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService.Requests
{
    #region "CLASSE WEB 0525 - REQUEST COMPLAIN MODIFICATION"

    public class ServiceRequest_0525 : BaseBindingModel
    {
        public string transactionId { get; set; }
        public string flowCode { get; set; }
        public string serviceCode { get; set; }
        public List<RequestJson0525> requestJson { get; set; }
    }

    public class RequestJson0525 : BaseBindingModel
    {
        public string accountId { get; set; }
        public string company { get; set; }
        public string email { get; set; }
        public string phoneNumber { get; set; }
        public string customerCode { get; set; }
        public string area { get; set; }
        public string fiscalCode { get; set; }
        public string lastName { get; set; }
        public string name { get; set; }
        public string podPdr { get; set; }
        public string assetId { get; set; }
        public string subject1 { get; set; }
        public string subject2 { get; set; }
        public string channel { get; set; }
        /// <summary>
        /// acquisitionDate is a string, not a DateTime, so no date format is enforced here.
        /// </summary>
        public string acquisitionDate { get; set; }
        public string category { get; set; }
        public string direction { get; set; }
        public string note { get; set; }
        /// <summary>
        /// Documents are referred to only by id, title and type; no file content travels in this
        /// body.
        /// </summary>
        public List<Doc0525> docs { get; set; }
    }

    public class Doc0525 :BaseBindingModel
    {
        public string docId { get; set; }
        public string docTitle { get; set; }
        public string docType { get; set; }
    }

    #endregion
}
