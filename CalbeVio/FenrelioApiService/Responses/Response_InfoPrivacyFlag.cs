/*
 * Service reply envelope with correlation id, status and messages around a data block whose
 * responseJson list holds per-entry results.
 */
using System.Collections.Generic;
namespace CalbeVio.FenrelioApiService.Responses
{
    public class InfoPrivacyFlagResponse
    {
        public string correlationId { get; set; }
        public int statusCode { get; set; }
        public string statusMessage { get; set; }
        public string debugMessage { get; set; }
        public DataInfoPrivacy data { get; set; }
    }

    public class DataInfoPrivacy
    {
        public string serviceCode { get; set; }
        public string flowCode { get; set; }
        public string transactionId { get; set; }
        public List<ResponseJsonInfoPrivacy> responseJson { get; set; }
    }

    public class ResponseJsonInfoPrivacy
    {
        /// <summary>
        /// caseId and accountId are object-typed, so their runtime type must be checked; the others
        /// are strings.
        /// </summary>
        public object caseId { get; set; }
        public object accountId { get; set; }
        public string description { get; set; }
        public string code { get; set; }
        public string result { get; set; }
    }
}
