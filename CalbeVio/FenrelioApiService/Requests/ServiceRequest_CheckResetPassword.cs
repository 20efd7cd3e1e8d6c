/*
 * Wraps a list of e-mail entries; the entry type is nested, so callers write
 * ServiceRequest_CheckResetPassword.RequestJsonCheckResetPWD.
 */
using System.Collections.Generic;
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService.Requests
{
    public class ServiceRequest_CheckResetPassword : BaseBindingModel
    {
        public List<RequestJsonCheckResetPWD> requestJson { get; set; }

        public class RequestJsonCheckResetPWD : BaseBindingModel
        {
            public string email { get; set; }
        }
    }
}
