/*
 * Reply to a password change, holding an integer result and a message inside data.
 */
namespace CalbeVio.FenrelioApiService.Responses
{
    public class ChangePasswordResponse
    {
        public DataChangePassword data { get; set; }
    }
    public class DataChangePassword
    {
        public int result { get; set; }
        public string message { get; set; }
    }
}
