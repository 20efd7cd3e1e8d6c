/*
 * Reply to a username recovery: status envelope around a data block whose responseJson entries
 * carry company, contact and account ids plus description, code and result.
 */
using System.Collections.Generic;


namespace CalbeVio.FenrelioApiService.Responses
{
    public class RecoveryUsernameResponse
    {
        public string correlationId { get; set; }
        public int statusCode { get; set; }
        public string statusMessage { get; set; }
        public string debugMessage { get; set; }
        public DataRecoveryUsername data { get; set; }
    }
    public class DataRecoveryUsername
    {
        public string serviceCode { get; set; }
        public string flowCode { get; set; }
        public string transactionId { get; set; }
        /// <summary>
        /// A list, so one reply can return several entries; it is null when absent and may be
        /// empty.
        /// </summary>
        public List<ResponseJsonRecoveryUsername> responseJson { get; set; }
    }
    public class ResponseJsonRecoveryUsername
    {
        public string company { get; set; }
        public string contactId { get; set; }
        public string accountId { get; set; }
        public string description { get; set; }
        public string code { get; set; }
        public string result { get; set; }
    }
}
