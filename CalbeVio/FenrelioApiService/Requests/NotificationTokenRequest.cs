/*
 * Client id and secret for a token request; both start with fixed default strings until a caller
 * assigns them.
 */
namespace CalbeVio.FenrelioApiService.Requests
{
    public class NotificationTokenRequest
    {
        public string clientId { get; set; } = "YOUR_CLIENT_ID";
        public string clientSecret { get; set; } = "YOUR_CLIENT_SECRET";
    }
}
