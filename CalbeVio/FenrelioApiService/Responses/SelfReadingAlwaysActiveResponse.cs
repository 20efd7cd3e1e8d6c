/*
 * Carries one bool, isWindowSelfReport, which reads false when absent.
 */
namespace CalbeVio.FenrelioApiService.Responses
{
    public class SelfReadingAlwaysActiveResponse
    {
        public bool isWindowSelfReport { get; set; }
    }
}
