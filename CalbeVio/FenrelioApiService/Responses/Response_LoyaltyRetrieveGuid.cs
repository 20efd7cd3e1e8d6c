/*
 * Reply carrying one GUID as a string, not as System.Guid.
 */
namespace CalbeVio.FenrelioApiService.Responses
{
    public class LoyaltyRetrieveGuid
    {
        public string GUID { get; set; }
    }
}
