/*
 * Reply with a correlation id, an int status code, status and debug messages, and a Data410 block.
 * The block echoes service, flow and transaction codes. Its responseJson list gives per-item
 * results with reading id, case id, company, description, code and result.
 */
using System.Collections.Generic;

namespace CalbeVio.FenrelioApiService.Responses
{
    public class ResponseJson410
    {
        public string meterReadingId { get; set; }
        public string caseId { get; set; }
        public string company { get; set; }
        public string description { get; set; }
        public string code { get; set; }
        public string result { get; set; }
    }

    public class Data410
    {
        public string serviceCode { get; set; }
        public string flowCode { get; set; }
        public string transactionId { get; set; }
        public List<ResponseJson410> responseJson { get; set; }
    }

    public class Web0410Response
    {
        public string correlationId { get; set; }
        /// <summary>
        /// statusCode is an int, so a missing value binds as 0.
        /// </summary>
        public int statusCode { get; set; }
        public string statusMessage { get; set; }
        public string debugMessage { get; set; }
        public Data410 data { get; set; }
    }
}
