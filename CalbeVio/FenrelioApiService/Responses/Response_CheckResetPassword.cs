/*
 * Reply to a reset-password check with result, code, description and a users list that reuses the
 * ServiceRequest_ResetPassword request model; UserResetPasswordData wraps one such entry.
 */
using System.Collections.Generic;
using CalbeVio.Model;
using CalbeVio.FenrelioApiService.Requests;

namespace CalbeVio.FenrelioApiService.Responses
{
    public class UserResetPasswordData : BaseBindingModel
    {
        public ServiceRequest_ResetPassword data { get; set; }

    }
    public class CheckResetPasswordResponse

    {
        public string result { get; set; }
        public int code { get; set; }
        public string description { get; set; }
        public List<ServiceRequest_ResetPassword> users { get; set; }

    }
}
