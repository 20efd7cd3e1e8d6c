/*
 * Password change body: a requestJson list whose entries hold the account id, username, password
 * and old password.
 */
using System.Collections.Generic;
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService.Requests
{
    public class ServiceRequest_ChangePassword : BaseBindingModel
    {
        public List<RequestJsonChangePassword> requestJson { get; set; }
    }
    /// <summary>
    /// This entry type does not derive from BaseBindingModel.
    /// </summary>
    public class RequestJsonChangePassword
    {
        public string accountId { get; set; }
        public string username { get; set; }
        public string password { get; set; }
        public string oldPassword { get; set; }

    }
}
