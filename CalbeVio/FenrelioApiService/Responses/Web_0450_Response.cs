/*
 * Reply with a correlation id, an int status code, messages and a Data450 block. The block holds
 * transaction, flow and service codes and a list of results, each with case id, description, code
 * and result.
 */
using System.Collections.Generic;

namespace CalbeVio.FenrelioApiService.Responses
{
    public class ResponseJson450
    {
        public string caseId { get; set; }
        public string description { get; set; }
        public string code { get; set; }
        public string result { get; set; }
    }

    public class Data450
    {
        public string transactionId { get; set; }
        public string flowCode { get; set; }
        public string serviceCode { get; set; }
        public List<ResponseJson450> responseJson { get; set; }
    }

    public class Web0450Response
    {
        public string correlationId { get; set; }
        public int statusCode { get; set; }
        public string statusMessage { get; set; }
        public string debugMessage { get; set; }
        public Data450 data { get; set; }
    }
}
