/*
 * Reply with a correlation id, an int status code, messages and a Data202 block. Its list entries
 * carry only description, code and result, the fewest fields of these result shapes.
 */
using System.Collections.Generic;

namespace CalbeVio.FenrelioApiService.Responses
{
    public class ResponseJson202
    {
        public string description { get; set; }
        public string code { get; set; }
        public string result { get; set; }
    }

    public class Data202
    {
        public string serviceCode { get; set; }
        public string flowCode { get; set; }
        public string transactionId { get; set; }
        public List<ResponseJson202> responseJson { get; set; }
    }

    public class Web202Response
    {
        public string correlationId { get; set; }
        /// <summary>
        /// As in the other Web replies, an int statusCode reads as 0 when missing.
        /// </summary>
        public int statusCode { get; set; }
        public string statusMessage { get; set; }
        public string debugMessage { get; set; }
        public Data202 data { get; set; }
    }
}
