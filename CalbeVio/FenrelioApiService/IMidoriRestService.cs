/*
 * Declares the two Midori calls: a login that takes a request object and a parameterless
 * widget-list fetch, both returning unwrapped responses.
 */
using System.Threading.Tasks;
using CalbeVio.FenrelioApiService.Requests;
using CalbeVio.FenrelioApiService.Responses;

namespace CalbeVio.FenrelioApiService
{
    public interface IMidoriRestService
    {
        Task<MidoriLoginResponse> MidoriLogin(MidoriLoginRequest requestInfo);
        Task<GetMidoriWidgetList> GetMidoriWidgetList();
    }
}
