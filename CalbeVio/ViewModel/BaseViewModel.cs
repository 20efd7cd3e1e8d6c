/*
 * Serves as the shared base for the app's Xamarin.Forms view models, with four jobs. It keeps busy
 * and indicator flags that raise change notifications. It runs cold tasks through RunSafe under a
 * cancellation source that CancelTasks can replace. It wraps the numbered service calls of
 * FenrelioApiRestService. It turns the cached responses in SavedEntityInstance into the current
 * user's addresses, supplies and bills. Most wrappers fill one request item with the stored
 * account id and fixed codes, wrap it in a one-element list, call the service inside a using
 * block, and return DataObject or null. UserInitialSetting runs the post-processing steps in a
 * fixed order, because later steps dereference the supply placeholders that earlier steps create.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using SkiaSharp;
using System.Threading.Tasks;
using CalbeVio.Helpers;
using CalbeVio.Models;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using CalbeVio.Model;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.Services;
using CalbeVio.FenrelioApiService;
using Newtonsoft.Json;
using Plugin.Media;
using Plugin.Media.Abstractions;
using System.Net.Http;
using System.Net.Http.Headers;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using DaldeTor;
using CalbeVio.FenrelioApiService.Requests;
using CalbeVio.FenrelioApiService.Responses;
using System.Runtime.CompilerServices;
using System.Threading;
using FenrelioApiResponses = CalbeVio.Models.FenrelioApiResponses;

namespace CalbeVio.ViewModel
{
    /// <summary>
    /// Derived view models inherit change notification from Helpers.BaseNotify through
    /// SetPropertyChanged, which every bindable property below uses.
    /// </summary>
    public class BaseViewModel : Helpers.BaseNotify
    {
        /// <summary>
        /// Replaced with a fresh source each time CancelTasks cancels, so the CancellationToken
        /// property always reads the token of whichever source is current at that moment.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Reads straight through to the shared SavedEntityInstance list on every access and keeps
        /// no copy of its own.
        /// </summary>
        public List<CMS_Vas> listVAS => SavedEntityInstance.CMSVas;

        /// <summary>
        /// Rebuilds a new collection on every read, grouping initiatives two per page. For 5
        /// initiatives, pages are (0,1), (2,3) and (4, empty), giving 3 tuples with the last
        /// Initiative2 left null. For 4 there are 2 full tuples, and 0 initiatives give an empty
        /// collection.
        /// </summary>
        public ObservableCollection<CMS_Initiative_Tuple> listInitiatives
        {
            get
            {
                List<CMS_Initiative_Tuple> listOfTuples = new List<CMS_Initiative_Tuple>();
                CMS_Initiative_Tuple cMS_Initiative_Tuple = new CMS_Initiative_Tuple();

                int count = SavedEntityInstance.CMSInitiatives.Count;
                // Only an odd count can leave a last initiative without a partner, and the
                // even-index branch uses this flag to decide whether to flush such a half-filled
                // tuple.
                bool isOdd = count % 2 != 0;
                int PageSize = 2;

                // Integer ceiling division: (count + 1) / 2. For 5 items this is 6 / 2 = 3 pages,
                // for 4 it is 5 / 2 = 2, and for 0 it is 0.
                int numberPages = ((SavedEntityInstance.CMSInitiatives.Count + PageSize - 1) / PageSize);
                int numberPagesAdded = 0;

                // The getter only ever sets the indicator to true, when there is more than one
                // page. A later read with fewer initiatives leaves it true, because nothing here
                // turns it back off.
                if (numberPages > 1)
                {
                    IsInitiativesIndicatorVisible = true;
                }

                // Pairs each initiative with its position so that even and odd indexes can fill
                // the first and second slot of a tuple.
                var indexedWithValue = SavedEntityInstance.CMSInitiatives.Select((value, i) => new { i, value });
                foreach (var itemWithIndex in indexedWithValue)
                {
                    // An even index opens a new tuple. The tuple is only added to the list once
                    // its partner arrives, unless this is the trailing odd item.
                    if (itemWithIndex.i % 2 == 0)
                    {
                        cMS_Initiative_Tuple.Initiative1 = itemWithIndex.value;

                        if (isOdd)
                        {
                            // numberPagesAdded counts only completed pairs. It reaches numberPages
                            // - 1 only at the very last even index of an odd-sized list. With 5
                            // items it is 2 at index 4, and 2 + 1 == 3, so that half tuple is
                            // added.
                            if (numberPagesAdded + 1 == numberPages)
                            {
                                listOfTuples.Add(cMS_Initiative_Tuple);
                                cMS_Initiative_Tuple = new CMS_Initiative_Tuple();
                            }
                        }
                    }
                    else
                    {
                        // An odd index completes the current tuple, adds it and starts a fresh
                        // one, counting one more full page.
                        cMS_Initiative_Tuple.Initiative2 = itemWithIndex.value;
                        listOfTuples.Add(cMS_Initiative_Tuple);
                        cMS_Initiative_Tuple = new CMS_Initiative_Tuple();
                        numberPagesAdded++;
                    }
                }

                return new ObservableCollection<CMS_Initiative_Tuple>(listOfTuples);
            }
        }
        #region isBusy
        private bool isInitiativesIndicatorVisible;
        /// <summary>
        /// Backs the page indicator that listInitiatives switches on when the initiatives fill more
        /// than one page.
        /// </summary>
        public bool IsInitiativesIndicatorVisible { get { return isInitiativesIndicatorVisible; } set { SetPropertyChanged(ref isInitiativesIndicatorVisible, value); } }

        private bool _isBusy;
        /// <summary>
        /// Besides storing the value, the setter raises a second change notification under the name
        /// IsNotBusy, so bindings to that name refresh whenever IsBusy changes.
        /// </summary>
        public bool IsBusy { get { return _isBusy; } set { SetPropertyChanged(ref _isBusy, value); SetPropertyChanged("IsNotBusy"); } }
        #endregion
        #region RunSafe
        /// <summary>
        /// Cached 0060 profile response. GetWeb0060Data writes this field directly, so that refresh
        /// raises no change notification. Only assignments through the web0060 property notify
        /// bindings.
        /// </summary>
        private FenrelioApiResponses.Web0060Response _web0060;
        public FenrelioApiResponses.Web0060Response web0060
        {
            get { return _web0060; }
            set
            {
                SetPropertyChanged(ref _web0060, value);
            }
        }
        /// <summary>
        /// Receives the innermost exception from a failed RunSafe call, unless the caller passed
        /// notifyOnError as false. When no handler is set, errors are dropped silently.
        /// </summary>
        public Action<Exception> OnTaskException { get; set; }
        /// <summary>
        /// Expects a cold task, one created but not started, because it calls Start itself on a
        /// pool thread and then blocks that thread with Wait. If the shared token is already
        /// cancelled the task never starts and the method returns quietly. Cancelling after Start
        /// does not stop the task. A task that was already started makes Start throw
        /// InvalidOperationException, which lands in the general catch and is reported.
        /// </summary>
        public async Task RunSafe(Task task, bool notifyOnError = true, [CallerMemberName] string caller = "")
        {

            Exception _exception = null;
            try
            {
                // Wait rethrows a failure of the task as an AggregateException. Awaiting Task.Run
                // rethrows that same AggregateException, so task failures normally reach the
                // AggregateException branch rather than the general one.
                await Task.Run(() =>
                {
                    if (!CancellationToken.IsCancellationRequested)
                    {
                        task.Start();
                        task.Wait();
                    }
                });
                return;
            }
            catch (TaskCanceledException)
            {

            }
            catch (AggregateException e)
            {
                var innerException = e.InnerException;
                // Walks the InnerException chain down to the deepest exception. For example, an
                // AggregateException wrapping an HttpRequestException that wraps a socket error
                // reports the socket error. A task that cancels itself arrives here wrapped as
                // well, so its TaskCanceledException is reported too.
                while (innerException.InnerException != null)
                {
                    innerException = innerException.InnerException;
                }
                _exception = innerException;
            }
            catch (Exception exc)
            {
                _exception = exc;
            }
            // Each path other than the early return reaches here. The handler fires only when an
            // exception was captured and notification was requested.
            if (_exception != null && notifyOnError)
            {
                OnTaskException?.Invoke(_exception);
            }
        }
        /// <summary>
        /// Returns the token of the current source. After CancelTasks, callers get the new
        /// uncancelled token, while tokens captured earlier stay cancelled.
        /// </summary>
        public CancellationToken CancellationToken
        {
            get
            {
                return _cancellationTokenSource.Token;

            }
        }

        /// <summary>
        /// Cancels the current source and at once installs a fresh one, so that later RunSafe calls
        /// start tasks again. Calling it twice in a row cancels two different sources.
        /// </summary>
        public virtual void CancelTasks()
        {

            if (!_cancellationTokenSource.IsCancellationRequested)
            {
                if (CancellationToken.CanBeCanceled)
                {
                    _cancellationTokenSource.Cancel();
                    _cancellationTokenSource = new CancellationTokenSource();
                }

            }
        }
        #endregion
        #region API
        /// <summary>
        /// Asks whether the self-reading window is open for the stored account id. It returns the
        /// service's data object, or null when the call yields none.
        /// </summary>
        public async Task<CheckWindowSelfReportResponse> getWindowsSelfReading()
        {
            var requestBody = new ServiceRequest_CheckWindowSelfReport();

            var requestJson = new List<RequestJsonWindowsSelfReading>();
            
            var request = new RequestJsonWindowsSelfReading();
            request.accountId = SavedEntityInstance.Fenrelio_AccountId;
            requestJson.Add(request);

            requestBody.requestJson = requestJson;

            // This placeholder is overwritten on success and never returned on failure, where null
            // is returned instead. The same shape repeats in most wrappers below.
            var response = new CheckWindowSelfReportResponse();

            // The service is created per call and disposed by the using block. No connection or
            // client state is shared between wrapper calls.
            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                var mainResponse = await service.getWindowsSelfReading(requestBody);
                if (mainResponse.DataObject != null)
                {
                    response = mainResponse.DataObject;
                }
                else
                {
                    return null;
                }

                return response;
            }
        }

        /// <summary>
        /// Same request shape as getWindowsSelfReading, with the caller's pod added to the account
        /// id. It returns null when the service yields no data object.
        /// </summary>
        public async Task<SelfReadingAlwaysActiveResponse> retrieveExtendWindowSelfReport(string pod)
        {
            var requestBody = new SelfReadingAlwaysActiveRequest();

            var requestJson = new List<SelfReadingAlwaysActiveRequestBody>();

            var requestBodyObject = new SelfReadingAlwaysActiveRequestBody();
            requestBodyObject.accountId = SavedEntityInstance.Fenrelio_AccountId;
            requestBodyObject.podPdr = pod;
            requestJson.Add(requestBodyObject);

            requestBody.requestJson = requestJson;

            var response = new SelfReadingAlwaysActiveResponse();

            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                var mainResponse = await service.retrieveExtendWindowSelfReport(requestBody);
                if (mainResponse.DataObject != null)
                {
                    response = mainResponse.DataObject;
                }
                else
                {
                    return null;
                }

                return response;
            }
        }

        /// <summary>
        /// Mutates the caller's request object by overwriting its customer id with the current
        /// user's client code and setting the fixed source and "Outbound" communication type.
        /// </summary>
        public async Task<UploadDocumentResponse> UploadDocument(ServiceRequest_UploadDocument requestUploadDocument)
        {
            requestUploadDocument.customerId = SavedEntityInstance.CurrentUserStatic.ClientCode;
            requestUploadDocument.sourceId = "FENRELIO";
            requestUploadDocument.communicationType = "Outbound";

            var response = new UploadDocumentResponse();

            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                ServiceRequest_AccountId serviceRequest_AccountId = new ServiceRequest_AccountId
                {
                    accountId = SavedEntityInstance.FenrelioAPIResponse.loginResponse.data.responseJson[0]?.accountId
                };
                var mainResponse = await service.UploadDocument(requestUploadDocument, serviceRequest_AccountId);
                if (mainResponse.DataObject != null)
                {
                    response = mainResponse.DataObject;
                }
                else
                {
                    return null;
                }

                return response;
            }
        }

        /// <summary>
        /// Requests offer details for one asset of the stored account. Unlike its siblings, it
        /// never returns null.
        /// </summary>
        public async Task<RetriveOfferInfoResponse> retriveInfoFixedPrice(string assetId)
        {
            var requestBody = new ServiceRequest_RetriveOfferInfo();

            List<RequestJsonOfferInfo> requestJson = new List<RequestJsonOfferInfo>();
            RequestJsonOfferInfo request = new RequestJsonOfferInfo();
            request.accountId = SavedEntityInstance.Fenrelio_AccountId;
            request.assetId = assetId;
            requestJson.Add(request);

            requestBody.requestJson = requestJson;

            var response = new RetriveOfferInfoResponse();

            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                var mainResponse = await service.retriveInfoFixedPrice(requestBody);
                if (mainResponse.DataObject != null)
                {
                    response = mainResponse.DataObject;
                }
                else
                {
                    // On a missing data object, callers get a fresh empty
                    // RetriveOfferInfoResponse, so a failure can only be told apart by inspecting
                    // the object's contents.
                    return new RetriveOfferInfoResponse();
                }

                return response;
            }
        }

        /// <summary>
        /// Fetches promotions for the account, optionally narrowed to the stored asset and pod.
        /// </summary>
        public async Task<UserPromoResponse> getUserPromo()
        {
            var requestBody = new ServiceRequest_UserPromo();

            var requestJson = new List<RequestJsonUserPromo>();

            var request = new RequestJsonUserPromo();
            request.accountId = SavedEntityInstance.Fenrelio_AccountId;
            // The asset id and pod are copied only when the stored value is not equal to "". When
            // a stored value is "", the request field keeps its default, so that key is left out
            // of the filter.
            if (SavedEntityInstance.Fenrelio_AssetId != "")
            {
                request.assetId = SavedEntityInstance.Fenrelio_AssetId;
            }
            if (SavedEntityInstance.Fenrelio_PodPdr != "")
            {
                request.podPdr = SavedEntityInstance.Fenrelio_PodPdr;
            }
            requestJson.Add(request);

            requestBody.requestJson = requestJson;

            var response = new UserPromoResponse();

            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                var mainResponse = await service.get_UserPromo(requestBody);
                if (mainResponse.DataObject != null)
                {
                    response = mainResponse.DataObject;
                }
                else
                {
                    return null;
                }

                return response;
            }
        }

        /// <summary>
        /// Submits an information request through service 0525. Every identity field of the
        /// caller's object is overwritten from the current user, so the caller needs to set only
        /// the remaining fields, such as the note or subject.
        /// </summary>
        public async Task<Web0525Response> requestInformation(RequestJson0525 requestJSONInfo)
        {
        
            List<Doc0525> docs = new List<Doc0525>();

            requestJSONInfo.accountId = SavedEntityInstance.Fenrelio_AccountId;
            requestJSONInfo.company = "FENRELIO";
            requestJSONInfo.email = SavedEntityInstance.CurrentUserStatic.Email;
            requestJSONInfo.phoneNumber = SavedEntityInstance.CurrentUserStatic.Telephone;
            requestJSONInfo.customerCode = SavedEntityInstance.CurrentUserStatic.ClientCode;
            requestJSONInfo.area = "PRIVATE";
            requestJSONInfo.fiscalCode = SavedEntityInstance.CurrentUserStatic.FiscalCode;
            requestJSONInfo.lastName = SavedEntityInstance.CurrentUserStatic.Surname;
            requestJSONInfo.name = SavedEntityInstance.CurrentUserStatic.Name;
            requestJSONInfo.channel = "WEB";
            // The local date is formatted as yyyy-MM-dd, e.g. 2 March 2024 becomes "2024-03-02".
            // The same format is used for every date field in the requests below.
            requestJSONInfo.acquisitionDate = DateTime.Now.ToString("yyyy-MM-dd");
            requestJSONInfo.category = "Information Request";
            requestJSONInfo.direction = "In";
            // The information request carries an empty document list. sendComplaint differs by
            // attaching exactly one document.
            requestJSONInfo.docs = docs;

            var json0525 = new List<RequestJson0525>
            {
                requestJSONInfo
            };
            var request = new ServiceRequest_0525();
            // A fresh GUID per call gives each submission its own transaction id, so retrying the
            // method sends a new transaction rather than repeating the old one.
            request.transactionId = Guid.NewGuid().ToString();
            request.flowCode = "WEB";
            request.serviceCode = "0525";
            request.requestJson = json0525;

            var response = new Web0525Response();

            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                var mainResponse = await service.requestInformation(request);
                if (mainResponse.DataObject != null)
                {
                    response = mainResponse.DataObject;
                }
                else
                {
                    return null;
                }
            }
            return response;
        }


        /// <summary>
        /// Builds the same 0525 payload as requestInformation, but with category "Complaint" and a
        /// single document entry whose id is the passed docIDUploadDocument.
        /// </summary>
        public async Task<Web0525Response> sendComplaint(RequestJson0525 requestJSONSendCompliant, string docIDUploadDocument)
        {
            Doc0525 doc = new Doc0525();
            doc.docId = docIDUploadDocument;
            doc.docType = "Modulo Reclamo";
            doc.docTitle = "Modulo Reclamo";

            List<Doc0525> docs = new List<Doc0525>();
            docs.Add(doc);

            requestJSONSendCompliant.accountId = SavedEntityInstance.Fenrelio_AccountId;
            requestJSONSendCompliant.company = "FENRELIO";
            requestJSONSendCompliant.email = SavedEntityInstance.CurrentUserStatic.Email;
            requestJSONSendCompliant.phoneNumber = SavedEntityInstance.CurrentUserStatic.Telephone;
            requestJSONSendCompliant.customerCode = SavedEntityInstance.CurrentUserStatic.ClientCode;
            requestJSONSendCompliant.area = "PRIVATE";
            requestJSONSendCompliant.fiscalCode = SavedEntityInstance.CurrentUserStatic.FiscalCode;
            requestJSONSendCompliant.lastName = SavedEntityInstance.CurrentUserStatic.Surname;
            requestJSONSendCompliant.name = SavedEntityInstance.CurrentUserStatic.Name;
            requestJSONSendCompliant.channel = "WEB";
            requestJSONSendCompliant.acquisitionDate = DateTime.Now.ToString("yyyy-MM-dd");
            requestJSONSendCompliant.category = "Complaint";
            requestJSONSendCompliant.direction = "In";
            requestJSONSendCompliant.docs = docs;
            // A null or empty note is replaced by a fixed placeholder text, so the complaint is
            // never sent without a note.
            if (requestJSONSendCompliant.note == null || requestJSONSendCompliant.note == "")
            {
                requestJSONSendCompliant.note = "Non disponibile";
            }
            var json0525 = new List<RequestJson0525>
            {
                requestJSONSendCompliant
            };
            var request = new ServiceRequest_0525();
            request.transactionId = Guid.NewGuid().ToString();
            request.flowCode = "WEB";
            request.serviceCode = "0525";
            request.requestJson = json0525;

            var response = new Web0525Response();

            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                var mainResponse = await service.SendComplaint(request);
                if (mainResponse.DataObject != null)
                {
                    response = mainResponse.DataObject;
                }
                else
                {
                    return null;
                }
            }
            return response;
        }

        

        /// <summary>
        /// Sends a payment proof through service 0520 with one attached document. It sets fewer
        /// identity fields than the 0525 requests: only the email comes from the current user, and
        /// phone, names and fiscal code are not filled in.
        /// </summary>
        public async Task<ProofPaymentResponse> sendProofPayment(RequestJson0520 requestJSONProofPayment, string docIDUploadDocument)
        {
            Doc0520 doc = new Doc0520();
            doc.docId = docIDUploadDocument;
            doc.docType = "Contratto";
            doc.docTitle = "Attestazione Pagamento";

            List<Doc0520> docs = new List<Doc0520>();
            docs.Add(doc);

            requestJSONProofPayment.accountId = SavedEntityInstance.Fenrelio_AccountId;
            requestJSONProofPayment.company = "FENRELIO";
            requestJSONProofPayment.email = SavedEntityInstance.CurrentUserStatic.Email;
            requestJSONProofPayment.area = "PRIVATE";
            requestJSONProofPayment.channel = "WEB";
            requestJSONProofPayment.acquisitionDate = DateTime.Now.ToString("yyyy-MM-dd");
            requestJSONProofPayment.category = "Attestazione Pagamento";
            requestJSONProofPayment.direction = "In";
            requestJSONProofPayment.docs = docs;
            // Fixed priority code sent with every payment proof. Callers cannot override it,
            // because it is assigned after their object arrives.
            requestJSONProofPayment.priority = "01";

            var json0520 = new List<RequestJson0520>
            {
                requestJSONProofPayment
            };
            var request = new ServiceRequest_ProofPayment();
            request.transactionId = Guid.NewGuid().ToString();
            request.flowCode = "WEB";
            request.serviceCode = "0520";
            request.requestJson = json0520;

            var response = new ProofPaymentResponse();

            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                var mainResponse = await service.sendProofPayment(request);
                if (mainResponse.DataObject != null)
                {
                    response = mainResponse.DataObject;
                }
                else
                {
                    return null;
                }
            }
            return response;
        }

        /// <summary>
        /// Changes how bills are sent, through service 0430. The account id, company, customer
        /// code, action and path are forced here, while the new sending mode itself comes from the
        /// caller's object.
        /// </summary>
        public async Task<Web0430Response> changeBillSendingMode(ServiceRequest_ChangeSendingMode.RequestJsonChangeSendingMode requestJSONChangeSendingMode)
        {
            requestJSONChangeSendingMode.accountId = SavedEntityInstance.Fenrelio_AccountId;
            requestJSONChangeSendingMode.company = "FENRELIO";
            requestJSONChangeSendingMode.customerCode = SavedEntityInstance.CurrentUserStatic.ClientCode;
            requestJSONChangeSendingMode.action = "EDITA";
            requestJSONChangeSendingMode.selectedPath = "ModifyCustomerData";


            var json0430 = new List<ServiceRequest_ChangeSendingMode.RequestJsonChangeSendingMode>
            {
                requestJSONChangeSendingMode
            };
            var request = new ServiceRequest_ChangeSendingMode();
            request.transactionId = Guid.NewGuid().ToString();
            request.flowCode = "WEB";
            request.serviceCode = "0430";
            request.requestJson = json0430;

            var response = new Web0430Response();

            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                var mainResponse = await service.changeBillSendingMode(request);
                if (mainResponse.DataObject != null)
                {
                    response = mainResponse.DataObject;
                }
                else
                {
                    return null;
                }
            }
            return response;
        }

        /// <summary>
        /// Both the old and the new password pass through GetMd5.CreateMD5 before sending, so the
        /// caller must supply them in plain text. The username sent is the current user's email.
        /// </summary>
        public async Task<bool> changePassword(string oldPassword, string newPassword)
        {
            var requestJsonBody = new RequestJsonChangePassword();
            requestJsonBody.accountId = SavedEntityInstance.Fenrelio_AccountId;
            requestJsonBody.username = SavedEntityInstance.CurrentUserStatic.Email;
            requestJsonBody.password = GetMd5.CreateMD5(newPassword);
            requestJsonBody.oldPassword = GetMd5.CreateMD5(oldPassword);

            var requestJson = new List<RequestJsonChangePassword>();
            requestJson.Add(requestJsonBody);

            var requestBody = new ServiceRequest_ChangePassword();
            requestBody.requestJson = requestJson;

            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                // Success means only that a data object came back. Unlike sendInfoPrivacyFlag, the
                // method does not inspect any result code inside it.
                var mainResponse = await service.ChangePassword(requestBody);                
                if (mainResponse.DataObject != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }               
            }
        }

        /// <summary>
        /// Asks the service to change the account's username. It returns true whenever a data
        /// object comes back, and the locally stored user is not updated.
        /// </summary>
        public async Task<bool> changeUsername(string newUsername)
        {
            var requestJsonBody = new RequestJsonChangeUsername();
            requestJsonBody.accountId = SavedEntityInstance.Fenrelio_AccountId;
            requestJsonBody.username = newUsername;

            var requestJson = new List<RequestJsonChangeUsername>();
            requestJson.Add(requestJsonBody);

            var requestBody = new ServiceRequest_ChangeUsername();
            requestBody.requestJson = requestJson;

            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                var mainResponse = await service.ChangeUsername(requestBody);
                if (mainResponse.DataObject != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Uses service code 0450, like SendRequest450, but goes through the service's
        /// activeDeactiveOffer call. It fills only the account id and company into the caller's
        /// object.
        /// </summary>
        public async Task<ActiveDeactiveOfferResponse> activeDeactiveOffer(RequestJsonActiveDeactiveOffer jsonRequest)
        {
            var requestBody = new ServiceRequest_ActiveDeactiveOfferRequest();
            jsonRequest.accountId = SavedEntityInstance.Fenrelio_AccountId;
            jsonRequest.company = "FENRELIO";
            var requestJson = new List<RequestJsonActiveDeactiveOffer>();
            requestJson.Add(jsonRequest);

            requestBody.transactionId = Guid.NewGuid().ToString();
            requestBody.flowCode = "WEB";
            requestBody.serviceCode = "0450";
            requestBody.requestJson = requestJson;

            var response = new ActiveDeactiveOfferResponse();

            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                var mainResponse = await service.activeDeactiveOffer(requestBody);
                if (mainResponse.DataObject != null)
                {
                    response = mainResponse.DataObject;
                }
                else
                {
                    return null;
                }
                return response;
            }
        }
       
        /// <summary>
        /// Sends the caller's 0450 payload unchanged and passes the stored account id separately as
        /// a second argument, instead of writing it into the payload.
        /// </summary>
        public async Task<Web0450Response> SendRequest450(RequestJson0450 requestJson)
        {
            var requestBody = new List<RequestJson0450> { requestJson };
            var request = new ServiceRequest_Web0450Request();
            request.transactionId = Guid.NewGuid().ToString();
            request.flowCode = "WEB";
            request.serviceCode = "0450";
            request.requestJson = requestBody;
            var accountID = new ServiceRequest_AccountId();
            accountID.accountId = SavedEntityInstance.Fenrelio_AccountId;

            var response = new Web0450Response();

            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                var mainResponse = await service.GetWebData0450(request, accountID);
                if (mainResponse.DataObject != null)
                {
                    response = mainResponse.DataObject;
                }
                else
                {
                    return null;
                }
            }
            return response;
        }

        /// <summary>
        /// Builds a 0451 request from the caller's payload, passes the stored account id as a
        /// separate argument, and returns the 0451 response or null.
        /// </summary>
        public async Task<Web0451Response> GetWeb0461Data(RequestJson0451 requestJson)
        {
            var requestBody = new List<RequestJson0451> { requestJson };
            var request = new ServiceRequest_Web0451Request();
            request.transactionId = Guid.NewGuid().ToString();
            request.flowCode = "WEB";
            request.serviceCode = "0451";
            request.requestJson = requestBody;
            var accountID = new ServiceRequest_AccountId();
            accountID.accountId = SavedEntityInstance.Fenrelio_AccountId;

            var response = new Web0451Response();

            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                var mainResponse = await service.GetWebData0451(request, accountID);
                if (mainResponse.DataObject != null)
                {
                    response = mainResponse.DataObject;
                }
                else
                {
                    return null;
                }
            }
            return response;
        }

      
        /// <summary>
        /// Forwards the caller's request to the service as it is and returns its data object, or
        /// null when there is none.
        /// </summary>
        public async Task<CheckPromoCodeResponse> CheckPromoCode(CheckPromoCodeRequest requestJson)
        {
            var request = new ServiceRequest_AccountId();
            request.accountId = SavedEntityInstance.Fenrelio_AccountId;

            var response = new CheckPromoCodeResponse();

            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                var mainResponse = await service.CheckPromoCode(requestJson);
                if (mainResponse.DataObject != null)
                {
                    response = mainResponse.DataObject;
                }
                else
                {
                    return null;
                }
            }
            return response;
        }

        
        /// <summary>
        /// Records the marketing, third-party and profiling consents, stamping each with today's
        /// date. Success requires the first response item's result to equal "OK". A data object
        /// with an empty responseJson list throws instead of returning false.
        /// </summary>
        public async Task<bool> sendInfoPrivacyFlag(bool marketingFlag, bool thirdPartFlag, bool profilingFlag, bool consumptionMonitoringFlag,  bool fromMidori = false)
        {
            var requestJSONInfoPrivacyFlag = new List<RequestJsonInfoPrivacy>();

            var requestJSONInfoPrivacy = new RequestJsonInfoPrivacy();

            requestJSONInfoPrivacy.action = "ANAGRAFICA";
            requestJSONInfoPrivacy.accountId = SavedEntityInstance.Fenrelio_AccountId;
            requestJSONInfoPrivacy.marketingDate = DateTime.Now.ToString("yyyy-MM-dd");
            requestJSONInfoPrivacy.marketingFlag = marketingFlag;
            requestJSONInfoPrivacy.thirdPartDate = DateTime.Now.ToString("yyyy-MM-dd");
            requestJSONInfoPrivacy.thirdPartFlag = thirdPartFlag;
            requestJSONInfoPrivacy.profilingDate = DateTime.Now.ToString("yyyy-MM-dd");
            requestJSONInfoPrivacy.profilingFlag = profilingFlag;
            // Only when fromMidori is true are the consumption-monitoring date and flag filled in.
            // Otherwise the consumptionMonitoringFlag argument is ignored and those fields keep
            // their defaults.
            if(fromMidori)
            {
                requestJSONInfoPrivacy.consumptionMonitoringDate = DateTime.Now.ToString("yyyy-MM-dd");
                requestJSONInfoPrivacy.consumptionMonitoringFlag = consumptionMonitoringFlag;
            }


            requestJSONInfoPrivacy.changedObject = "Account";
            requestJSONInfoPrivacy.changedDataType = "consents";

            requestJSONInfoPrivacyFlag.Add(requestJSONInfoPrivacy);

            var infoPrivacyFlag = new ServiceRequest_InfoPrivacyFlag();
            infoPrivacyFlag.transactionId = Guid.NewGuid().ToString();
            infoPrivacyFlag.flowCode = "WEB";
            infoPrivacyFlag.serviceCode = "0201";
            infoPrivacyFlag.requestJson = requestJSONInfoPrivacyFlag;

            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                var mainResponse = await service.sendInfoPrivacyFlag(infoPrivacyFlag);
                if (mainResponse.DataObject != null)
                {
                    if (mainResponse.DataObject.data.responseJson[0]?.result == "OK")
                        return true;
                    else
                        return false;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Updates only the consumption-monitoring consent. It sets IsBusy to true but never resets
        /// it, so clearing the flag, for example through removeLoader, is up to the caller.
        /// </summary>
        public async Task<bool> sendInfoPrivacyFlagMidori(bool consumptionMonitoringFlag)
        {
            IsBusy = true;
            var requestJSONInfoPrivacyFlagMidori = new List<RequestJsonInfoPrivacyMidori>();

            // Requires a cached 0060 response with at least one responseJson item and a profile. A
            // missing link in that chain throws before any request is sent.
            var infoPrivacy = Helpers.SavedEntityInstance.FenrelioAPIResponse.Web0060_Response.data.responseJson[0].infoType.profile.infoPrivacy;

            var requestJSONInfoPrivacyMidori = new RequestJsonInfoPrivacyMidori();

            requestJSONInfoPrivacyMidori.action = "ANAGRAFICA";
            requestJSONInfoPrivacyMidori.accountId = SavedEntityInstance.Fenrelio_AccountId;
            // Keeps the consent date already stored in the profile when there is one, and falls
            // back to today's date only when the stored date or the whole infoPrivacy block is
            // null.
            requestJSONInfoPrivacyMidori.consumptionMonitoringDate = infoPrivacy?.consumptionMonitoringDate ?? DateTime.Now.ToString("yyyy-MM-dd");
            requestJSONInfoPrivacyMidori.consumptionMonitoringFlag = consumptionMonitoringFlag;
            requestJSONInfoPrivacyMidori.changedObject = "Account";
            requestJSONInfoPrivacyMidori.changedDataType = "consents";

            requestJSONInfoPrivacyFlagMidori.Add(requestJSONInfoPrivacyMidori);

            var infoPrivacyFlag = new ServiceRequest_InfoPrivacyFlagMidori();
            infoPrivacyFlag.transactionId = Guid.NewGuid().ToString();
            infoPrivacyFlag.flowCode = "WEB";
            infoPrivacyFlag.serviceCode = "0201";
            infoPrivacyFlag.requestJson = requestJSONInfoPrivacyFlagMidori;

            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                var mainResponse = await service.sendInfoPrivacyFlagMidori(infoPrivacyFlag);
                if (mainResponse.DataObject != null)
                {
                    if (mainResponse.DataObject.data.responseJson[0]?.result == "OK")
                        return true;
                    else
                        return false;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Recovers a username from the email, fiscal code and mobile phone given. It sends no
        /// account id and reads none from stored state.
        /// </summary>
        public async Task<RecoveryUsernameResponse> sendEmailRecoveryUsername(string email, string fiscalCode, string numberPhone)
        {
            var recoveryUsernameJson = new RequestJsonRecoveryUsername();
            recoveryUsernameJson.company = "FENRELIO";
            recoveryUsernameJson.email = email;
            recoveryUsernameJson.fiscalCode = fiscalCode;
            recoveryUsernameJson.mobilePhone = numberPhone;

            var requestJsonRecoveryUsernameList = new List<RequestJsonRecoveryUsername>();
            requestJsonRecoveryUsernameList.Add(recoveryUsernameJson);

            var recoveryValidateBody = new ServiceRequest_RecoveryUsername();
            recoveryValidateBody.transactionId = Guid.NewGuid().ToString();
            recoveryValidateBody.flowCode = "WEB";
            recoveryValidateBody.serviceCode = "0595";
            recoveryValidateBody.requestJson = requestJsonRecoveryUsernameList;

            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                var mainResponse = await service.sendEmailRecoveryUsername(recoveryValidateBody);
                if (mainResponse.DataObject != null)
                {
                    // Null is returned both when the call produces no data object and when the
                    // first result is not "OK", so callers cannot tell a rejection from a failed
                    // call.
                    if (mainResponse.DataObject.data.responseJson[0]?.result == "OK")
                    { 
                        return mainResponse.DataObject;
                    }
                    else
                        return null;
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Starts a password-reset check for an email. The request carries only that email, with no
        /// account id, flow code or service code.
        /// </summary>
        public async Task<CheckResetPasswordResponse> sendCheckResetPassword(string email)
        {
            var checkResetPwdJson = new ServiceRequest_CheckResetPassword.RequestJsonCheckResetPWD();
            checkResetPwdJson.email = email;

            var checkResetPasswordJson = new List<ServiceRequest_CheckResetPassword.RequestJsonCheckResetPWD>();
            checkResetPasswordJson.Add(checkResetPwdJson);

            var request = new ServiceRequest_CheckResetPassword();
            request.requestJson = checkResetPasswordJson;

            var response = new CheckResetPasswordResponse();
            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                var mainResponse = await service.sendCheckResetPassword(request);
                if (mainResponse.DataObject != null)
                {
                    response = mainResponse.DataObject;
                }
                else
                {
                    return null;
                }
            }
            return response;
        }
      
        /// <summary>
        /// Wraps the caller's reset request in the data member of a UserResetPasswordData envelope
        /// and returns the service's data object or null.
        /// </summary>
        public async Task<ResetPasswordResponse> resetPassword(ServiceRequest_ResetPassword user)
        {
            UserResetPasswordData userResetPasswordData = new UserResetPasswordData();
            userResetPasswordData.data = user;           

            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                var mainResponse = await service.resetPassword(userResetPasswordData);
                if (mainResponse.DataObject != null)
                {
                    return mainResponse.DataObject;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Loads every self-reading page for a pod into SavedEntityInstance.AllSelfReading and
        /// reports success as a bool. The readings themselves are only available through the shared
        /// state.
        /// </summary>
        public async Task<bool> getAllSelfReading(string pod, string numberPage)
        {
            var requestJsonAllSelfReading = new RequestJsonAllSelfReading();
            requestJsonAllSelfReading.accountId = SavedEntityInstance.Fenrelio_AccountId;
            requestJsonAllSelfReading.podPdr = pod;
            requestJsonAllSelfReading.filterType = "all";

            var requestJSON = new List<RequestJsonAllSelfReading>();
            requestJSON.Add(requestJsonAllSelfReading);

            var requestAllSelfReading = new ServiceRequest_GetAllSelfReading();
            requestAllSelfReading.requestJson = requestJSON;

            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                var mainResponse = await service.getAllSelfReading(requestAllSelfReading, numberPage);

                if (mainResponse.DataObject != null)
                {

                    try
                    {
                        // Replaces the stored list with the first page, and later pages are
                        // appended to it. With last_page 3 the service is called with numberPage,
                        // then "2", then "3". If numberPage is not "1", pages from 2 on are still
                        // appended after it.
                        SavedEntityInstance.AllSelfReading = mainResponse.DataObject.data;
                        var numberPages = mainResponse.DataObject.last_page;
                        // A last_page of 1 or less skips the loop. A later page that comes back
                        // without a data object throws inside the try, which returns false but
                        // leaves the pages already appended in the shared list.
                        for (int i = 2; i <= numberPages; i++)
                        {
                            var UpdatedresponseAllSelfReading = await service.getAllSelfReading(requestAllSelfReading, i.ToString());
                            SavedEntityInstance.AllSelfReading.AddRange(UpdatedresponseAllSelfReading.DataObject.data);
                        }
                    }
                    catch (Exception e)
                    {
                        return false;
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Requests the profile, supply and loyalty blocks in one call, listed in a single
        /// semicolon-separated infoType string. The result is returned and also cached in _web0060,
        /// but it is not written into SavedEntityInstance.
        /// </summary>
        public async Task<Web0060Response> GetWeb0060Data()
        {
            List<RequestJson0060> json0060 = new List<RequestJson0060>
            {
                new RequestJson0060()
                {
                    accountId = SavedEntityInstance.Fenrelio_AccountId,
                    company = SavedEntityInstance.Fenrelio_APICompany,
                    infoType = "profile;supply;loyalty"
                }
            };

            var request = new ServiceRequest_Web0060Request()
            {
                transactionId = Guid.NewGuid().ToString(),
                flowCode = "WEB",
                serviceCode = "0060",
                requestJson = json0060
            };
            var response = new Web0060Response();
            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                var mainResponse = await service.GetWebData0060(request);
                if (mainResponse.DataObject != null)
                {
                    response = mainResponse.DataObject;
                    // Assigned to the backing field, not the property, so bindings to web0060 are
                    // not notified of the refresh.
                    _web0060 = response;
                }
                else
                {
                    return null;
                }

                return response;
            }
        }

        /// <summary>
        /// Requests 0061 data with the stored account id and company in the payload, plus the first
        /// login response's account id as a separate argument.
        /// </summary>
        public async Task<Web0061Response> GetWeb0061Data()
        {
            List<RequestJson0061> json0060 = new List<RequestJson0061>
            {
                new RequestJson0061
                {
                    accountId = SavedEntityInstance.Fenrelio_AccountId,
                    company = SavedEntityInstance.Fenrelio_APICompany
                }
            };

            var request = new ServiceRequest_Web0061Request()
            {
                transactionId = Guid.NewGuid().ToString(),
                flowCode = "WEB",
                serviceCode = "0061",
                requestJson = json0060
            };
            var response = new Web0061Response();
            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                ServiceRequest_AccountId serviceRequest_AccountId = new ServiceRequest_AccountId
                {
                    accountId = SavedEntityInstance.FenrelioAPIResponse.loginResponse.data.responseJson[0]?.accountId
                };

                var mainResponse = await service.GetWebData0061(request, serviceRequest_AccountId);
                if (mainResponse.DataObject != null)
                {
                    response = mainResponse.DataObject;
                }
                else
                {
                    return null;
                }

                return response;
            }
        }

        /// <summary>
        /// Sends a fixed username-recovery subject, with company and division in lowercase, unlike
        /// the uppercase company strings the other requests send.
        /// </summary>
        public async Task<Web0575Response> GetWeb0575Data()
        {
            List<RequestJson0575> json0575 = new List<RequestJson0575>
            {
                new RequestJson0575
                {
                    accountId = SavedEntityInstance.Fenrelio_AccountId,
                    requestSubject = "Recupera username",
                    company = "fenrelio",
                    division = "fenrelio"
                }
            };

            var request = new ServiceRequest_Web0575Request()
            {
                transactionId = Guid.NewGuid().ToString(),
                flowCode = "WEB",
                serviceCode = "0575",
                requestJson = json0575
            };

            var response = new Web0575Response();

            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                var mainResponse = await service.GetWebData0575(request);
                if (mainResponse.DataObject != null)
                {
                    response = mainResponse.DataObject;
                }
                else
                {
                    return null;
                }

                return response;
            }
        }
        /// <summary>
        /// Submits a meter self-reading through service 0410. The account, channel, company and
        /// reading date are forced, with the date set to today and no time part. The reading values
        /// come from the caller's object.
        /// </summary>
        public async Task<Web0410Response> send410Request(RequestJson410 requestJson)
        {
            requestJson.accountId = SavedEntityInstance.Fenrelio_AccountId;
            requestJson.channel = "WEB00";
            requestJson.company = "FENRELIO";
            requestJson.readingDate = DateTime.Today.ToString("yyyy-MM-dd");

            var _requestJsonList = new List<RequestJson410>();
            _requestJsonList.Add(requestJson);

            var _request = new ServiceRequest_410_selfReading();
            _request.requestJson = _requestJsonList;
            _request.serviceCode = "0410";
            _request.flowCode = "WEB";
            _request.transactionId = Guid.NewGuid().ToString();

            var response = new Web0410Response();

            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                var mainResponse = await service.Send410Request(_request);
                if (mainResponse.DataObject != null)
                {
                    response = mainResponse.DataObject;
                }
                else
                {
                    return null;
                }

                return response;
            }
        }

        /// <summary>
        /// A type of 1 sends the pod and today's date without a reading value, so value is ignored.
        /// Any other type also sends value as the reading. The flow code and SAP function module
        /// are fixed for this service.
        /// </summary>
        public async Task<Web0050Response> SetGetSelfReading(string pod, int type, string value)
        {
            var request = new List<Requestjson0050>();
            var requestJson = new Requestjson0050();

            if (type == 1)
            {
                requestJson = new Requestjson0050
                {
                    X_TIPO_SERVIZIO = type,
                    X_ID_FLUSSO = "4dJxaao8KDiVPPx",
                    X_POD = pod,
                    X_DATA_MIS = DateTime.Now.ToString("yyyy-MM-dd"),
                };
            }
            else
            {
                requestJson = new Requestjson0050
                {
                    X_TIPO_SERVIZIO = type,
                    X_ID_FLUSSO = "4dJxaao8KDiVPPx",
                    X_POD = pod,
                    X_DATA_MIS = DateTime.Now.ToString("yyyy-MM-dd"),
                    X_LET_MIS = value
                };
            }

            request.Add(requestJson);

            var web0050Response = new Web0050Response();
            var serviceRequest = new ServiceRequest_invoicesRequest0050()
            {
                transactionId = Guid.NewGuid().ToString(),
                flowCode = "MTRD",
                serviceCode = "0050",
                SAP_FUNCTION_MODULE = "ZMET_AUT_SERVICES",
                requestJson = request
            };

            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                // The 0050 call is authorised with the first login response's account id, so a
                // login response must already be cached.
                ServiceRequest_AccountId serviceRequest_AccountId = new ServiceRequest_AccountId
                {
                    accountId = SavedEntityInstance.FenrelioAPIResponse.loginResponse.data.responseJson[0]?.accountId
                };
                var mainResponse = await service.GetWebData0050(serviceRequest, serviceRequest_AccountId);
                if (mainResponse.DataObject != null)
                {
                    web0050Response = mainResponse.DataObject;
                }
                else
                {
                    return null;
                }

                return web0050Response;
            }
        }


        /// <summary>
        /// Fetches the invoice headers for the current user through service 0055. It works even
        /// when no user is loaded, because the partner key and customer code then fall back to "".
        /// </summary>
        public async Task<Web0055Response> GetWeb0055Data()
        {
            var request = new List<RequestJson0055>();
            var requestJson = new RequestJson0055();
            // A loaded user whose BusinessPartnerKey is null also yields "". The request therefore
            // never carries a null partner key.
            if (SavedEntityInstance.CurrentUserStatic != null)
                requestJson.X_GPART = SavedEntityInstance.CurrentUserStatic.BusinessPartnerKey ?? "";
            else
                requestJson.X_GPART = "";
            request.Add(requestJson);
            var serviceRequest = new ServiceRequest_Web0055Request()
            {
                transactionId = Guid.NewGuid().ToString(),
                flowCode = "LDGR",
                serviceCode = "0055",
                SAP_FUNCTION_MODULE = "ZFI_CRM_FAT_H",
                CUSTOMER_CODE = SavedEntityInstance.CurrentUserStatic?.ClientCode ?? "",
                requestJson = request
            };
            var Web0055Response = new Web0055Response();

            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                ServiceRequest_AccountId serviceRequest_AccountId = new ServiceRequest_AccountId
                {
                    accountId = SavedEntityInstance.Fenrelio_AccountId
                };
                var mainResponse = await service.GetWebData0055(serviceRequest, serviceRequest_AccountId);
                if (mainResponse.DataObject != null)
                {
                    Web0055Response = mainResponse.DataObject;
                }
                else
                {
                    return null;
                }

                return Web0055Response; 
            }
        }

        /// <summary>
        /// The phone is picked in rising precedence: the user's telephone, then numberPhone when
        /// not equal to "", then the "otp-number" parameter when not equal to "". A configured
        /// otp-number therefore overrides both. A null numberPhone is not equal to "", so it
        /// replaces the user's telephone with null.
        /// </summary>
        public async Task<SendOTPResponse> GetSendOTPResponse(string numberPhone)
        {
            var requestJson = new ServiceRequest_SendOTP();
            requestJson.accountId = SavedEntityInstance.Fenrelio_AccountId;
            requestJson.prefix = ParameterHelper.GetParameteryKey("otp-fix-prefix");
            requestJson.company = "FENRELIO";
            if(SavedEntityInstance.CurrentUserStatic != null)
                requestJson.phone = SavedEntityInstance.CurrentUserStatic.Telephone ?? "";
            var otpNumber = ParameterHelper.GetParameteryKey("otp-number");
            if(numberPhone != "")
                requestJson.phone = numberPhone;
            if (otpNumber != "")
            {
                requestJson.phone = otpNumber;
            }
            var sendOTPResponse = new SendOTPResponse();
            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                // Null is returned when no data object comes back. The PUBLIC variant below
                // returns an empty response instead.
                var mainResponse = await service.GetSendOTPResponse(requestJson);
                if (mainResponse.DataObject != null)
                {
                    sendOTPResponse = mainResponse.DataObject;
                }
                else
                {
                    return null;
                }

                return sendOTPResponse;
            }
        }

        /// <summary>
        /// Checks the code for an earlier OTP operation. The payload carries the stored account id,
        /// and the first login response's account id goes as a separate argument.
        /// </summary>
        public async Task<VerifyOTPResponse> GetVerifyOTPResponse(string code, string operationID)
        {
            var requestJson = new ServiceRequest_VerifyOTP();
            requestJson.accountId = SavedEntityInstance.Fenrelio_AccountId;
            requestJson.operationId = operationID;
            requestJson.code = code;

            var verifyOTPResponse = new VerifyOTPResponse();

            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                ServiceRequest_AccountId serviceRequest_AccountId = new ServiceRequest_AccountId
                {
                    accountId = SavedEntityInstance.FenrelioAPIResponse.loginResponse.data.responseJson[0]?.accountId
                };
                var mainResponse = await service.GetVerifyOTPResponse(requestJson, serviceRequest_AccountId);
                if (mainResponse.DataObject != null)
                {
                    verifyOTPResponse = mainResponse.DataObject;
                }
                else
                {
                    return null;
                }

                return verifyOTPResponse;
            }
        }
        /// <summary>
        /// Picks the phone with the same precedence as GetSendOTPResponse, but calls the PUBLIC
        /// endpoint and never returns null. Without a data object it returns an empty
        /// SendOTPResponse.
        /// </summary>
        public async Task<SendOTPResponse> GetSendOTP_PUBLIC_Response(string numberPhone)
        {
            var requestJson = new ServiceRequest_SendOTP();
            requestJson.accountId = SavedEntityInstance.Fenrelio_AccountId;
            requestJson.prefix = ParameterHelper.GetParameteryKey("otp-fix-prefix");
            requestJson.company = "FENRELIO";
            if (SavedEntityInstance.CurrentUserStatic != null)
                requestJson.phone = SavedEntityInstance.CurrentUserStatic.Telephone ?? "";
            var otpNumber = ParameterHelper.GetParameteryKey("otp-number");
            if (numberPhone != "")
                requestJson.phone = numberPhone;
            if (otpNumber != "")
            {
                requestJson.phone = otpNumber;
            }
            var sendOTPResponse = new SendOTPResponse();
            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                var mainResponse = await service.GetSendOTP_PUBLIC_Response(requestJson);
                if (mainResponse.DataObject != null)
                {
                    sendOTPResponse = mainResponse.DataObject;
                }
                return sendOTPResponse;
            }
        }

        /// <summary>
        /// Returns the service's data object directly, which may be null. Both the payload and the
        /// separate argument use Fenrelio_AccountId, and isLogin is forwarded unchanged.
        /// </summary>
        public async Task<VerifyOTPResponse> GetVerifyOTP_PUBLIC_Response(string code, string operationID, bool isLogin = false)
        {
            var requestJson = new ServiceRequest_VerifyOTP();
            requestJson.accountId = SavedEntityInstance.Fenrelio_AccountId;
            requestJson.operationId = operationID;
            requestJson.code = code;
            requestJson.isLogin = isLogin;

            var verifyOTPResponse = new VerifyOTPResponse();

            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                ServiceRequest_AccountId serviceRequest_AccountId = new ServiceRequest_AccountId
                {
                    accountId = SavedEntityInstance.Fenrelio_AccountId
                };

                var mainResponse = await service.GetVerifyOTP_PUBLIC_Response(requestJson, serviceRequest_AccountId);
                return mainResponse.DataObject;
            }
        }

        /// <summary>
        /// Returns the download token string, or null when no data object comes back. The initial
        /// "" is always replaced or bypassed, so it is never returned.
        /// </summary>
        public async Task<string> getTokenForDownloadDocument(string idDocument)
        {
            var res = "";
            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                var mainResponse = await service.getTokenForDownloadDocument(idDocument);
                if (mainResponse.DataObject != null)
                {
                    res = mainResponse.DataObject.token;
                }
                else
                {
                    return null;
                }

                return res;
            }
        }

        /// <summary>
        /// Returns the service's whole response wrapper without checking its data object, leaving
        /// that check to the caller.
        /// </summary>
        public async Task<FenrelioApiBaseResponse<GetTokenForDownloadDocumentResponse>> getTokenForDownloadDocumentV2(string idDocument)
        {
            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                var mainResponse = await service.getTokenForDownloadDocumentV2(idDocument);
                return mainResponse;
            }
        }

        /// <summary>
        /// Synchronous, and it uses a separate RestService rather than FenrelioApiRestService. The
        /// result is returned as an untyped object that callers must cast.
        /// </summary>
        public object GetAxpolabels()
        {
            using (RestService service = new RestService())
            {
                var response = service.GetJsonZenvotecData();
                return response;
            }
        }

        /// <summary>
        /// Synchronous call through RestService that returns the support sections as the service
        /// provides them.
        /// </summary>
        public SupportRequestSectionResponse getSupportSections()
        {
            using (RestService service = new RestService())
            {
                var response = service.getSupportSections();
                return response;
            }
        }

        /// <summary>
        /// Builds a User from the first responseJson item. Null data or an empty list yields a
        /// blank User, not null. The item's infoAccount, infoAddress.residence and supply must be
        /// non-null, or building the user throws.
        /// </summary>
        public User GetCurrentUser(FenrelioApiResponses.Web0060Response response)
        {
            if (response.data != null)
            {
                if (response.data.responseJson.Count != 0)
                {
                    var json = response.data?.responseJson[0];
                    var infoAccount = json.infoType.profile.infoAccount;
                    var infoAddress = json.infoType.profile.infoAddress;
                    var infoPrivacy = json.infoType.profile.infoPrivacy;
                    var siteAddresses = infoAddress.residence;
                    var supplies = json.infoType.supply;
                    User user =  new User
                    {
                        Name = infoAccount.name,
                        Surname = infoAccount.lastName,
                        Email = infoAccount.email,
                        FiscalCode = infoAccount.fiscalCode,
                        Telephone = infoAccount.mobilePhone,
                        ClientCode = infoAccount.customerCode,
                        BusinessPartnerKey = infoAccount.businessPartnerKey,
                        Company = infoAccount.company,
                        ClientType = infoAccount.clientType,
                        EmailNewsLetter = infoAccount.clientType,
                        NewsletterSubscription = infoAccount.newsletterSubscription,
                        NewsletterSubscriptionDate = infoAccount.newsletterSubscriptionDate,
                        MacroCanaleDomestici = infoAccount.macroCanaleDomestici,
                        Supplies = supplies,
                        GasInfoPunto = supplies.Where(x => x.infoPunto.commodityType == "GAS").ToList(),
                        LightInfoPunto = supplies.Where(x => x.infoPunto.commodityType == "ELE" || string.IsNullOrEmpty(x.infoPunto.commodityType)).ToList(),
                        InfoAddress = infoAddress,

                        privacy = infoPrivacy,
                        Addresses = new List<CalbeVio.Models.Address>()
                        {
                            new Address()
                            {
                                // The residence address gets a new GUID on every call, so two
                                // calls on the same response produce addresses with different IDs.
                                ID = Guid.NewGuid(),
                                Street = siteAddresses.address,
                                Number = siteAddresses.civic,
                                City = siteAddresses.city,
                                Province = siteAddresses.province,
                                ZipCode = siteAddresses.cap,
                                IsHomeAddress = true,
                                Toponimy = siteAddresses.toponymy,
                                Nation = siteAddresses.nation,
                                Staircase = siteAddresses.staircase,
                                Floor = siteAddresses.floor,
                                FlatNumber = siteAddresses.flatNumber
                            }
                        },
                    };
                    
                    // Gives each gas entry a fixed icon and title and fresh empty bill sets,
                    // discarding any bills already attached to it. The title matters later,
                    // because GetstatusSupply treats a supply with a null Title as NOTACTIVE.
                    foreach (var gasInfoPunto in user.GasInfoPunto)
                    {
                        gasInfoPunto.infoPunto.Icon = "Gas.svg";
                        gasInfoPunto.infoPunto.Title = "Gas";

                        gasInfoPunto.infoPunto.Bills = new HashSet<Data0055>();
                        gasInfoPunto.infoPunto.GasPartiallyPaidBill = new HashSet<Data0055>();
                        gasInfoPunto.infoPunto.GasExpiredBill = new HashSet<Data0055>();
                        gasInfoPunto.infoPunto.GasPaidBills = new HashSet<Data0055>();
                        gasInfoPunto.infoPunto.GasUnPaidBill = new HashSet<Data0055>();
                    }
                    // Same reset for light entries, including the ones whose commodity type was
                    // empty.
                    foreach (var lightInfoPunto in user.LightInfoPunto)
                    {
                        lightInfoPunto.infoPunto.Icon = "Luce.svg";
                        lightInfoPunto.infoPunto.Title = "Luce";

                        lightInfoPunto.infoPunto.Bills = new HashSet<Data0055>();
                        lightInfoPunto.infoPunto.LightPartiallyPaidBill = new HashSet<Data0055>();
                        lightInfoPunto.infoPunto.LightExpiredBill = new HashSet<Data0055>();
                        lightInfoPunto.infoPunto.LightPaidBills = new HashSet<Data0055>();
                        lightInfoPunto.infoPunto.LightUnPaidBill = new HashSet<Data0055>();
                    }
                    return user;
                }
                else
                {
                    return new User();
                }
            }
            else
            {
                return new User();
            }
        }

        /// <summary>
        /// Runs only when a current user is loaded. It replaces that user's Addresses and then
        /// enriches them in order. getProductName is async but contains no await, so it finishes
        /// before SetSuppliesExtensions starts. SetSuppliesExtensions must run before
        /// SetSuppliesRealStatus and SetBillOrder, which dereference the GasSupply and LightSupply
        /// it guarantees.
        /// </summary>
        public void UserInitialSetting()
        {
            if (SavedEntityInstance.CurrentUserStatic != null)
            {
                SavedEntityInstance.CurrentUserStatic.Addresses = SetUserAddresses();
                getProductName();
                SetSuppliesExtensions(SavedEntityInstance.CurrentUserStatic.Addresses);
                SetSuppliesRealStatus(SavedEntityInstance.CurrentUserStatic.Addresses);
                SetBillOrder(SavedEntityInstance.CurrentUserStatic.Addresses);
            }
        }

        /// <summary>
        /// Groups the cached 0060 supplies by supply address. For example, a gas and an electricity
        /// supply at the same street, number, flat, staircase and city share one Address. A missing
        /// 0060 response or an empty responseJson gives an empty list.
        /// </summary>
        public List<Address> SetUserAddresses()
        {
            List<Address> addresses = new List<Address>();
            if (SavedEntityInstance.FenrelioAPIResponse.Web0060_Response != null)
            {
                if (SavedEntityInstance.FenrelioAPIResponse.Web0060_Response.data?.responseJson.Count == 0)
                {
                    return addresses;
                }
                foreach (var supply in SavedEntityInstance.FenrelioAPIResponse.Web0060_Response.data?.responseJson[0]
                             ?.infoType.supply)
                {
                    // Matching uses isSupplyAddress, which compares five fields but not province
                    // or zip code, so supplies differing only in those are merged.
                    if (!addresses.Any(x => isSupplyAddress(x, supply.infoPunto)))
                    {

                        var address = new Address()
                        {
                            ID = Guid.NewGuid(),
                            Street = supply.infoPunto.supplyAddress,
                            Number = supply.infoPunto.supplyCivic,
                            City = supply.infoPunto.supplyCity,
                            Province = supply.infoPunto.supplyProvince,
                            ZipCode = supply.infoPunto.supplyCap,
                            Toponimy = supply.infoPunto.supplyToponomy,
                            Nation = supply.infoPunto.supplyNation,
                            Staircase = supply.infoPunto.supplyStaircase,
                            Floor = supply.infoPunto.supplyStaircase,
                            FlatNumber = supply.infoPunto.supplyFlatNumber,
                            IsHomeAddress = supply.infoPunto.isResidentAtSupply
                        };
                        // Any type other than "GAS", including an empty one, goes to the light
                        // side. The same object becomes both the primary supply and an entry of
                        // the list.
                        if (supply.infoPunto.commodityType == "GAS")
                        {
                            address.GasSupply = supply.infoPunto;
                            address.GasSupplies.Add(supply.infoPunto);
                        }
                        else
                        {
                            address.LightSupply = supply.infoPunto;
                            address.LightSupplies.Add(supply.infoPunto);
                        }

                        addresses.Add(address);
                    }
                    else
                    {
                        // At most one address can match. An address is added only when none
                        // matches, and the match is plain equality on the same fields. With two
                        // gas supplies at one address, the last one becomes GasSupply and both
                        // stay in GasSupplies.
                        foreach (var address in addresses)
                        {
                            if (isSupplyAddress(address, supply.infoPunto))
                            {
                                if (supply.infoPunto.commodityType == "GAS")
                                {
                                    address.GasSupply = supply.infoPunto;
                                    address.GasSupplies.Add(supply.infoPunto);
                                }
                                else
                                {
                                    address.LightSupply = supply.infoPunto;
                                    address.LightSupplies.Add(supply.infoPunto);
                                }
                            }
                        }
                    }
                }

            }
            return addresses;
        }

        /// <summary>
        /// Guarantees that each address has a non-null gas and light supply and initialised bill
        /// sets, then sorts the cached 0055 invoices onto matching supplies. SetSuppliesRealStatus
        /// and SetBillOrder depend on those supplies.
        /// </summary>
        public void SetSuppliesExtensions(List<Address> addresses)
        {
            List<Data0055> bills = new List<Data0055>();
            if (SavedEntityInstance.FenrelioAPIResponse.Web0055_Response != null)
            {
                // When no 0055 response is cached, or its INVOICES is null, bills ends up empty or
                // null, and the whole classification below is skipped.
                bills = SavedEntityInstance.FenrelioAPIResponse.Web0055_Response.responseJson?.INVOICES;
            }

            foreach (var address in addresses)
            {
                if (address.GasSupply == null)
                {
                    
                    // The placeholder has an empty pod and no id, commodity type or title. The
                    // list gets a separate placeholder object, not the same one.
                    address.GasSupply = new InfoPunto()
                    {
                        Icon = "GasEmpty.svg",
                        podPdr = ""
                    };
                    address.GasSupplies.Add(new InfoPunto()
                    {
                        Icon = "GasEmpty.svg",
                        podPdr = ""
                    });
                }
                else
                {
                    // Drops the time of day from the expected activation date, keeping null as
                    // null. For example 2024-05-10 14:30 becomes 2024-05-10 00:00.
                    address.GasSupply.expectedActivationDate = address.GasSupply.expectedActivationDate?.Date;
                    address.GasSupplies.ForEach(x => x.expectedActivationDate = x.expectedActivationDate?.Date);
                }
                    
                if(address.LightSupply == null)
                {
                    address.LightSupply = new InfoPunto()
                    {
                        Icon = "LuceEmpty.svg",
                        podPdr = ""
                    };
                    address.LightSupplies.Add(new InfoPunto()
                    {
                        Icon = "LuceEmpty.svg",
                        podPdr = ""
                    });
                }
                else
                {
                    address.LightSupply.expectedActivationDate = address.LightSupply.expectedActivationDate?.Date;
                    address.LightSupplies.ForEach(x => x.expectedActivationDate = x.expectedActivationDate?.Date);
                }
                    
                // Each null check looks only at the primary supply. When it is null, every list
                // entry also gets a fresh set, replacing whatever that entry had.
                if (address.GasSupply.Bills == null)
                {
                    address.GasSupply.Bills = new();
                    address.GasSupplies.ForEach(x => x.Bills = new());
                }
                    
                if(address.LightSupply.Bills == null)
                {
                    address.LightSupply.Bills = new();
                    address.LightSupplies.ForEach(x => x.Bills = new());
                }

                if (address.GasSupply.GasPaidBills == null)
                {
                    address.GasSupply.GasPaidBills = new();
                    address.GasSupplies.ForEach(x => x.GasPaidBills = new());
                }

                if (address.LightSupply.LightPaidBills == null)
                {
                    address.LightSupply.LightPaidBills = new();
                    address.LightSupplies.ForEach(x => x.LightPaidBills = new());
                }

                if (address.GasSupply.GasToBeRefundBill == null)
                {
                    address.GasSupply.GasToBeRefundBill = new();
                    address.GasSupplies.ForEach(x => x.GasToBeRefundBill = new());
                }

                if (address.LightSupply.LightToBeRefundBill == null)
                {
                    address.LightSupply.LightToBeRefundBill = new();
                    address.LightSupplies.ForEach(x => x.LightToBeRefundBill = new());
                }

                if (address.GasSupply.GasInstallmentBills == null)
                {
                    address.GasSupply.GasInstallmentBills = new();
                    address.GasSupplies.ForEach(x => x.GasInstallmentBills = new());
                }

                if (address.LightSupply.LightInstallmentBills == null)
                {
                    address.LightSupply.LightInstallmentBills = new();
                    address.LightSupplies.ForEach(x => x.LightInstallmentBills = new());
                }

                // Every bill is processed once per address, so realStatus and CMSStatus are
                // recomputed for each address in turn. A bill affects only the supplies whose pod
                // equals its EXT_UI.
                if (bills != null)
                {
                    foreach (var bill in bills)
                    {
                        // The derived status comes from GetBillStatus.GetStatusBill. The loop
                        // below attaches the last BILLING CMS entry with that code, and
                        // GetCmsStatus later reassigns CMSStatus by the same rule.
                        bill.realStatus = GetBillStatus.GetStatusBill(bill);

                        foreach (var status in SavedEntityInstance.CMSStatus.Where(x => x.StatusType.Contains("BILLING")).ToList())
                        {
                            if (status.StatusCode == bill.realStatus)
                            {
                                if (status != null)
                                    bill.CMSStatus = status;
                                else
                                    Console.WriteLine("CMS Status null");
                            }
                        }

                        // The primary light supply is checked before the primary gas one, so a
                        // bill whose EXT_UI matches both pods is filed only under the light
                        // supply.
                        if (bill.EXT_UI == address.LightSupply.podPdr)
                        {
                            GetCmsStatus(address.LightSupply, bill);
                        }
                        else if (bill.EXT_UI == address.GasSupply.podPdr)
                        {
                            GetCmsStatus(address.GasSupply, bill);
                        }

                        // List entries are matched only when they have an id, which excludes the
                        // placeholders created above even though their pod is "".
                        foreach (var addressLightSupply in address.LightSupplies.Where(x => x.id != null && x.podPdr == bill.EXT_UI))
                        {
                            GetCmsStatus(addressLightSupply, bill);
                        }
                        foreach (var addressGasSupply in address.GasSupplies.Where(x => x.id != null && x.podPdr == bill.EXT_UI))
                        {
                            GetCmsStatus(addressGasSupply, bill);
                        }

                    }

                    // All bills count as paid only when the paid set is as large as the bill set
                    // and not empty. With 3 bills and 3 paid the flag is true. With 0 bills it is
                    // false. The primary's counts decide the flag for every list entry.
                    if (address.GasSupply.GasPaidBills.Count == address.GasSupply.Bills.Count && address.GasSupply.Bills.Count > 0)
                    {
                        address.GasSupply.AllBillsPaid = true;
                        address.GasSupplies.ForEach(x => x.AllBillsPaid = true);
                    }
                    else
                    {
                        address.GasSupply.AllBillsPaid = false;
                        address.GasSupplies.ForEach(x => x.AllBillsPaid = false);
                    }

                    if (address.LightSupply.LightPaidBills.Count == address.LightSupply.Bills.Count && address.LightSupply.Bills.Count > 0)
                    {
                        address.LightSupply.AllBillsPaid = true;
                        address.LightSupplies.ForEach(x => x.AllBillsPaid = true);
                    }
                    else
                    {
                        address.LightSupply.AllBillsPaid = false;
                        address.LightSupplies.ForEach(x => x.AllBillsPaid = false);
                    }
                }
            }
        }

        /// <summary>
        /// Files one bill into a supply's sets according to its realStatus, whatever the case, and
        /// always adds it to Bills at the end. A supply whose commodity type is not "GAS",
        /// including a null type, uses the light sets. Its CMSStatus becomes the last BILLING entry
        /// with the same code, or an empty CMS_Status when none matches.
        /// </summary>
        private void GetCmsStatus(InfoPunto supply, Data0055 bill)
        {
            var isGas = (supply.commodityType == "GAS");
            bill.CMSStatus = retBillStatusValueFromKey(bill.realStatus);
            switch (bill.realStatus)
            {
                //PAGATA
                case "PAID":
                    {
                        if (isGas)
                            supply?.GasPaidBills.Add(bill);
                        else
                            supply?.LightPaidBills.Add(bill);
                        break;
                    }
                //RATEIZZATA
                case "INCHARGE":
                    {
                        if (isGas)
                            supply?.GasInstallmentBills.Add(bill);
                        else
                            supply?.LightInstallmentBills.Add(bill);
                        break;
                    }
                //DA_PAGARE
                case "TOBEPAY":
                    {
                        if (isGas)
                        {
                            supply?.GasUnPaidBill.Add(bill);
                            supply?.GasInstallmentBills.Add(bill);
                        }
                        else
                        {
                            (supply)?.LightUnPaidBill.Add(bill);
                            supply?.LightInstallmentBills.Add(bill);
                        }

                        break;
                    }
                //SCADUTA_PARZIALMENTE_PAGATA
                case "PARTIALPAID":
                    {
                        if (isGas)
                        {
                            (supply)?.GasPartiallyPaidBill.Add(bill);
                            supply?.GasInstallmentBills.Add(bill);
                        }
                        else
                        {
                            (supply)?.LightPartiallyPaidBill.Add(bill);
                            supply?.LightInstallmentBills.Add(bill);
                        }

                        break;
                    }
                //DA_RIMBORSARE
                case "TOBEREFOUND":
                    {
                        // A bill to be refunded is filed in the refund set only when it names a
                        // point of delivery. Without one it reaches only Bills.
                        if (bill.EXT_UI != null && bill.EXT_UI != "")
                        {
                            if (isGas)
                                supply?.GasToBeRefundBill.Add(bill);
                            else
                                supply?.LightToBeRefundBill.Add(bill);
                        }

                        break;
                    }
                //IN_SCADENZA
                case "EXPIRING":
                    {
                        if (isGas)
                        {
                            supply?.GasUnPaidBill.Add(bill);
                            supply?.GasInstallmentBills.Add(bill);
                        }
                        else
                        {
                            supply?.LightUnPaidBill.Add(bill);
                            supply?.LightInstallmentBills.Add(bill);
                        }

                        break;
                    }
                //SCADUTA
                case "EXPIRED":
                    {
                        // Accessed without the ?. used on the other lines, so this case requires a
                        // non-null supply. It is the only case that raises the supply-level
                        // expired flag.
                        supply.AnyExpiredBill = true;
                        if (isGas)
                        {
                            (supply)?.GasExpiredBill.Add(bill);
                            supply?.GasInstallmentBills.Add(bill);
                        }
                        else
                        {
                            (supply)?.LightExpiredBill.Add(bill);
                            supply?.LightInstallmentBills.Add(bill);
                        }

                        break;
                    }
                    
            }
            
            // A status that matches no case still ends up here, so Bills counts every bill passed
            // in, which the AllBillsPaid check depends on.
            supply?.Bills.Add(bill);
        }

        /// <summary>
        /// Copies productTitle into productName for the primary supplies and every list entry. It
        /// has no await, so despite being async void it runs to completion before returning. The
        /// primaries are null-checked, but the lists must already exist.
        /// </summary>
        public async void getProductName()
        {
            foreach (CalbeVio.Models.Address item in SavedEntityInstance.CurrentUserStatic.Addresses)
            {
                if (item.GasSupply != null)
                {
                    item.GasSupply.productName = item.GasSupply.productTitle;
                }

                item.GasSupplies.ForEach(x => x.productName = x.productTitle);

                if (item.LightSupply != null)
                {
                    item.LightSupply.productName = item.LightSupply.productTitle;
                }

                item.LightSupplies.ForEach(x => x.productName = x.productTitle);
            }
        }
        /// <summary>
        /// Requires non-null GasSupply and LightSupply on every address, which
        /// SetSuppliesExtensions provides. A null list of addresses is skipped.
        /// </summary>
        public void SetSuppliesRealStatus(List<Address> addresses)
        {
            if (addresses != null)
            {
                foreach (Address address in addresses)
                {
                    address.GasSupply.realStatus = GetstatusSupply(address.GasSupply);
                    address.GasSupplies.ForEach(x => x.realStatus = GetstatusSupply(x));

                    address.LightSupply.realStatus = GetstatusSupply(address.LightSupply);
                    address.LightSupplies.ForEach(x => x.realStatus = GetstatusSupply(x));

                    // The SUPPLY statuses are filtered once per address. When several share a
                    // code, the last one in CMS order wins, and a supply with no matching code
                    // keeps its previous CMSStatus.
                    var statuses = SavedEntityInstance.CMSStatus.Where(x => x.StatusType.Contains("SUPPLY")).ToList();

                    foreach (var status in statuses)
                    {
                        if (status.StatusCode == address.GasSupply.realStatus)
                        {
                            if (status != null)
                                address.GasSupply.CMSStatus = status;
                            else
                                Console.WriteLine("CMS Status null");
                        }


                        address.GasSupplies.ForEach(x =>
                        {
                            if (status.StatusCode == x.realStatus)
                            {
                                if (status != null)
                                    x.CMSStatus = status;
                                else
                                    Console.WriteLine("CMS Status null");
                            }
                        });
                    }

                    foreach (var status in statuses)
                    {
                        if (status.StatusCode == address.LightSupply.realStatus)
                        {
                            if (status != null)
                                address.LightSupply.CMSStatus = status;
                            else
                                Console.WriteLine("CMS Status null");
                        }

                        address.LightSupplies.ForEach(x =>
                        {
                            if (status.StatusCode == x.realStatus)
                            {
                                if (status != null)
                                    x.CMSStatus = status;
                                else
                                    Console.WriteLine("CMS Status null");
                            }
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Maps a supply to a SUPPLY status code. The asset status is consulted only when there is
        /// no order-item status. A recognised order-item status then overrides, and a null Title
        /// overrides everything with NOTACTIVE. For example, statusOrderItem "WKNG" with a title
        /// gives "PENDING", and asset "Active" with no order item gives "ACTIVE". Each code is
        /// returned only if the CMS defines it, otherwise "".
        /// </summary>
        public string GetstatusSupply(InfoPunto infopunto)
        {
            string result = "";
            if (infopunto != null)
            {
                if (infopunto != null && infopunto.statusOrderItem == null && infopunto.statusAsset != null)
                {
                    switch (infopunto.statusAsset)
                    {
                        case "CMPL":
                        case "Active":
                            result = retStatusValueFromKey("ACTIVE");
                            break;
                        case "Disconnected":
                            result = retStatusValueFromKey("INACTIVE");
                            break;
                        // Unlike the order-item ANLD, which maps to INACTIVE, the asset ANLD looks
                        // up an empty key. That yields "" unless a SUPPLY status has an empty
                        // code.
                        case "ANLD":
                            result = retStatusValueFromKey("");
                            break;
                    }
                }
                // A null statusOrderItem matches no case, so a result taken from statusAsset
                // survives this switch. Unlisted values leave the result unchanged.
                switch (infopunto.statusOrderItem)
                {
                    case "Pending":
                    case "Precheck OK":
                    case "WELGB":
                    case "WTMOE":
                    case "WKNG":
                    case "DRFT":
                    case "VLDT":
                    case "ADJS":
                    case "in attesa esito SAP":
                        result = retStatusValueFromKey("PENDING");
                        break;
                    case "CMPL":
                    case "Active":
                        result = retStatusValueFromKey("ACTIVE");
                        break;
                    case "ANLD":
                        result = retStatusValueFromKey("INACTIVE");
                        break;
                }

                // Placeholder supplies from SetSuppliesExtensions never get a Title, so they
                // always end up as NOTACTIVE. So does any supply that GetCurrentUser did not
                // title.
                if (infopunto.Title == null)
                {
                    result = retStatusValueFromKey("NOTACTIVE");
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the key itself when some SUPPLY status has that code, and "" otherwise. It acts
        /// as a membership check rather than a translation.
        /// </summary>
        public string retStatusValueFromKey(string key)
        {
            string value = "";
            var statuses = SavedEntityInstance.CMSStatus.Where(x => x.StatusType.Contains("SUPPLY")).ToList();
            foreach (var status in statuses)
            {
                if (status.StatusCode == key)
                {
                    value = status.StatusCode;
                }
            }
            return value;
        }

        /// <summary>
        /// Returns the last BILLING status whose code equals the key. When nothing matches it
        /// returns a new empty CMS_Status, never null.
        /// </summary>
        public CMS_Status retBillStatusValueFromKey(string key)
        {
            var value = new CMS_Status();
            var statuses = SavedEntityInstance.CMSStatus.Where(x => x.StatusType.Contains("BILLING")).ToList();
            foreach (var status in statuses)
            {
                if (status.StatusCode == key)
                {
                    value = status;
                }
            }
            return value;
        }

        /// <summary>
        /// Compares street, civic number, flat number, staircase and city with ordinal string
        /// equality, so case or spacing differences keep addresses apart, and two nulls count as
        /// equal.
        /// </summary>
        private bool isSupplyAddress(Address address, InfoPunto supply)
        {
            if (address.Street == supply.supplyAddress && address.Number == supply.supplyCivic &&
                address.FlatNumber == supply.supplyFlatNumber && address.Staircase == supply.supplyStaircase &&
                address.City == supply.supplyCity)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Every address needs non-null GasSupply and LightSupply with non-null Bills, which
        /// SetSuppliesExtensions leaves in place.
        /// </summary>
        public void SetBillOrder(List<Address> addresses)
        {
            foreach (Address address in addresses) {
                address.GasSupply.Bills.OrderBy(x => x.BUDAT);
                address.LightSupply.Bills.OrderBy(x => x.BUDAT);
            }
        }
        /// <summary>
        /// Returns at once without awaiting. IsBusy turns false about one second later, through
        /// setIsBusyFalse on a pool thread.
        /// </summary>
        public void removeLoader()
        {
            Task.Run(async () => await  setIsBusyFalse());
        }

       
        /// <summary>
        /// Waits one second before clearing IsBusy and always returns null. It can be awaited
        /// directly when the caller needs the delayed clear to have happened.
        /// </summary>
        public async Task<object> setIsBusyFalse()
        {
            await Task.Delay(1000);
            IsBusy = false;
            return null;
        }
        #endregion
        }
}
