/*
 * Reply with a correlation id, an int status code, status and debug messages, and a Data0430
 * block. The block repeats service, flow and transaction codes and lists results of company,
 * commodity, billing profile id, description, code and result. Both inner types are nested inside
 * Web0430Response, so outside code names them through it.
 */
using System.Collections.Generic;

namespace CalbeVio.FenrelioApiService.Responses
{
    public class Web0430Response
    {
        public string correlationId { get; set; }
        public int statusCode { get; set; }
        public string statusMessage { get; set; }
        public string debugMessage { get; set; }
        public Data0430 data { get; set; }

        public class ResponseJson0430
        {
            public string company { get; set; }
            public string commodityType { get; set; }
            public string billingProfileId { get; set; }
            public string description { get; set; }
            public string code { get; set; }
            public string result { get; set; }
        }

        public class Data0430
        {
            public string serviceCode { get; set; }
            public string flowCode { get; set; }
            public string transactionId { get; set; }
            public List<ResponseJson0430> responseJson { get; set; }
        }
    }
}
