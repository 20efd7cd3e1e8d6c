/*
 * Hosts the main container page: it hooks itself to static NavigationService events and
 * MessagingCenter messages, shows the account number with a copy gesture, and on the first session
 * after sign-in shows referral terms and then a referral popup based on the referral status
 * returned by the server. SaveBill chooses the next add-bill page from the type of the last pushed
 * page, ending on a confirm or complete page. Initiative tiles dispatch on their type string to
 * the initiative helpers. After a payment flow, ProcessBackFromSuccessPageAsync and
 * PopUpPageFromNavigationService either reopen the referral popup or push a fresh
 * MainContainerPage. Shared state lives in static NavigationService and SavedEntityInstance
 * members.
 */
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using Newtonsoft.Json;
using CalbeVio.Effects;
using CalbeVio.Helpers;
using CalbeVio.Model;
using CalbeVio.PermissionsService;
using CalbeVio.FenrelioApiService;
using CalbeVio.RestClients;
using Xamarin.Forms;
using System;
using CalbeVio.FenrelioApiService.FenrelioApiRequest;
using CalbeVio.FenrelioApiService.FenrelioApiResponse;
using CalbeVio.ViewModels;
using CalbeVio.Services.UpdateManager;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Plugin.Connectivity;
using Pages = CalbeVio.Pages;
using DaldeTor.EventArguments;
using CalbeVio.Models;
using Plugin.Connectivity.Abstractions;
using CalbeVio.Services;
using CalbeVio.Pages.Midori;
using CalbeVio.MessagingCenterService;

namespace CalbeVio.Pages

