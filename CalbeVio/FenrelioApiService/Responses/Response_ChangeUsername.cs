/*
 * Reply to a username change, holding an integer result and a message inside data.
 */
namespace CalbeVio.FenrelioApiService.Responses
{
    public class ChangeUsernameResponse
    {
        public DataChangeUsername data { get; set; }
    }
    public class DataChangeUsername
    {
        public int result { get; set; }
        public string message { get; set; }
    }
}
