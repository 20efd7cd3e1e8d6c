/*
 * Request wrapping a requestJson list of RequestJson0060 entries, each naming an account, a
 * company and an infoType, under transaction, flow and service codes.
 */
using System.Collections.Generic;
using CalbeVio.Helpers;
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService
{
    public class ServiceRequest_Web0060Request : BaseBindingModel
    {
        public string transactionId;
        public string flowCode;
        public string serviceCode;
        public List<RequestJson0060> requestJson;

    }

    public class RequestJson0060 : BaseBindingModel
    {
        public string accountId;
        public string company;
        public string infoType;

    }
}
