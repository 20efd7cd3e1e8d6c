/*
 * Maps the JSON reply of a multi-factor login call: a correlation ID, a status code and messages,
 * then data listing per-account results in responseJson. Each result carries the company, account,
 * outcome, operation ID, and phone prefix and number. A result can also embed the reply of an OTP
 * send in OTP, whose data uses the same OtpData shape as SendOTPResponse.
 */
using System.Collections.Generic;

namespace CalbeVio.Models.FenrelioApiResponses
{
    public class FenrelioApiLoginMFAResponse
    {
        public string correlationId { get; set; }
        public int statusCode { get; set; }
        public string statusMessage { get; set; }
        public string debugMessage { get; set; }
        public DataMFA data { get; set; }
    }

    public class DataMFA
    {
        public string serviceCode { get; set; }
        public string flowCode { get; set; }
        public string transactionId { get; set; }
        public List<ResponseMFAJson> responseJson { get; set; }
    }

    public class ResponseMFAJson
    {
        public string company { get; set; }
        public string accountId { get; set; }
        public string description { get; set; }
        public string code { get; set; }
        public string result { get; set; }
        public string operationId { get; set; }
        public string prefix { get; set; }
        public string phone { get; set; }
        public OtpMFA OTP { get; set; }
    }

    public class OtpMFA
    {
        public string correlationId { get; set; }
        public int statusCode { get; set; }
        public string statusMessage { get; set; }
        public string debugMessage { get; set; }
        public OtpData data { get; set; }
    }
}
