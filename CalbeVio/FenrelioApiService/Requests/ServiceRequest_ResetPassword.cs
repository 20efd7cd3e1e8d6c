/*
 * Flat password reset body with no requestJson list: company, customer and account ids, contact
 * and name fields, a username and a numeric userId.
 */
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService.Requests
{
    public class ServiceRequest_ResetPassword : BaseBindingModel
    {
        public string company { get; set; }
        public string customerCode { get; set; }
        public string accountId { get; set; }
        public string email { get; set; }
        public string name { get; set; }
        public string lastName { get; set; }
        public string mobilePhone { get; set; }
        public string username { get; set; }
        /// <summary>
        /// userId is an int, so an unset value reads as 0.
        /// </summary>
        public int userId { get; set; }
        
    }
}
