/*
 * One-time code requests: ServiceRequest_SendOTP gives account, prefix, phone and company;
 * ServiceRequest_VerifyOTP gives account, operation id, the code and an isLogin flag;
 * ServiceRequest_LoyaltyVerifyOTP carries only the code.
 */
using Newtonsoft.Json;
using CalbeVio.Helpers;
using CalbeVio.Model;
namespace CalbeVio.FenrelioApiService
{
    public class ServiceRequest_SendOTP : BaseBindingModel
    {
        public string accountId;
        public string prefix;
        public string phone;
        public string company;
    }
    public class ServiceRequest_VerifyOTP :BaseBindingModel
    {
        public string accountId;
        public string operationId;
        public bool isLogin;
        public string code;
    }

    public class ServiceRequest_LoyaltyVerifyOTP : BaseBindingModel
    {
        public string OTP;
    }
}