{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class MainContainerPage : BaseContentPage
    {
        #region Profiling_Variables
        /// <summary>
        /// Restarted on every appearance; My_account_tapped stops it and reports the elapsed
        /// milliseconds, so the measured time runs from OnAppearing to the tap.
        /// </summary>
        private Stopwatch _watch;
        private int tempCount = 0;
        public EventHandler CryptoActivationPaymentHandler;
        /// <summary>
        /// Referral popup pushed by PopUpPageFromNavigationService; it is rebuilt in OnAppearing
        /// and whenever that method runs without svsProblems, so svsProblems paths push the
        /// instance built earlier.
        /// </summary>
        private ReferalCodePopupPage _referalCodePopupPage;

        /// <summary>
        /// Reassigned by every constructor call, so it points to the most recently built instance,
        /// including those pushed by RefreshCurrentPage.
        /// </summary>
        public static MainContainerPage CurrentMainContainerPage { get; set; }
        #endregion

        #region Constructors
        public MainContainerPage()
        {
            InitializeComponent();
            NavigationService.PopUpHandle += NavigationService_PopUpHandle;
            NavigationService.PopUpPageHandle += PopUpPageFromNavigationService;
            // When the add-bills popup reports that there is no bill to add, the user is asked
            // whether to contact the help desk; only a confirm raises ContactHelpdeskHandle.
            MessagingCenter.Subscribe<AddBillsPopUpPage>(this, "NO_BILL_TO_ADD", async (sender) =>
            {
                bool res = await DisplayAlert(LocalizationResourceManager.Current[ApplicationCaptions.NO_BILL_TO_ADD_TITLE], LocalizationResourceManager.Current[ApplicationCaptions.NO_BILL_TO_ADD_TEXT], LocalizationResourceManager.Current[ApplicationCaptions.CONTACT_HELP_DESK], LocalizationResourceManager.Current[ApplicationCaptions.CANCEL]);
                if (res)
                {
                    NavigationService.ContactHelpdeskHandle?.Invoke(this, null);
                }
            });
            CurrentMainContainerPage = this;
            // Unsubscribing first leaves a single terms-and-conditions handler registered for this
            // instance.
            MessagingCenter.Unsubscribe<PlaceOrderPage>(this, TermsAndConditionHelper.TERMS_AND_CONDITION);
            MessagingCenter.Subscribe<PlaceOrderPage>(this, TermsAndConditionHelper.TERMS_AND_CONDITION, OnInitiativeTermsAndConditions);
        }
        #endregion

        #region Lifecycle
        protected override async void OnAppearing()
        {

            base.OnAppearing();
            // Attached here and detached in OnDisappearing, so this page handles bill saves only
            // while it is shown.
            NavigationService.BillToSaveHandle += SaveBill;
            // Removing before adding keeps one subscription from this instance across repeated
            // appearances, because OnDisappearing does not detach this handler.
            NavigationService.PaymentDoneDelayed -= ProcessBackFromSuccessPageAsync;
            NavigationService.PaymentDoneDelayed += ProcessBackFromSuccessPageAsync;
            // Same remove-then-add pattern: accepting the disclaimer opens the Midori flow once
            // per message.
            MessagingCenter.Unsubscribe<AppDisclaimerPage>(this, "IAgree");
            MessagingCenter.Subscribe<AppDisclaimerPage>(this, "IAgree", async (obj) =>
            {
                await MidoriViewModel.OpenMidoriMamaFlow();
            });


            _watch = new Stopwatch();
            _watch.Start();
            tempCount = 0;

            account_NumberLabel.Text = Statics.Fenrelio_AccountId;
            account_NumberLabel.GestureRecognizers.Clear();
            // Clearing first stops a new copy recognizer from stacking up on each appearance.
            account_NumberLabel.GestureRecognizers.Add(Statics.CopyGestureRecognizer);
            InitMyServices();
            // Awaited so the sessions client is reinitialized before the referral sequence below
            // runs.
            await SessionsClient.ReinitializeClient();

            try
            {
                _referalCodePopupPage = new ReferalCodePopupPage();
                // Dismissing the popup pushes a new MainContainerPage, so the main page is
                // rebuilt.
                _referalCodePopupPage.OnReferalDismmis += (_, __) => { RefreshCurrentPage(); };
                if (SavedEntityInstance.FirstSessionAfterSignIn)
                {
                    // The flag is cleared before anything else, so the referral sequence runs once
                    // per sign-in even when a later step throws.
                    SavedEntityInstance.FirstSessionAfterSignIn = false;

                    ReferFriendsClient _ReferFriendsClient = new ReferFriendsClient();

                    string termsAndCodUrl = MidoriConstants.TermsConditionsReferFriend + "?lang=" + App.CurrentLanguage.ToLower();

                    // Terms are shown modally on the last pushed page, or on the last modal page
                    // when no pushed page is recorded.
                    await ((Page)(NavigationService.LastPushPopPage ?? NavigationService.LastModalPushPopPage)).Navigation.PushModalAsync(new Pages.Midori.TermsAndConditionsMidoriPage(termsAndCodUrl, ApplicationCaptions.TERMS__AND_CONDITIONS));

                    var referalResponse = await _ReferFriendsClient.GetAsync();

                    // Status fields are compared against "X". If the phone is not inserted, the
                    // popup is shown. If it is inserted but not confirmed (null), the popup is
                    // shown. If it is confirmed and no bill is inserted, the popup is shown when a
                    // phone is missing, and otherwise the user is offered to add a bill. If it is
                    // confirmed and a bill is inserted, nothing is shown.
                    if (referalResponse.Data.PhoneInserted == "X")
                    {
                        if (referalResponse.Data.PhoneConfirmed == null)
                            await PopUpPageFromNavigationService();

                        if (referalResponse.Data.PhoneConfirmed == "X" && referalResponse.Data.BillInserted != "X")
                        {
                            if (referalResponse.Data.PhoneReceiver == null || referalResponse.Data.PhoneReferrer == null)
                                await PopUpPageFromNavigationService();
                            else
                            {
                                var result = await DisplayAlert(LocalizationResourceManager.Current[ApplicationCaptions.ADD_BILL],
                                                 LocalizationResourceManager.Current[ApplicationCaptions.MOBILE_EXISTS_SAME],
                                                 LocalizationResourceManager.Current[ApplicationCaptions.DONE],
                                                 LocalizationResourceManager.Current[ApplicationCaptions.CANCEL]);
                                if (result)
                                {
                                    var addBillResult = await ManageMyInvoice();
                                    // The boxed result must be an int equal to 1 to reopen the
                                    // popup; any other value or type leaves the page as it is.
                                    if (addBillResult is int && (int)addBillResult == 1)
                                    {
                                        await PopUpPageFromNavigationService();
                                    }
                                }


                            }

                        }
                    }
                    else
                    {
                        await PopUpPageFromNavigationService();
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures here are only written to debug output; the page stays as it is.
                Debug.WriteLine(ex.Message);
            }

        }

        protected override void OnDisappearing()
        {
            // On iOS this restores the navigation bar that InitMyServices hid and the footer that
            // My_account_tapped hid.
            if (Device.RuntimePlatform == Device.iOS)
            {
                NavigationPage.SetHasNavigationBar(this, true);
                iosViewFooter?.Show();
            }
            NavigationService.BillToSaveHandle -= SaveBill;
            base.OnDisappearing();
        }
        #endregion

        #region Initalize Page
        private void InitMyServices()
        {
            try
            {


                // iOS and Android both hide the navigation bar; other platforms keep it.
                switch (Device.RuntimePlatform)
                {
                    case Device.iOS:
                        NavigationPage.SetHasNavigationBar(this, false);
                        break;
                    case Device.Android:
                        NavigationPage.SetHasNavigationBar(this, false);
                        break;
                }
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                Debug.WriteLine(ex.Message);
            }
        }
        #endregion

        #region Menu Button Clicked
        async void My_account_tapped(System.Object sender, System.EventArgs e)
        {
            _watch.Stop();

            // Reports the page load time in milliseconds, measured from the last OnAppearing.
            PerformanceService.TrackPerformancePageWithTime(PerformanceConstants.EventPagesLoaded, "My account page", PerformanceConstants.LoadingPageTime, $"{_watch.ElapsedMilliseconds}");
            iosViewFooter?.Hide();
            await PushAsyncOnLastPage(new MyAccountPage());
        }

        async void Add_billTapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                // The current page's tap handler acts as a gate, and a false result skips
                // ManageMyInvoice. MainPage must be a NavigationPage whose current page is a
                // BaseContentPage; otherwise the cast throws and the error goes to Crashes.
                if (!await ((BaseContentPage)((NavigationPage)Application.Current.MainPage).CurrentPage).TapGestureRecognizer_Tapped())
                    return;
                await ManageMyInvoice();
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
                Debug.WriteLine(ex.Message);
            }
        }

        async void Ristorante_tapped(System.Object sender, System.EventArgs e)
        {
        }

        private async void JanssenDarzaleLinkClicked(object sender, EventArgs e)
        {
            // Opens the link in the system-preferred browser instead of inside the app.
            await Browser.OpenAsync(MidoriConstants._richMediaLink, BrowserLaunchMode.SystemPreferred);
        }
        #endregion
        void NavigationService_PopUpHandle(object sender, Type e)
        {
            try
            {
                // Detaches the sender only when its parent is a ReferalCodePopupPage, and does it
                // on the main thread.
                if (((Page)sender).Parent != null && ((Page)sender).Parent.GetType() == typeof(ReferalCodePopupPage))
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ((Page)sender).Parent = null;
                    });
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message + " " + ex.StackTrace);
            }
        }

        #region Save_Bill
        public async void SaveBill(object sender, object eventArgs)
        {
            try
            {
                // The last non-modal page is preferred; the last modal page is used when none is
                // recorded.
                var innerLastPopPushPage = NavigationService.LastPushPopPage ?? NavigationService.LastModalPushPopPage;

                // Stays false outside the AddBill3PopupPage branch, so the fallback
                // BillCompletePage always receives false.
                bool isConcorso1000 = false;

                if (innerLastPopPushPage.GetType() == typeof(AddBill3PopupPage))
                {
                    var ManageAddBillsClientClass = new ManageAddBillsClient();
                    // Uses ZCOMP when it is present and SEGMENT2 otherwise. eventArgs is sent as a
                    // one-item Data0055 array only when it is a Data0055; otherwise that argument
                    // is null.
                    var addBillInfoResult = await ManageAddBillsClientClass.Supply004PostAsync(SelectedBill.XBLNR, string.IsNullOrWhiteSpace(SelectedBill.ZCOMP) ? SelectedBill.SEGMENT2 : SelectedBill.ZCOMP, SelectedBill.TOTAL_AMNT, SelectedBill.CMSStatus.StatusValue, SelectedBill.AUGBT, SelectedBill.BETRH, SelectedBill.BUDAT, SelectedBill.FAEDN, SelectedBill.typeBill, SelectedBill.methodPayment, eventArgs as Data0055 == null ? null : new Model.Data0055[] { eventArgs as Data0055 }, null, null, false, false);
                    // A null result or a non-success status shows the add-bill error and stops
                    // before any navigation.
                    if (addBillInfoResult == null || !addBillInfoResult.IsSuccessStatusCode)
                    {
                        await DisplayAlert(LocalizationResourceManager.Current[ApplicationCaptions.GENERIC_ZENVOTEC_ERROR_TITLE_WARNING], LocalizationResourceManager.Current[ApplicationCaptions.ERROR_ON_ADD_BILL], LocalizationResourceManager.Current[ApplicationCaptions.OK]);
                        return;
                    }
                    var addBillInfoResponse = await addBillInfoResult.GetResponseAsync();

                    // The flag from the response is passed to AddBillPage together with eventArgs
                    // taken as BinaryContent.
                    isConcorso1000 = (bool)addBillInfoResponse.additionalInfo.isConcorso1000;
                    await innerLastPopPushPage.Navigation.PushAsync(new AddBillPage((BinaryContent)eventArgs, isConcorso1000));
                }
                else if (innerLastPopPushPage.GetType() == typeof(AddBillPage))
                {
                    // Inserting AddBillTwoPage below the current page and then popping replaces
                    // AddBillPage in the stack, so the stack ends with AddBillTwoPage and then
                    // AddBillConfirmPage.
                    innerLastPopPushPage.Navigation.InsertPageBefore(new AddBillTwoPage(), innerLastPopPushPage);
                    // The task is discarded, so SaveBill returns before the pop and push finish;
                    // both run in order on the main thread.
                    _ = Device.InvokeOnMainThreadAsync(async () =>
                    {
                        await innerLastPopPushPage.Navigation.PopAsync();
                        await innerLastPopPushPage.Navigation.PushAsync(new AddBillConfirmPage(((TappedEventArgs)eventArgs).Parameter as Data0055));
                    });
                    return;
                }
                else if (innerLastPopPushPage.GetType() == typeof(AddBillTwoPage))
                {
                    // Same replacement as above: AddBillThreePage takes the place of
                    // AddBillTwoPage below the confirm page.
                    innerLastPopPushPage.Navigation.InsertPageBefore(new AddBillThreePage(), innerLastPopPushPage);
                    _ = Device.InvokeOnMainThreadAsync(async () =>
                    {
                        await innerLastPopPushPage.Navigation.PopAsync();
                        await innerLastPopPushPage.Navigation.PushAsync(new AddBillConfirmPage(((TappedEventArgs)eventArgs).Parameter as Data0055));
                    });
                } 
                else if(innerLastPopPushPage.GetType() == typeof(AddBillThreePage))
                {
                    // From the third page the confirm page is simply pushed on top, with nothing
                    // replaced.
                    await innerLastPopPushPage.Navigation.PushAsync(new AddBillConfirmPage(((TappedEventArgs)eventArgs).Parameter as Data0055));

                }
                else
                {
                    // Any other page type leads to the completion page, pushed on the last
                    // non-modal page when there is one.
                    if(NavigationService.LastPushPopPage != null)
                        await NavigationService.LastPushPopPage.Navigation.PushAsync(new BillCompletePage(false, isConcorso1000));
                    else
                        await NavigationService.LastModalPushPopPage.Navigation.PushAsync(new BillCompletePage(false, isConcorso1000));
                }
            }
            catch (Exception ex)
            {
                // Any exception in any branch shows the same add-bill error alert.
                await DisplayAlert(LocalizationResourceManager.Current[ApplicationCaptions.GENERIC_ZENVOTEC_ERROR_TITLE_WARNING], LocalizationResourceManager.Current[ApplicationCaptions.ERROR_ON_ADD_BILL], LocalizationResourceManager.Current[ApplicationCaptions.OK]);
            }
        }
        #endregion

        #region Midori/Aworld Actions
        async void Aworld_Action(object sender, System.EventArgs e)
        {
            // The sender must be a Grid whose first gesture recognizer is a TapGestureRecognizer
            // carrying the initiative as its CommandParameter; otherwise the method returns
            // silently.
            var grid = sender as Grid;
            if (grid == null || grid.GestureRecognizers[0] == null)
                return;
            var initiative = (Model.CMS_Initiative)((TapGestureRecognizer)grid.GestureRecognizers[0])?.CommandParameter;
            if (initiative == null)
                return;
            // Dispatches on the initiative type string; unknown types go to GenericInitiative with
            // no parameters.
            switch (initiative.InitiativeType)
            {
                case "power2play":
                    GenericInitiative(initiative, new string[] { SavedEntityInstance.Fenrelio_AccountId });
                    break;
                case "fenrelio2play":
                    Fenrelio2PlayInitiative();
                    break;
                case "concorso1000":
                    Concorso1000();
                    break;
                case "samsung":
                    var partnerCode = "Zenvotec";
                    // The timestamp is local time plus 60 seconds in yyyyMMddHHmmss form; for
                    // example, a tap at 09:59:30 gives a timestamp ending in 100030. The MD5 of
                    // the partner code, the timestamp and the shared secret becomes the third
                    // parameter.
                    var date = DateTime.Now.AddSeconds(60).ToString("yyyyMMddHHmmss");
                    var md5string = GetMd5.CreateMD5(partnerCode + date + FenrelioApiConstants.SamsungShopSharedSecret);
                    GenericInitiative(initiative, new string[] { "Zenvotec", date, md5string });
                    break;
                case "aworld":
                    // The JWT is generated on a worker thread and passed to GenericInitiative as a
                    // separate token argument.
                    var token = await Task.Run(MidoriViewModel.GenerateJWT);
                    GenericInitiative(initiative, Array.Empty<string>(), token);
                    break;
                default:
                    GenericInitiative(initiative, Array.Empty<string>());
                    break;
            }
        }
        #endregion

        #region Navigation Actions

        private async void OnInitiativeTermsAndConditions(PlaceOrderPage page)
        {
            // Any language other than the Italian key falls back to "en".
            string lang = (App.CurrentLanguage == Constants.ItalianLanguageKey) ? "it" : "en";

            var termsAndConUri = new Uri($"{MidoriConstants.TermsConditionsLightsAboutUrl}?lang={lang}");

            // Terms are pushed modally and animated on top of the page that sent the message.
            await ((BaseContentPage)page).Navigation.PushModalAsync(new TermsAndConditionsMidoriPage(termsAndConUri.AbsoluteUri,
                ApplicationCaptions.TERMS__AND_CONDITIONS), true);
        }
        #endregion
        #region Initiative Helpers

        private async Task ActivateLoyaltyOrShowInfo(bool isConcorso1000)
        {
            // True when any light or gas supply point has status "Active"; a null current user
            // counts as no active supply.
            bool hasActiveSupply = (SavedEntityInstance.CurrentUserStatic?.LightInfoPunto.Any(x => x.infoPunto.statusAsset == "Active") ?? false)
                || (SavedEntityInstance.CurrentUserStatic?.GasInfoPunto.Any(x => x.infoPunto.statusAsset == "Active") ?? false);
            if (hasActiveSupply)
                await LoyaltyActivation(isConcorso1000);
            else
                await Application.Current.MainPage.Navigation.PushAsync(new Pages.Midori.MidoriInfoPage(SavedEntityInstance.CurrentLightSupply, false, isConcorso1000));
        }

        /// <summary>
        /// Only an int equal to 1 sets DoubleNavigationBack; every other value just completes.
        /// </summary>
        Task PopUpPageFromNavigationService_WithBillButton(object sender, object e)
        {
            if(e is int added && added == 1)
            {
                NavigationService.DoubleNavigationBack = true;
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// Event-handler overload; it passes svsProblems as true, which keeps OnRespReceived and
        /// reuses the existing popup.
        /// </summary>
        public async Task PopUpPageFromNavigationService(object sender, EventArgs eventArgs)
        {
            await PopUpPageFromNavigationService(true, eventArgs);
        }

        /// <summary>
        /// Passes svsProblems as false and no eventArgs, so a new popup is built and pushed.
        /// </summary>
        public async Task PopUpPageFromNavigationService()
        {
            await PopUpPageFromNavigationService(false);
        }

        public async Task PopUpPageFromNavigationService(bool svsProblems, EventArgs eventArgs = null)
        {
            try
            {
                if (eventArgs != null)
                {
                    if (!svsProblems)
                        NavigationService.OnRespReceived = null;
                    // eventArgs must be a SuccesFailurePageButtonResult. Continue and
                    // repeat-add-bill signal PaymentDone, and repeat and retry set
                    // DoubleNavigationBack; any other result adds nothing before the popup.
                    switch (((SuccesFailurePageButtonResult)eventArgs).Result)
                    {
                        case SuccesFailurePageButtonResult.INITIATIVE_CONTINUE:
                            NavigationService.PaymentDone?.Invoke(this, true);
                            break;
                        case SuccesFailurePageButtonResult.INITIATIVE_REPEAT_ADD_BILL:
                            
                            NavigationService.PaymentDone?.Invoke(this, true);
                            await PopUpPageFromNavigationService_WithBillButton(null, 1);
                            break;
                        case SuccesFailurePageButtonResult.ERROR_PAGE_RETRYBUTTON:
                            await PopUpPageFromNavigationService_WithBillButton(null, 1);
                            break;
                    }

                }

                // With svsProblems the popup built earlier is pushed again.
                if (!svsProblems)
                    _referalCodePopupPage = new ReferalCodePopupPage();
                // The popup is always pushed on the last modal page, not on the last pushed page.
                await ((Page)(NavigationService.LastModalPushPopPage)).Navigation.PushModalAsync(_referalCodePopupPage);

            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }

        }

        public async Task ProcessBackFromSuccessPageAsync()
        {

            try
            {
                // When a response callback is pending, double back navigation is flagged. The
                // popup is then reopened if the initiative delay has not finished; otherwise the
                // delay flag is cleared and the page is refreshed.
                if (NavigationService.OnRespReceived != null)
                {
                    Device.BeginInvokeOnMainThread(() => NavigationService.DoubleNavigationBack = true);

                    if (!SavedEntityInstance.InitiativeActionDelayDone)
                        await PopUpPageFromNavigationService(true);
                    else
                    {
                        SavedEntityInstance.InitiativeActionDelayDone = false;
                        RefreshCurrentPage();
                    }
                    return;

                }
                // Without a pending callback, a finished delay only refreshes the page.
                if (SavedEntityInstance.InitiativeActionDelayDone)
                {
                    RefreshCurrentPage();
                }
                else
                {
                    // Otherwise a retailer event is posted with a serialized response whose
                    // isConcorso1000 is false, and the page is refreshed after the post completes.
                    var res = JsonConvert.SerializeObject(new PostEventTriggerResponse() { additionalInfo = new AdditionalInfo() { isConcorso1000 = false } });

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await PostRetailerEvent(res);
                        RefreshCurrentPage();
                    });
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }

        }

        async void RefreshCurrentPage()
        {
            // Pushes a fresh MainContainerPage, whose OnAppearing runs the whole setup again.
            await ((Page)(NavigationService.LastPushPopPage ?? NavigationService.LastModalPushPopPage)).Navigation.PushAsync(new MainContainerPage());
        }

        #endregion

        private async void SenderInitiatives_Tapped(object sender, EventArgs e)
        {
            // The gate's result is ignored here, so the browser opens whatever it returns.
            await ((BaseContentPage)((NavigationPage)Application.Current.MainPage).CurrentPage).TapGestureRecognizer_Tapped();
            await Browser.OpenAsync(MidoriConstants.InitiativeActionUrlDefaults, BrowserLaunchMode.SystemPreferred);
        }

    }

}
