/*
 * Reply whose only content is the jwt string.
 */
using Newtonsoft.Json;
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService.Responses
{
    public class GenerateJWTResponse
    {
        public string jwt { get; set; }

    }
}
