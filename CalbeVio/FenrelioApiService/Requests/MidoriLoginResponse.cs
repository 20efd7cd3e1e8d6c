/*
 * Holds a status string and a message string from a login reply.
 */
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService.Requests
{
    public class MidoriLoginResponse : BaseBindingModel
    {

        public string status { get; set; }
        public string message { get; set; }
    }

}
