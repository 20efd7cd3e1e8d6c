/*
 * Request model holding a phone number as a public field.
 */
using CalbeVio.Helpers;
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService
{
    public class ServiceRequest_GetCodeSMS : BaseBindingModel
    {
        public string phoneNumber;
    }
}
