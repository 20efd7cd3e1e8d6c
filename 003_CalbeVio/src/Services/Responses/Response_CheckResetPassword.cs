using System.Collections.Generic;
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService.Responses
{
    public class UserResetPasswordData : BaseBindingModel
    {
        public UserResetPassword data { get; set; }

    }
    public class CheckResetPasswordResponse

    {
        public string result { get; set; }
        public int code { get; set; }
        public string description { get; set; }
        public List<UserResetPassword> users { get; set; }

    }
}
