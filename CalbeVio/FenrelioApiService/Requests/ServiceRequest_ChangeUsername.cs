/*
 * Username change body: a requestJson list whose entries each pair an account id with a username.
 */
using System.Collections.Generic;
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService.Requests
{
    public class ServiceRequest_ChangeUsername : BaseBindingModel
    {
        public List<RequestJsonChangeUsername> requestJson { get; set; }

    }
    public class RequestJsonChangeUsername : BaseBindingModel
    {
        public string accountId { get; set; }
        public string username { get; set; }
    }
}
