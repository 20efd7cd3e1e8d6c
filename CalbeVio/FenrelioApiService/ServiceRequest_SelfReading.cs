/*
 * Reading submission request: transaction, flow and service codes plus SAP_FUNCTION_MODULE label
 * the call, and requestJson carries Requestjson0050 entries with the reading values.
 */
using System.Collections.Generic;
using CalbeVio.Helpers;
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService
{
    public class ServiceRequest_invoicesRequest0050 :  BaseBindingModel
    {
        public string transactionId { get; set; }
        public string flowCode { get; set; }
        public string serviceCode { get; set; }
        public string SAP_FUNCTION_MODULE { get; set; }
        public List<Requestjson0050> requestJson { get; set; }
    }
    public class Requestjson0050 :  BaseBindingModel
    {
        /// <summary>
        /// The only int here; left unset it is sent as 0.
        /// </summary>
        public int X_TIPO_SERVIZIO { get; set; }
        public string X_ID_FLUSSO { get; set; }
        public string X_POD { get; set; }
        public string X_DATA_MIS { get; set; }
        /// <summary>
        /// Named after the eaf, erf, eam and potf fields that Datum reads back as numbers, but kept
        /// as strings, so callers format the numbers themselves.
        /// </summary>
        public string X_EAF1 { get; set; }
        public string X_EAF2 { get; set; }
        public string X_EAF3 { get; set; }
        public string X_EAM { get; set; }
        public string X_ERF1 { get; set; }
        public string X_ERF2 { get; set; }
        public string X_ERF3 { get; set; }
        public string X_LET_MIS { get; set; }
        public string X_LET_COR { get; set; }
        public string X_POTF1 { get; set; }
        public string X_POTF2 { get; set; }
        public string X_POTF3 { get; set; }

    }

}
