/*
 * Contract for the app API: login and resource fetch are asynchronous, while the Zenvotec JSON and
 * the support sections are returned synchronously.
 */
using System.Threading.Tasks;
using CalbeVio.Models.AppApiResponse;
using CalbeVio.FenrelioApiService;
using CalbeVio.FenrelioApiService.Responses;

namespace CalbeVio.Services
{
    public interface IRestService
    {
        Task<BaseResponse<LoginResponse>> DoAPILogin(ServiceRequest_Login serviceRequest_Login);
        Task<GetAllResourcesResponse> GetAllResources();
        object GetJsonZenvotecData();
        SupportRequestSectionResponse getSupportSections();
    }
}
