/*
 * Envelope for a service reply: a correlation id, status code and messages around a data block
 * with service, flow and transaction codes and a responseJson list of per-case results.
 */
using System.Collections.Generic;

namespace CalbeVio.FenrelioApiService.Responses
{
    public class ActiveDeactiveOfferResponse
    {
        public string correlationId { get; set; }
        public int statusCode { get; set; }
        public string statusMessage { get; set; }
        public string debugMessage { get; set; }
        public DataActiveDeactiveOffer data { get; set; }
        /// <summary>
        /// Nested in ActiveDeactiveOfferResponse, so outside code names it through the outer class.
        /// </summary>
        public class ResponseJsonActiveDeactiveOffer
        {
            public string caseId { get; set; }
            public string description { get; set; }
            public string code { get; set; }
            public string result { get; set; }
        }

        public class DataActiveDeactiveOffer
        {
            public string serviceCode { get; set; }
            public string flowCode { get; set; }
            public string transactionId { get; set; }
            public List<ResponseJsonActiveDeactiveOffer> responseJson { get; set; }
        }

    }
}
