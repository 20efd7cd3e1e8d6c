/*
 * Proof-of-payment envelope. Transaction, flow and service codes wrap a list of RequestJson0520
 * entries. Each entry holds account, company, e-mail, area, acquisition date, invoice number,
 * channel, direction, category and priority strings and a list of Doc0520 references.
 */
using System.Collections.Generic;
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService.Requests
{

    public class ServiceRequest_ProofPayment : BaseBindingModel
    {
        public string transactionId { get; set; }
        public string flowCode { get; set; }
        public string serviceCode { get; set; }
        public List<RequestJson0520> requestJson { get; set; }
    }

    /// <summary>
    /// Doc0520 has the same three fields as Doc0525 but is a separate type, so values of one cannot
    /// be assigned to the other.
    /// </summary>
    public class Doc0520 : BaseBindingModel
    {
        public string docId { get; set; }
        public string docTitle { get; set; }
        public string docType { get; set; }
    }
    public class RequestJson0520  : BaseBindingModel
    {
        public string accountId { get; set; }
        public string company { get; set; }
        public string email { get; set; }
        public string area { get; set; }
        public string acquisitionDate { get; set; }
        public string invoiceNumber { get; set; }
        public string channel { get; set; }
        public string direction { get; set; }
        public string category { get; set; }
        public string priority { get; set; }
        public List<Doc0520> docs { get; set; }
    }
}
