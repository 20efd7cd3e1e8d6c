/*
 * Reply pairing a token string with a URL string.
 */
namespace CalbeVio.FenrelioApiService.Responses
{
    public class GetTokenForDownloadDocumentResponse
    {
        public string token { get; set; }
        public string url { get; set; }
    }
}
