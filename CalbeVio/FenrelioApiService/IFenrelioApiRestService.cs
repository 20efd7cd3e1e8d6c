/*
 * Declares the asynchronous calls the app makes to the Fenrelio API. Most take a request object
 * and return the payload wrapped in FenrelioApiBaseResponse, from which callers read DataObject;
 * SplashViewModel does this with GetAlertDisservizi. Several calls also take a
 * ServiceRequest_AccountId as a second argument alongside their own request. A few take only a
 * string id, a page number or nothing at all. The token calls hand back a Token unwrapped.
 */
using System.Threading.Tasks;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.FenrelioApiService.Requests;
using CalbeVio.FenrelioApiService.Responses;
using CalbeVio.Models;

namespace CalbeVio.FenrelioApiService
{
    public interface IFenrelioApiRestService
    {
        Task<FenrelioApiBaseResponse<CheckWindowSelfReportResponse>> getWindowsSelfReading(ServiceRequest_CheckWindowSelfReport checkWindowsRequest);
        Task<FenrelioApiBaseResponse<SelfReadingAlwaysActiveResponse>> retrieveExtendWindowSelfReport(SelfReadingAlwaysActiveRequest checkWindowsRequest);
        Task<FenrelioApiBaseResponse<GenerateJWTResponse>> GenerateJwtService(GenerateJWTRequest requestInfo);
        Task<FenrelioApiBaseResponse<UploadDocumentResponse>> UploadDocument(ServiceRequest_UploadDocument uploadDocumentRequest, ServiceRequest_AccountId serviceRequest_AccountId);
        /// <summary>
        /// Returns a bare Token rather than the wrapped response, unlike
        /// getTokenForDownloadDocument below, which also takes a document id string.
        /// </summary>
        Task<Token> GetDownloadDocumentToken(string idDoc);
        Task<FenrelioApiBaseResponse<RetriveOfferInfoResponse>> retriveInfoFixedPrice(ServiceRequest_RetriveOfferInfo requestInfo);
        Task<FenrelioApiBaseResponse<UserPromoResponse>> get_UserPromo(ServiceRequest_UserPromo requestUserPromo);
        /// <summary>
        /// requestInformation and SendComplaint share the same request and response types; only the
        /// call differs.
        /// </summary>
        Task<FenrelioApiBaseResponse<Web0525Response>> requestInformation(ServiceRequest_0525 requestInfo);
        Task<FenrelioApiBaseResponse<Web0525Response>> SendComplaint(ServiceRequest_0525 sendComplaintRequest);
        Task<FenrelioApiBaseResponse<ProofPaymentResponse>> sendProofPayment(ServiceRequest_ProofPayment sendProofPaymentRequest);
        Task<FenrelioApiBaseResponse<Web0430Response>> changeBillSendingMode(ServiceRequest_ChangeSendingMode changeSendingModeRequest);
        Task<FenrelioApiBaseResponse<ChangePasswordResponse>> ChangePassword(ServiceRequest_ChangePassword changePasswordRequest);
        Task<FenrelioApiBaseResponse<ChangeUsernameResponse>> ChangeUsername(ServiceRequest_ChangeUsername changeUsernameRequest);
        Task<FenrelioApiBaseResponse<InfoPrivacyFlagResponse>> sendInfoPrivacyFlag(ServiceRequest_InfoPrivacyFlag sendInfoPrivacyFlagRequest);
        /// <summary>
        /// Same response type as sendInfoPrivacyFlag, but a separate Midori request type.
        /// </summary>
        Task<FenrelioApiBaseResponse<InfoPrivacyFlagResponse>> sendInfoPrivacyFlagMidori(ServiceRequest_InfoPrivacyFlagMidori sendInfoPrivacyFlagRequest);
        Task<FenrelioApiBaseResponse<RecoveryUsernameResponse>> sendEmailRecoveryUsername(ServiceRequest_RecoveryUsername recoveryUsernameRequest);
        Task<FenrelioApiBaseResponse<CheckResetPasswordResponse>> sendCheckResetPassword(ServiceRequest_CheckResetPassword checkResetPwdRequest);
        Task<FenrelioApiBaseResponse<ResetPasswordResponse>> resetPassword(UserResetPasswordData resetPwdRequest);
        Task<FenrelioApiBaseResponse<ActiveDeactiveOfferResponse>> activeDeactiveOffer(ServiceRequest_ActiveDeactiveOfferRequest resetPwdRequest);
        /// <summary>
        /// The V2 variant takes the same string id and returns the same response type.
        /// </summary>
        Task<FenrelioApiBaseResponse<GetTokenForDownloadDocumentResponse>> getTokenForDownloadDocument(string idDocument);
        Task<FenrelioApiBaseResponse<GetTokenForDownloadDocumentResponse>> getTokenForDownloadDocumentV2(string idDocument);
        /// <summary>
        /// The page number goes in as a string, separate from the request object.
        /// GetAllSelfReadingResponse returns a list of Datum and a last_page value.
        /// </summary>
        Task<FenrelioApiBaseResponse<GetAllSelfReadingResponse>> getAllSelfReading(ServiceRequest_GetAllSelfReading getAllSelfReadingRequest, string numberPage);
        /// <summary>
        /// Takes no arguments and, like GetDownloadDocumentToken, returns a Token without the
        /// base-response wrapper.
        /// </summary>
        Task<Token> GetAccessToken();
        /// <summary>
        /// No request object; the payload type is plain object.
        /// </summary>
        Task<FenrelioApiBaseResponse<object>> LoyaltySendOtp();
        Task<FenrelioApiBaseResponse<LoyaltyRetrieveGuid>> LoyaltyRetrieveGUID();
        /// <summary>
        /// DoLogin and DoLoginMFA take the same ServiceRequest_Login model and differ only in the
        /// response type they return.
        /// </summary>
        Task<FenrelioApiBaseResponse<FenrelioApiLoginResponse>> DoLogin(ServiceRequest_Login loginModel);
        Task<FenrelioApiBaseResponse<FenrelioApiLoginMFAResponse>> DoLoginMFA(ServiceRequest_Login loginModel);
        Task<FenrelioApiBaseResponse<CheckPromoCodeResponse>> CheckPromoCode(CheckPromoCodeRequest checkPromoCodeRequest);
        Task<FenrelioApiBaseResponse<Web0060Response>> GetWebData0060(ServiceRequest_Web0060Request invoicesRequest);
        /// <summary>
        /// GetWebData0061, 0450, 0451, 0055 and 0050 each add the account id argument; 0060 and
        /// 0575 take only their request.
        /// </summary>
        Task<FenrelioApiBaseResponse<Web0061Response>> GetWebData0061(ServiceRequest_Web0061Request invoicesRequest, ServiceRequest_AccountId serviceRequest_AccountId);
        Task<FenrelioApiBaseResponse<Web0575Response>> GetWebData0575(ServiceRequest_Web0575Request serviceRequest_Web0575);
        Task<FenrelioApiBaseResponse<Web0450Response>> GetWebData0450(ServiceRequest_Web0450Request serviceRequest_Web0450, ServiceRequest_AccountId serviceRequest_AccountId);
        Task<FenrelioApiBaseResponse<Web0451Response>> GetWebData0451(ServiceRequest_Web0451Request serviceRequest_Web0451, ServiceRequest_AccountId serviceRequest_AccountId);
        Task<FenrelioApiBaseResponse<Web0055Response>> GetWebData0055(ServiceRequest_Web0055Request serviceRequest_Web0055, ServiceRequest_AccountId serviceRequest_AccountId);
        Task<FenrelioApiBaseResponse<Web0050Response>> GetWebData0050(ServiceRequest_invoicesRequest0050 invoicesRequest, ServiceRequest_AccountId serviceRequest_AccountId);
        Task<FenrelioApiBaseResponse<Web0410Response>> Send410Request(ServiceRequest_410_selfReading request);
        /// <summary>
        /// The _PUBLIC_ variants of send and verify OTP use the same request and response types as
        /// their plain counterparts. Both verify calls also take the account id.
        /// </summary>
        Task<FenrelioApiBaseResponse<SendOTPResponse>> GetSendOTPResponse(ServiceRequest_SendOTP request_SendOTP);
        Task<FenrelioApiBaseResponse<SendOTPResponse>> GetSendOTP_PUBLIC_Response(ServiceRequest_SendOTP request_SendOTP);
        Task<FenrelioApiBaseResponse<VerifyOTPResponse>> GetVerifyOTPResponse(ServiceRequest_VerifyOTP request_VerifyOTP, ServiceRequest_AccountId serviceRequest_AccountId);
        Task<FenrelioApiBaseResponse<VerifyOTPResponse>> GetVerifyOTP_PUBLIC_Response(ServiceRequest_VerifyOTP request_VerifyOTP, ServiceRequest_AccountId serviceRequest_AccountId);
        Task<FenrelioApiBaseResponse<GetAllVasResponse>> GetAllVas();
        /// <summary>
        /// SplashViewModel calls this on FenrelioApiRestService and treats a data.general equal to
        /// the string "true" as maintenance.
        /// </summary>
        Task<FenrelioApiBaseResponse<GetAlertDisserviziResponse>> GetAlertDisservizi();
    }
}
