/*
 * Maps the JSON reply of a login call: correlation ID, status code and messages, a data part
 * listing per-account results, and a token part. The property names match the JSON keys exactly,
 * such as access_token.
 */
using System.Collections.Generic;

namespace CalbeVio.Models.FenrelioApiResponses
{
    public class FenrelioApiLoginResponse
    {
        public string correlationId { get; set; }
        public int statusCode { get; set; }
        public string statusMessage { get; set; }
        public string debugMessage { get; set; }
        public Data data { get; set; }
        public Token token { get; set; }
    }

    public class Data
    {
        public string serviceCode { get; set; }
        public string flowCode { get; set; }
        public string transactionId { get; set; }
        public List<ResponseJson> responseJson { get; set; }
    }

    public class ResponseJson
    {
        public string company { get; set; }
        public string accountId { get; set; }
        public string description { get; set; }
        public string code { get; set; }
        public string result { get; set; }
    }

    public class Token
    {
        public string access_token { get; set; }
        public int expires_in { get; set; }
        /// <summary>
        /// Typed as int, so the JSON must give a number here; a date string would fail to
        /// deserialize.
        /// </summary>
        public int expiration_date { get; set; }
    }
}
