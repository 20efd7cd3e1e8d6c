/*
 * Wraps one HttpClient around the backend's middleware and configuration endpoints and returns
 * each call as a typed FenrelioApiBaseResponse. Most endpoint methods format their path into
 * RestUrl, call SetHeader to renew an expired API token and rebuild the default headers from
 * static SavedEntityInstance state, then send through Post, Put or Get, which pass the response to
 * Resolve for status checking and JSON deserialization. Tokens, the account id and cookies are
 * static and shared by every instance: the handler uses SavedEntityInstance.cookieContainerStatic,
 * and SavedCookies is captured after login and replayed into that container by SetHeader.
 * GetAccessToken and GetDownloadDocumentToken clear the default headers, so SetHeader must run
 * after them and before the next endpoint request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using CalbeVio.Helpers;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.FenrelioApiService.Requests;
using CalbeVio.FenrelioApiService.Responses;
using Newtonsoft.Json;
using CalbeVio.Models;

namespace CalbeVio.FenrelioApiService
{
    /// <summary>
    /// Fenrelio APIs REST Service
    /// </summary>
    public class FenrelioApiRestService : IFenrelioApiRestService, IDisposable
    {
        /// <summary>
        /// Used as a composite format string: each endpoint passes its path as argument {0} to
        /// string.Format. SetHeader also parses it directly as the URI under which cookies are
        /// stored and read back.
        /// </summary>
        public static string RestUrl = FenrelioApiConstants.ApiUrl;

        /// <summary>
        /// Snapshot of the shared cookie container, taken after DoLogin or DoLoginMFA. While it is
        /// non-null, SetHeader re-adds each of its cookies to the container under RestUrl before
        /// every request that goes through it.
        /// </summary>
        public static CookieCollection SavedCookies = null;

        /// <summary>
        /// One client per instance. Its DefaultRequestHeaders are rewritten by SetHeader,
        /// GetAccessToken and GetDownloadDocumentToken, so a request carries whatever headers the
        /// latest of those calls left.
        /// </summary>
        private HttpClient _client { get; set; }
        private HttpClientHandler _handler { get; set; }

        public FenrelioApiRestService()
        {
            // The handler points at the static cookie container. Cookies set by any response,
            // including the login response, are therefore sent by every instance of this service
            // and can be read back by DoLogin and SetHeader.
            _handler = new HttpClientHandler
            {
                AllowAutoRedirect = true,
                UseCookies = true,
                CookieContainer = SavedEntityInstance.cookieContainerStatic
            };
            // A buffered response larger than 25,600,000 bytes (about 24.4 MiB), or one taking
            // longer than 30 seconds, raises an exception. Post, Put, Get and GetAccessToken catch
            // it and return their failure result.
            _client = new HttpClient(_handler) { MaxResponseContentBufferSize = 25600000, Timeout = TimeSpan.FromSeconds(30) };
            // This initial Accept header lasts only until the first SetHeader, GetAccessToken or
            // GetDownloadDocumentToken call clears the defaults.
            _client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        //from within your class with the CookieContainer that's pertinent
        public static CookieCollection GetAllCookies(CookieContainer cookieJar)
        {
            // Collects every cookie in the container, since GetCookies needs a URI. It reads the
            // container's private m_domainTable field by reflection; the hashtable keys are
            // domains, and each value holds a private m_list SortedList keyed by cookie path.
            // Every domain/path pair is rebuilt as an https URL and queried, and the matches are
            // added to one collection.
            CookieCollection cookieCollection = new CookieCollection();

            // The field must exist and be a Hashtable; otherwise InvokeMember or the cast throws
            // to the caller, because nothing in this method catches.
            Hashtable table = (Hashtable)cookieJar.GetType().InvokeMember("m_domainTable",
                                                        BindingFlags.NonPublic |
                                                        BindingFlags.GetField |
                                                        BindingFlags.Instance,
                                                        null,
                                                        cookieJar,
                                                        new object[] { });

            foreach (var tableKey in table.Keys)
            {
                String str_tableKey = (string)tableKey;

                if (str_tableKey[0] == '.')
                {
                    str_tableKey = str_tableKey.Substring(1);
                }

                // Each domain entry keeps its cookies in this private SortedList, whose keys are
                // the cookie paths used to build the query URL below.
                SortedList list = (SortedList)table[tableKey].GetType().InvokeMember("m_list",
                                                        BindingFlags.NonPublic |
                                                        BindingFlags.GetField |
                                                        BindingFlags.Instance,
                                                        null,
                                                        table[tableKey],
                                                        new object[] { });

                foreach (var listKey in list.Keys)
                {
                    String url = "https://" + str_tableKey + (string)listKey;
                    cookieCollection.Add(cookieJar.GetCookies(new Uri(url)));
                }
            }

            return cookieCollection;
        }

        /// <summary>
        /// Fetches a new API token through GetAccessToken and stores it with its expiry in the
        /// static SavedEntityInstance, so every instance sees it. The expiry is pulled back by 60
        /// seconds: expires_in 3600 stores now + 3540 s, after which SetHeader renews again.
        /// Passing true also empties the stored account id, so SetHeader adds no accountId header;
        /// DoLogin, DoLoginMFA, sendEmailRecoveryUsername and sendCheckResetPassword pass true.
        /// </summary>
        private async Task RenewToken(bool clearAccountId = false)
        {
            try
            {
                var response = await GetAccessToken();
                // A null result, or one that is not exactly a Token, stores an empty token, and
                // SetHeader then adds no API-token Authorization header.
                SavedEntityInstance.Fenrelio_APIToken = response != null && response.GetType().Equals(typeof(Token)) ? response.access_token : string.Empty;
                // With a null response this line throws after the token has been emptied. The
                // catch absorbs it, so the previous expiry and account id stay as they were, and a
                // past expiry makes the next SetHeader try again.
                SavedEntityInstance.Fenrelio_APITokenExpiration = DateTime.Now.AddSeconds(response.expires_in).AddSeconds(-60);//One minute margin
                if (clearAccountId)
                {
                    SavedEntityInstance.Fenrelio_AccountId = ""; 
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Rebuilds the shared client's default headers before a request. No await runs inside, so
        /// the whole body finishes synchronously before the caller's next line sends the request.
        /// Authorization ends up as the login token when useLoginToken is true and that token is
        /// set, otherwise as the API token if set, otherwise absent. For example, useLoginToken
        /// true with an empty login token falls back to the API token.
        /// </summary>
        private async void SetHeader(bool useLoginToken = false, bool publicArea = false)
        {
            
            // A passed expiry triggers a blocking renewal. It must finish before the Clear below,
            // because GetAccessToken clears and replaces the default headers itself.
            if (SavedEntityInstance.Fenrelio_APITokenExpiration <= DateTime.Now)
                Task.Run(() => RenewToken()).GetAwaiter().GetResult();
            // Clearing drops any Authorization, accountId or Accept value left by an earlier call,
            // so each request carries only what this method adds.
            _client.DefaultRequestHeaders.Clear();
            _client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            _client.DefaultRequestHeaders.Add("SYSTEM", "APP");

            if (!string.IsNullOrEmpty(SavedEntityInstance.Fenrelio_APIToken))
                _client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", SavedEntityInstance.Fenrelio_APIToken);

            // With useLoginToken false this repeats the API-token assignment above; with true, a
            // non-empty login token replaces it.
            if (useLoginToken == false)
            {
                if (!string.IsNullOrEmpty(SavedEntityInstance.Fenrelio_APIToken))
                    _client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", SavedEntityInstance.Fenrelio_APIToken);
            }
            else if (!string.IsNullOrEmpty(SavedEntityInstance.Fenrelio_LOGIN_APIToken))
            {
                _client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", SavedEntityInstance.Fenrelio_LOGIN_APIToken);
            }

            // A public-area call (publicArea true) or an empty account id omits the header.
            // Several endpoint methods store the id from their ServiceRequest_AccountId argument
            // before calling here so that it is sent.
            if (!publicArea && !string.IsNullOrEmpty(SavedEntityInstance.Fenrelio_AccountId))
                _client.DefaultRequestHeaders.Add("accountId", SavedEntityInstance.Fenrelio_AccountId);

            // Replays the post-login cookie snapshot into the shared container under RestUrl, then
            // picks out the privateAreaTokenValue cookie. Any exception in this block is
            // swallowed, and the headers set above stay in place.
            if (SavedCookies != null)
            {
                try
                {
                    if (SavedCookies.Count > 0)
                    {
                        for (int i = 0; i < SavedCookies.Count; i++)
                        {
                            // Cookie.ToString() yields "name=value" here. Splitting with a limit
                            // of 2 keeps any later '=' inside the value: "sid=ab==" gives name
                            // "sid" and value "ab==". A string without '=' makes splitted[1]
                            // throw, which ends the loop through the catch.
                            var splitted = SavedCookies[i].ToString().Split(new[] { '=' }, 2);
                            var value = splitted[1];
                            var name = splitted[0];
                            // Each re-added cookie keeps only its name and value; it is stored for
                            // RestUrl with the container's default domain, path and expiry.
                            SavedEntityInstance.cookieContainerStatic.Add(new Uri(RestUrl), new Cookie(name, value));
                        }
                        // Assigns the same static container again, keeping the handler pointed at
                        // it.
                        _handler.CookieContainer = SavedEntityInstance.cookieContainerStatic;

                        foreach (Cookie cook in SavedEntityInstance.cookieContainerStatic.GetCookies(new Uri(RestUrl)).Cast<Cookie>())
                        {
                            // Only a cookie with this exact name updates
                            // SavedEntityInstance.privateTokenCookie; when none is present, the
                            // previously stored value stays.
                            if (cook.Name == "privateAreaTokenValue")
                            {
                                SavedEntityInstance.privateTokenCookie = cook.Value;
                            }
                            Console.WriteLine(cook.Name);
                        }
                    }
                }
                catch { }
            }
        }

        public async Task<FenrelioApiBaseResponse<CheckWindowSelfReportResponse>> getWindowsSelfReading(ServiceRequest_CheckWindowSelfReport checkWindowsRequest)
        {
            // Endpoint methods follow one pattern: format the path into RestUrl, rebuild headers
            // with SetHeader, then send the serialized request through Post, Put or Get. The send
            // step catches its own exceptions and reports failure through Error and ErrorCode.
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/privateArea/checkWindowSelfReport"));
            // useLoginToken: true sends the login token as Bearer when one is stored; publicArea
            // stays false, so a stored account id is also sent.
            SetHeader(useLoginToken: true);
            return await Post<CheckWindowSelfReportResponse>(requestUri, checkWindowsRequest.ToJsonContent()).ConfigureAwait(false);
        }

        public async Task<FenrelioApiBaseResponse<SelfReadingAlwaysActiveResponse>> retrieveExtendWindowSelfReport(SelfReadingAlwaysActiveRequest checkWindowsRequest)
        {
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/privateArea/retrieveExtendWindowSelfReport"));
            SetHeader(useLoginToken: true);
            return await Post<SelfReadingAlwaysActiveResponse>(requestUri, checkWindowsRequest.ToJsonContent()).ConfigureAwait(false);
        }

        public async Task<FenrelioApiBaseResponse<GenerateJWTResponse>> GenerateJwtService(GenerateJWTRequest requestInfo)
        {
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/privateArea/generateJWT"));
            // The positional true is useLoginToken, the same as the named form used above.
            SetHeader(true);
            return await Post<GenerateJWTResponse>(requestUri, requestInfo.ToJsonContent()).ConfigureAwait(false);
        }

        public async Task<FenrelioApiBaseResponse<UploadDocumentResponse>> UploadDocument(ServiceRequest_UploadDocument uploadDocumentRequest, ServiceRequest_AccountId serviceRequest_AccountId)
        {
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/privateArea/uploadDocument"));
            // The account id from the second argument is stored globally before SetHeader. This
            // request, and every later one built by SetHeader without publicArea, then carries it
            // as the accountId header.
            SavedEntityInstance.Fenrelio_AccountId = serviceRequest_AccountId.accountId;
            SetHeader(true);
            return await Post<UploadDocumentResponse>(requestUri, uploadDocumentRequest.ToJsonContent()).ConfigureAwait(false);
        }

        public async Task<Token> GetDownloadDocumentToken(string idDoc)
        {
            // idDoc is appended to the path as is; a value containing '/' or '?' changes the path
            // or starts a query.
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/privateArea/createTokenDownloadDocument/" + idDoc));
            _client.DefaultRequestHeaders.Clear();
            _client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("*/*"));
            var resultobj = new Token();
            try
            {
                var response = await _client.PutAsync(requestUri, null);
                var result = await response.Content.ReadAsStringAsync();
                resultobj = !string.IsNullOrWhiteSpace(result) ? (Token)JsonConvert.DeserializeObject(result, typeof(Token)) : null;
            }
            catch (Exception e)
            {
                resultobj = null;
            }
            return resultobj;
        }

        public async Task<FenrelioApiBaseResponse<RetriveOfferInfoResponse>> retriveInfoFixedPrice(ServiceRequest_RetriveOfferInfo requestInfo)
        {
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/privateArea/app/retrieveOfferDetails"));
            SetHeader(useLoginToken: true);
            return await Post<RetriveOfferInfoResponse>(requestUri, requestInfo.ToJsonContent()).ConfigureAwait(false);
        }

        public async Task<FenrelioApiBaseResponse<UserPromoResponse>> get_UserPromo(ServiceRequest_UserPromo requestUserPromo)
        {
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/privateArea/app/retrieveUserPromotionsInformation"));
            SetHeader(useLoginToken: true);
            return await Post<UserPromoResponse>(requestUri, requestUserPromo.ToJsonContent()).ConfigureAwait(false);
        }

        public async Task<FenrelioApiBaseResponse<Web0525Response>> requestInformation(ServiceRequest_0525 requestInfo)
        {
            // Several methods post to this same mulesoftRequest path and differ only in their
            // request and response types.
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/privateArea/mulesoftRequest"));
            SetHeader(true);
            return await Post<Web0525Response>(requestUri, requestInfo.ToJsonContent()).ConfigureAwait(false);
        }

        public async Task<FenrelioApiBaseResponse<Web0525Response>> SendComplaint(ServiceRequest_0525 sendComplaintRequest)
        {
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/privateArea/mulesoftRequest"));
            SetHeader(true);
            return await Post<Web0525Response>(requestUri, sendComplaintRequest.ToJsonContent()).ConfigureAwait(false);
        }

        public async Task<FenrelioApiBaseResponse<ProofPaymentResponse>> sendProofPayment(ServiceRequest_ProofPayment sendProofPaymentRequest)
        {
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/privateArea/mulesoftRequest"));
            SetHeader(true);
            return await Post<ProofPaymentResponse>(requestUri, sendProofPaymentRequest.ToJsonContent()).ConfigureAwait(false);
        }

        public async Task<FenrelioApiBaseResponse<Web0430Response>> changeBillSendingMode(ServiceRequest_ChangeSendingMode changeSendingModeRequest)
        {
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/privateArea/mulesoftRequest"));
            SetHeader(true);
            return await Post<Web0430Response>(requestUri, changeSendingModeRequest.ToJsonContent()).ConfigureAwait(false);
        }

        public async Task<FenrelioApiBaseResponse<ChangePasswordResponse>> ChangePassword(ServiceRequest_ChangePassword changePasswordRequest)
        {
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/privateArea/changePassword"));
            SetHeader(true);
            return await Post<ChangePasswordResponse>(requestUri, changePasswordRequest.ToJsonContent()).ConfigureAwait(false);
        }

        public async Task<FenrelioApiBaseResponse<ChangeUsernameResponse>> ChangeUsername(ServiceRequest_ChangeUsername changeUsernameRequest)
        {
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/privateArea/updateUsername"));
            SetHeader(true);
            return await Post<ChangeUsernameResponse>(requestUri, changeUsernameRequest.ToJsonContent()).ConfigureAwait(false);
        }

        public async Task<FenrelioApiBaseResponse<InfoPrivacyFlagResponse>> sendInfoPrivacyFlag(ServiceRequest_InfoPrivacyFlag sendInfoPrivacyFlagRequest)
        {
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/privateArea/mulesoftRequest"));
            SetHeader(true);
            return await Post<InfoPrivacyFlagResponse>(requestUri, sendInfoPrivacyFlagRequest.ToJsonContent()).ConfigureAwait(false);
        }

        public async Task<FenrelioApiBaseResponse<InfoPrivacyFlagResponse>> sendInfoPrivacyFlagMidori(ServiceRequest_InfoPrivacyFlagMidori sendInfoPrivacyFlagRequest)
        {
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/privateArea/mulesoftRequest"));
            SetHeader(true);
            return await Post<InfoPrivacyFlagResponse>(requestUri, sendInfoPrivacyFlagRequest.ToJsonContent()).ConfigureAwait(false);
        }

        public async Task<FenrelioApiBaseResponse<RecoveryUsernameResponse>> sendEmailRecoveryUsername(ServiceRequest_RecoveryUsername recoveryUsernameRequest)
        {
            // Public-area call: a fresh API token is fetched and the account id cleared first, so
            // the request carries the API token and no accountId header whatever an earlier
            // session stored.
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/publicArea/mulesoftRequest"));
            // Renewal moves the expiry ahead, so SetHeader below does not fetch a second token
            // unless this renewal failed.
            await RenewToken(true);
            SetHeader();
            return await Post<RecoveryUsernameResponse>(requestUri, recoveryUsernameRequest.ToJsonContent()).ConfigureAwait(false);
        }

        public async Task<FenrelioApiBaseResponse<CheckResetPasswordResponse>> sendCheckResetPassword(ServiceRequest_CheckResetPassword checkResetPwdRequest)
        {
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/publicArea/checkResetPasswordV2"));
            await RenewToken(true);
            SetHeader();
            return await Post<CheckResetPasswordResponse>(requestUri, checkResetPwdRequest.ToJsonContent()).ConfigureAwait(false);
        }

        public async Task<FenrelioApiBaseResponse<ResetPasswordResponse>> resetPassword(UserResetPasswordData resetPwdRequest)
        {
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/publicArea/resetPassword"));
            // Unlike the other public reset and recovery calls, this one neither renews nor clears
            // the account id. It uses the login token when one is stored, and publicArea false
            // still allows an accountId header.
            SetHeader(useLoginToken: true);
            resetPwdRequest.ToJsonContent();
            // Sent as PUT rather than POST.
            return await Put<ResetPasswordResponse>(requestUri, resetPwdRequest.ToJsonContent()).ConfigureAwait(false);
        }

        public async Task<FenrelioApiBaseResponse<ActiveDeactiveOfferResponse>>activeDeactiveOffer(ServiceRequest_ActiveDeactiveOfferRequest resetPwdRequest)
        {
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/privateArea/mulesoftRequest"));
            SetHeader(true);
            return await Post<ActiveDeactiveOfferResponse>(requestUri, resetPwdRequest.ToJsonContent()).ConfigureAwait(false);
        }

        public async Task<FenrelioApiBaseResponse<GetTokenForDownloadDocumentResponse>> getTokenForDownloadDocument(string idDocument) 
        {
            // idDocument goes into the path as is. The PUT body is a freshly created
            // ServiceRequest_GetTokenDownloadDocument serialized to JSON.
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/privateArea/createTokenDownloadDocument/" + idDocument));
            SetHeader(true);
            var serviceRequest = new ServiceRequest_GetTokenDownloadDocument();
            return await Put<GetTokenForDownloadDocumentResponse>(requestUri, serviceRequest.ToJsonContent()).ConfigureAwait(false);
        }
        public async Task<FenrelioApiBaseResponse<GetTokenForDownloadDocumentResponse>> getTokenForDownloadDocumentV2(string idDocument)
        {
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/privateArea/createTokenDownloadDocumentV2/" + idDocument));
            SetHeader(true);
            var serviceRequest = new ServiceRequest_GetTokenDownloadDocument();
            return await Put<GetTokenForDownloadDocumentResponse>(requestUri, serviceRequest.ToJsonContent()).ConfigureAwait(false);
        }

        public async Task<FenrelioApiBaseResponse<GetAllSelfReadingResponse>> getAllSelfReading(ServiceRequest_GetAllSelfReading getAllSelfReadingRequest, string numberPage)
        {
            // numberPage is concatenated as the page query value without URL encoding: "2" gives
            // ".../retrieveReadingHistory?page=2".
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/privateArea/retrieveReadingHistory?page=" + numberPage));
            SetHeader(true);
            return await (Post<GetAllSelfReadingResponse>(requestUri, getAllSelfReadingRequest.ToJsonContent())).ConfigureAwait(false);
        }
        //Get Token for api access 
        public async Task<Token> GetAccessToken()
        {
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/publicArea/createToken"));
            _client.DefaultRequestHeaders.Clear();
            _client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("*/*"));
            var resultobj = new Token();
            try
            {
                var response = await _client.PutAsync(requestUri, null);
                var result = await response.Content.ReadAsStringAsync();
                resultobj = !string.IsNullOrWhiteSpace(result) ? (Token)JsonConvert.DeserializeObject(result, typeof(Token)) : null;
            }
            catch (Exception e)
            {
                resultobj = null;
            }
            return resultobj;
        }

        public async Task<FenrelioApiBaseResponse<object>> LoyaltySendOtp()
        {
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/privateArea/loyalty/sendOTP"));
            SetHeader(true);
            // Posts with no body. Because T is object, DataObject holds whatever Json.NET produces
            // for an untyped target.
            return await Post<object>(requestUri, null).ConfigureAwait(false);
        }
        public async Task<FenrelioApiBaseResponse<LoyaltyRetrieveGuid>> LoyaltyRetrieveGUID()
        {
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/privateArea/loyalty/retrieveGUIDFromCustomerCode"));
            SetHeader(true);
            // This is the only endpoint in this class sent with GET.
            return await Get<LoyaltyRetrieveGuid>(requestUri).ConfigureAwait(false);
        }




        /// <summary>
        /// Renews the API token and clears the account id, posts the credentials with the API
        /// token, then snapshots the shared container into SavedCookies so later SetHeader calls
        /// replay them. The snapshot is taken whether or not the login succeeded.
        /// </summary>
        public async Task<FenrelioApiBaseResponse<FenrelioApiLoginResponse>> DoLogin(ServiceRequest_Login loginModel)
        {
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/publicArea/login"));
            await RenewToken(true);
            SetHeader();
            var response = await Post<FenrelioApiLoginResponse>(requestUri, loginModel.ToJsonContent()).ConfigureAwait(false);
            // Cookies set by the login response land in the shared container through the handler,
            // so this snapshot includes them.
            SavedCookies = SavedEntityInstance.cookieContainerStatic.GetAllCookies();
            return response;
        }

        public async Task<FenrelioApiBaseResponse<FenrelioApiLoginMFAResponse>> DoLoginMFA(ServiceRequest_Login loginModel)
        {
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/publicArea/loginMFA"));
            await RenewToken(true);
            SetHeader();
            var response = await Post<FenrelioApiLoginMFAResponse>(requestUri, loginModel.ToJsonContent()).ConfigureAwait(false);
            SavedCookies = SavedEntityInstance.cookieContainerStatic.GetAllCookies();
            return response;
        }

        public async Task<FenrelioApiBaseResponse<CheckPromoCodeResponse>> CheckPromoCode(CheckPromoCodeRequest checkPromoCodeRequest)
        {
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/publicArea/checkPromoCode"));
            // publicArea: true suppresses the accountId header; with useLoginToken left false, the
            // API token is used.
            SetHeader(publicArea: true);
            return await Post<CheckPromoCodeResponse>(requestUri, checkPromoCodeRequest.ToJsonContent()).ConfigureAwait(false);
        }

        public async Task<FenrelioApiBaseResponse<Web0060Response>> GetWebData0060(ServiceRequest_Web0060Request invoicesRequest)
        {
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/privateArea/mulesoftRequest"));
            SetHeader(true);
            var response = await Post<Web0060Response>(requestUri, invoicesRequest.ToJsonContent()).ConfigureAwait(false);
            invoicesRequest.ToJsonContent();
            return response;
        }

        public async Task<FenrelioApiBaseResponse<Web0061Response>> GetWebData0061(ServiceRequest_Web0061Request invoicesRequest, ServiceRequest_AccountId serviceRequest_AccountId)
        {
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/privateArea/mulesoftRequest"));
            SetHeader(true);
            return await Post<Web0061Response>(requestUri, invoicesRequest.ToJsonContent()).ConfigureAwait(false);
        }

        public async Task<FenrelioApiBaseResponse<Web0575Response>> GetWebData0575(ServiceRequest_Web0575Request serviceRequest_Web0575)
        {
            // Posts to the public-area path but with useLoginToken true and publicArea false, so
            // the login token and any stored account id are sent.
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/publicArea/mulesoftRequest"));
            SetHeader(true);
            return await Post<Web0575Response>(requestUri, serviceRequest_Web0575.ToJsonContent()).ConfigureAwait(false);
        }

        public async Task<FenrelioApiBaseResponse<Web0450Response>> GetWebData0450(ServiceRequest_Web0450Request serviceRequest_Web0450, ServiceRequest_AccountId serviceRequest_AccountId)
        {
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/privateArea/mulesoftRequest"));
            SavedEntityInstance.Fenrelio_AccountId = serviceRequest_AccountId.accountId;
            SetHeader(true);
            return await Post<Web0450Response>(requestUri, serviceRequest_Web0450.ToJsonContent()).ConfigureAwait(false);
        }

        public async Task<FenrelioApiBaseResponse<Web0451Response>> GetWebData0451(ServiceRequest_Web0451Request serviceRequest_Web0451, ServiceRequest_AccountId serviceRequest_AccountId)
        {
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/privateArea/mulesoftRequest"));
            SavedEntityInstance.Fenrelio_AccountId = serviceRequest_AccountId.accountId;
            SetHeader(true);
            return await Post<Web0451Response>(requestUri, serviceRequest_Web0451.ToJsonContent()).ConfigureAwait(false);
        }

        public async Task<FenrelioApiBaseResponse<Web0055Response>> GetWebData0055(ServiceRequest_Web0055Request serviceRequest_Web0055, ServiceRequest_AccountId serviceRequest_AccountId)
        {
            // sapRequest path, shared with GetWebData0050; the two differ in their request and
            // response types.
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/privateArea/sapRequest"));
            SavedEntityInstance.Fenrelio_AccountId = serviceRequest_AccountId.accountId;
            SetHeader(true);
            return await Post<Web0055Response>(requestUri, serviceRequest_Web0055.ToJsonContent()).ConfigureAwait(false);
        }

        public async Task<FenrelioApiBaseResponse<Web0050Response>> GetWebData0050(ServiceRequest_invoicesRequest0050 invoicesRequest, ServiceRequest_AccountId serviceRequest_AccountId)
        {
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/privateArea/sapRequest"));
            SavedEntityInstance.Fenrelio_AccountId = serviceRequest_AccountId.accountId;
            SetHeader(true);
            return await Post<Web0050Response>(requestUri, invoicesRequest.ToJsonContent()).ConfigureAwait(false);
        }

        public async Task<FenrelioApiBaseResponse<Web0410Response>>Send410Request(ServiceRequest_410_selfReading request)
        {
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/privateArea/mulesoftRequest"));
            SetHeader(true);
            return await Post<Web0410Response>(requestUri, request.ToJsonContent()).ConfigureAwait(false);
        }

        public async Task<FenrelioApiBaseResponse<SendOTPResponse>> GetSendOTPResponse(ServiceRequest_SendOTP request_SendOTP)
        {
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/privateArea/sendOTP"));
            SetHeader(true);
            return await Post<SendOTPResponse>(requestUri, request_SendOTP.ToJsonContent()).ConfigureAwait(false);
        }

        public async Task<FenrelioApiBaseResponse<SendOTPResponse>> GetSendOTP_PUBLIC_Response(ServiceRequest_SendOTP request_SendOTP)
        {
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/publicArea/sendOTP"));
            // Public variant: it sends the API token, and because publicArea stays false, a stored
            // account id is still added as a header.
            SetHeader();
            return await Post<SendOTPResponse>(requestUri, request_SendOTP.ToJsonContent()).ConfigureAwait(false);
        }

        public async Task<FenrelioApiBaseResponse<VerifyOTPResponse>> GetVerifyOTPResponse(ServiceRequest_VerifyOTP request_VerifyOTP, ServiceRequest_AccountId serviceRequest_AccountId)
        {
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/privateArea/verifyOTP"));
            SavedEntityInstance.Fenrelio_AccountId = serviceRequest_AccountId.accountId;
            SetHeader(true);
            return await Post<VerifyOTPResponse>(requestUri, request_VerifyOTP.ToJsonContent()).ConfigureAwait(false);
        }

        public async Task<FenrelioApiBaseResponse<VerifyOTPResponse>> GetVerifyOTP_PUBLIC_Response(ServiceRequest_VerifyOTP request_VerifyOTP, ServiceRequest_AccountId serviceRequest_AccountId)
        {
            var requestUri = new Uri(string.Format(RestUrl, "middleware/api/publicArea/verifyOTP"));
            // The account id is stored even for the public verify call, and with publicArea false
            // it is sent.
            SavedEntityInstance.Fenrelio_AccountId = serviceRequest_AccountId.accountId;
            SetHeader();
            return await Post<VerifyOTPResponse>(requestUri, request_VerifyOTP.ToJsonContent()).ConfigureAwait(false);
        }
        public async Task<FenrelioApiBaseResponse<GetAllVasResponse>> GetAllVas()
        {
            // This path lies outside middleware/api. Headers use the API token, and the POST has
            // no body.
            var requestUri = new Uri(string.Format(RestUrl, "configuration/area_privata/offerta/getAllVas"));
            SetHeader();

            return await Post<GetAllVasResponse>(requestUri, null).ConfigureAwait(false);
        }
        public async Task<FenrelioApiBaseResponse<GetAlertDisserviziResponse>> GetAlertDisservizi()
        {
            // Milliseconds since the Unix epoch, appended as a bare query string so each call's
            // URL differs, giving a URL of the form getAlertDisservizi?<ms>.
            long date = new DateTimeOffset(DateTime.UtcNow).ToUnixTimeMilliseconds();
            var requestUri = new Uri(string.Format(RestUrl, "configuration/getAlertDisservizi?" + date));
            SetHeader();
            var result = await Post<GetAlertDisserviziResponse>(requestUri, null).ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// Starts from a failure result (Error true, ErrorCode "BadRequest" from
        /// HttpStatusCode.BadRequest.ToString()). That result is returned unchanged when sending
        /// throws, for example on a timeout or a connection failure; otherwise Resolve builds the
        /// result from the response. Null content sends a POST with no body.
        /// </summary>
        private async Task<FenrelioApiBaseResponse<T>> Post<T>(Uri requestUri, HttpContent content)
        {
            var def = new FenrelioApiBaseResponse<T>
            {
                Error = true,
                ErrorCode = HttpStatusCode.BadRequest.ToString()
            };
            try
            {
                var response = await _client.PostAsync(requestUri, content);
                def = await Resolve<T>(response);

            }
            catch (Exception e)
            {
                def.Error = true;
            }
            return def;
        }

        /// <summary>
        /// Same contract as Post, but sent as PUT.
        /// </summary>
        private async Task<FenrelioApiBaseResponse<T>> Put<T>(Uri requestUri, HttpContent content)
        {
            var def = new FenrelioApiBaseResponse<T>
            {
                Error = true,
                ErrorCode = HttpStatusCode.BadRequest.ToString()
            };
            try
            {
                var response = await _client.PutAsync(requestUri, content);
                var okresponse = await response.Content.ReadAsStringAsync();
                def = await Resolve<T>(response);

            }
            catch (Exception e)
            {
                def.Error = true;
            }
            return def;
        }

        /// <summary>
        /// Same contract as Post, but sent as a GET without a body.
        /// </summary>
        private async Task<FenrelioApiBaseResponse<T>> Get<T>(Uri requestUri)
        {
            var def = new FenrelioApiBaseResponse<T>
            {
                Error = true,
                ErrorCode = HttpStatusCode.BadRequest.ToString()
            };
            try
            {
                var response = await _client.GetAsync(requestUri);
                def = await Resolve<T>(response);

            }
            catch (Exception e)
            {
                def.Error = true;
            }
            return def;
        }

        /// <summary>
        /// Turns a response into the wrapper. A 2xx status deserializes the whole body into T and
        /// sets Error false with an empty ErrorCode. Any other status keeps Error true, sets
        /// ErrorCode to the status name (401 gives "Unauthorized") and leaves DataObject at its
        /// default. A read or deserialization failure returns Error true with the exception's full
        /// text as ErrorCode.
        /// </summary>
        private async Task<FenrelioApiBaseResponse<T>> Resolve<T>(HttpResponseMessage response)
        {
            var serializer = new JsonSerializer();
            var def = new FenrelioApiBaseResponse<T>
            {
                Error = true,
                ErrorCode = HttpStatusCode.BadRequest.ToString()
            };
            try
            {
                // The body is decoded as UTF-8 unless a byte order mark indicates another
                // encoding; the response's declared charset is not consulted.
                var sr = new StreamReader(await response.Content.ReadAsStreamAsync(), Encoding.UTF8);
                var result = sr.ReadToEnd();
                if (response.IsSuccessStatusCode)
                {
                    // An empty 2xx body gives a null DataObject when T is a reference type.
                    def.DataObject = (T)JsonConvert.DeserializeObject(result, typeof(T));
                    def.Error = false;
                    def.ErrorCode = string.Empty;
                    return def;
                }
                def.ErrorCode = response.StatusCode.ToString();
            }
            catch (Exception e)
            {
                def.Error = true;
                def.ErrorCode = e.ToString();
            }
            return def;
        }

        #region IDisposable Support
        /// <summary>
        /// Guards Dispose so the client is disposed at most once.
        /// </summary>
        private bool _disposedValue; // To detect redundant calls

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    // The HttpClient was built with the one-argument constructor, so disposing it
                    // also disposes _handler. The static cookie container stays shared and usable
                    // by other instances.
                    _client?.Dispose();
                }

                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

    }
}
