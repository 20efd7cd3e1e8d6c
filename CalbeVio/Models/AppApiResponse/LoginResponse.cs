/*
 * Holds a token response using the field names of the OAuth 2.0 token endpoint; expires_in is an
 * integer lifetime.
 */
namespace CalbeVio.Models.AppApiResponse
{
    public class LoginResponse
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
        public string refresh_token { get; set; }
    }
}
