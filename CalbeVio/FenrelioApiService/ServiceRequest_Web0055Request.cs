/*
 * Request with transaction, flow and service codes, SAP_FUNCTION_MODULE and CUSTOMER_CODE, plus a
 * requestJson list of RequestJson0055 entries holding X_GPART.
 */
using System.Collections.Generic;
using CalbeVio.Helpers;
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService
{
    public class ServiceRequest_Web0055Request : BaseBindingModel
    {
        public string transactionId;
        public string flowCode;
        public string SAP_FUNCTION_MODULE;
        public string serviceCode;
        public string CUSTOMER_CODE;
        public List<RequestJson0055> requestJson;
    }
    public class RequestJson0055 : BaseBindingModel
    {
        public string X_GPART;
    }
}
