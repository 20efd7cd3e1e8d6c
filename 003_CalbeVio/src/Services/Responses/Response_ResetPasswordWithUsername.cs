namespace CalbeVio.FenrelioApiService.Responses
{
    public class UserResetPassword
    {
        public string accountId { get; set; }
        public string mobilePhone { get; set; }
        public string username { get; set; }
    }

    public class ResetPasswordWithUsernameResponse
    {
    }
}
