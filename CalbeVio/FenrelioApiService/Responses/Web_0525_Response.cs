/*
 * Holds two reply shapes with the same layout. Each has a correlation id, an int status code,
 * status and debug messages, and a data block echoing service, flow and transaction codes with a
 * list of result entries. The complaint reply's entries carry company and interaction id, while
 * the 0575 reply's entries carry a task id. Each entry ends with description, code and result
 * strings.
 */
using System.Collections.Generic;

namespace CalbeVio.FenrelioApiService.Responses
{
    //THIS CLASS RETURN THE RESPONSE OF WEB 0525

    #region "CLASSE WEB 0525 - REQUEST COMPLAIN MODIFICATION"
    public class ResponseJsonSendComplaint
    {
        public string company { get; set; }
        public string interactionId { get; set; }
        public string description { get; set; }
        public string code { get; set; }
        public string result { get; set; }
    }

    public class DataSendComplaint
    {
        public string serviceCode { get; set; }
        public string flowCode { get; set; }
        public string transactionId { get; set; }
        public List<ResponseJsonSendComplaint> responseJson { get; set; }
    }

    public class Web0525Response
    {
        public string correlationId { get; set; }
        /// <summary>
        /// statusCode is an int, so a missing value binds as 0 rather than null.
        /// </summary>
        public int statusCode { get; set; }
        public string statusMessage { get; set; }
        public string debugMessage { get; set; }
        public DataSendComplaint data { get; set; }
    }
    #endregion

    #region "CLASSE WEB 0575 - GET LIST ALL HANDLED COMPLAINTS"
    public class ResponseJson0575
    {
        public string taskId { get; set; }
        public string description { get; set; }
        public string code { get; set; }
        public string result { get; set; }
    }

    public class Data0575
    {
        public string serviceCode { get; set; }
        public string flowCode { get; set; }
        public string transactionId { get; set; }
        /// <summary>
        /// responseJson may be null when the reply carries no list; check before iterating.
        /// </summary>
        public List<ResponseJson0575> responseJson { get; set; }
    }

    public class Web0575Response
    {
        public string correlationId { get; set; }
        public int statusCode { get; set; }
        public string statusMessage { get; set; }
        public string debugMessage { get; set; }
        public Data0575 data { get; set; }
    }
    #endregion

}
