/*
 * Reply with an access token and its expiry, both as strings.
 */
namespace CalbeVio.FenrelioApiService.Responses
{
    public class NotificationTokenResponse
    {
        public string AccessToken { get; set; }
        public string ExpiresIn { get; set; }
    }
}
