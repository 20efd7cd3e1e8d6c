/*
 * Maps the reply to sending a one-time password: status fields, plus data with the operation ID, a
 * timestamp and the successAttempt text.
 */
using System;

namespace CalbeVio.Models.FenrelioApiResponses
{
    public class SendOTPResponse
    {
        public string correlationId { get; set; }
        public int statusCode { get; set; }
        public string statusMessage { get; set; }
        public string debugMessage { get; set; }
        public OtpData data { get; set; }
    }

    public class OtpData
    {
        public string operationId { get; set; }
        public DateTime timestamp { get; set; }
        public string successAttempt { get; set; }
    }
}
