/*
 * Service reply envelope: status fields around Data0520, whose responseJson list of
 * ResponseJson0520 entries gives company, description, code and result each.
 */
using System.Collections.Generic;

namespace CalbeVio.FenrelioApiService.Responses
{
    public class ProofPaymentResponse
    {
        public string correlationId { get; set; }
        public int statusCode { get; set; }
        public string statusMessage { get; set; }
        public string debugMessage { get; set; }
        /// <summary>
        /// Null when the reply has no data key, so check it before reading responseJson.
        /// </summary>
        public Data0520 data { get; set; }
    }
    public class ResponseJson0520
    {
        public string company { get; set; }
        public string description { get; set; }
        public string code { get; set; }
        public string result { get; set; }
    }
    public class Data0520
    {
        public string serviceCode { get; set; }
        public string flowCode { get; set; }
        public string transactionId { get; set; }
        public List<ResponseJson0520> responseJson { get; set; }
    }
}
