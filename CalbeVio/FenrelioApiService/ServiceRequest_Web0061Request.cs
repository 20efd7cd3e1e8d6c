/*
 * Request wrapping a requestJson list of RequestJson0061 entries, each naming an account and a
 * company, under transaction, flow and service codes.
 */
using System.Collections.Generic;
using CalbeVio.Helpers;
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService
{
    public class ServiceRequest_Web0061Request : BaseBindingModel
    {
        public string transactionId;
        public string flowCode;
        public string serviceCode;
        public List<RequestJson0061> requestJson;

    }

    public class RequestJson0061 : BaseBindingModel
    {
        public string accountId;
        public string company;

    }
}
