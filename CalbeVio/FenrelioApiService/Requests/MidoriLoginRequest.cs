/*
 * Carries a username and password pair as a login request body.
 */
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService.Requests
{
    public class MidoriLoginRequest : BaseBindingModel
    {
        public string password { get; set; }
        public string username { get; set; }
    }
}
