/*
 * Request model with a single accountId field.
 */
using CalbeVio.Helpers;
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService
{
    public class ServiceRequest_AccountId : BaseBindingModel
    {
        public string accountId;
    }
}
