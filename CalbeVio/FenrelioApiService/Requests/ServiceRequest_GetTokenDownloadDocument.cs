/*
 * Request type that declares no members beyond what BaseBindingModel gives it.
 */
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService.Requests
{
    public class ServiceRequest_GetTokenDownloadDocument : BaseBindingModel
    {

    }
}
