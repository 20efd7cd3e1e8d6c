/*
 * Reply whose data holds two texts, general and private_area, as plain strings.
 */
using Newtonsoft.Json;
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService.Responses
{
    public class GetAlertDisserviziResponse
    {
        public Disservizio data { get; set; }
        
    }
    public class Disservizio
    {
        public string general { get; set; }
        public string private_area { get; set; }
    }
}
