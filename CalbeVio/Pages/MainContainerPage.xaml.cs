/*
 * Code-behind for the home container page: it binds a MainViewModel, fills the address list, and
 * on each appearance routes a pending notification payload or deep link to the matching page
 * before reloading the Midori carousel. Bottom-sheet popups are shown by making an overlay visible
 * and sliding a frame to offset 0, and hidden by sliding it to 1000 before collapsing the overlay.
 * Initiative cards are dispatched by a type string into a URL template opened in AworldPage.
 * Loyalty initiatives read the cached loyalty list: enrolled users get a GUID-based web view,
 * others go through OTP activation, which needs an active light or gas supply.
 */
using CalbeVio.Controls;
using CalbeVio.Models;
using CalbeVio.Models.Notifications;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.Model;
using CalbeVio.Pages.Aworld;
using CalbeVio.Pages.Midori;
using CalbeVio.Pages.ProfilePages;
using CalbeVio.Pages.ProfilePages.InfoPrivacy;
using CalbeVio.Pages.ProfilePages.SupportPages;
using CalbeVio.Pages.ProfilePages.SupportPages.MyRequestsPages;
using CalbeVio.Pages.SuppliesPages;
using CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages;
using CalbeVio.FenrelioApiService;
using CalbeVio.FenrelioApiService.Responses;
using CalbeVio.Utility;
using CalbeVio.ViewModels;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Helpers;
using CalbeVio.Helpers;
using System.Net.Http;
using Newtonsoft.Json;
using CarouselView.FormsPlugin.Abstractions;

namespace CalbeVio.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainContainerPage : BaseContentPage
    {
        /// <summary>
        /// Handed in at construction and consumed once in OnAppearing, which nulls it so later
        /// appearances don't navigate again.
        /// </summary>
        public NotificationPayload Payload { get; set; }
        /// <summary>
        /// Only checked for presence; it gates a single push of MidoriPage.
        /// </summary>
        public Uri DeepLinkURI { get; set; }
        /// <summary>
        /// Used as BindingContext, so the XAML bindings and the handlers here share this one
        /// instance.
        /// </summary>
        public MainViewModel ViewModel = new MainViewModel();
        /// <summary>
        /// Used only by the aworld initiative card to generate its token.
        /// </summary>
        public CalbeVio.Pages.Midori.MidoriViewModel MidoriViewModel = new CalbeVio.Pages.Midori.MidoriViewModel();
        /// <summary>
        /// Cleared after the first deep-link push so that coming back to this page doesn't open
        /// MidoriPage again.
        /// </summary>
        public bool shouldShowDeepLink = true;
        /// <summary>
        /// Guards the one-time JWT generation and Midori initialisation in OnAppearing.
        /// </summary>
        public bool IsFirstLoad = true;

        public MainContainerPage(NotificationPayload payload = null, Uri deepLinkURI = null)
        {
            // Both values are only stored here; navigation waits for OnAppearing, when the page is
            // on the navigation stack.
            DeepLinkURI = deepLinkURI;
            Payload = payload;

            // Set before InitializeComponent so bindings resolve against ViewModel as soon as the
            // XAML elements exist.
            BindingContext = ViewModel;
            InitializeComponent();

            // Must follow InitializeComponent because it writes to the XAML element
            // rectangleGradient.
            settingUIHomePage();

            // The looked-up format string supplies the text around a {0} placeholder, which
            // receives the app version.
            versionLabel.Text = string.Format(ParameterHelper.GetParameteryKey("label-version"), AppInfo.VersionString);

            // The layout is bound directly to the user's Addresses list and is rebound whenever a
            // RefreshMidoriBanner message arrives.
            BindableLayout.SetItemsSource(StackListAddresses, ViewModel.CurrentUser.Addresses);

            Utilities.TraceAnalyticsPage("page_HOME");

            // Kept for the lifetime of this page instance, since this class never unsubscribes;
            // each message resets the address selection and reloads the carousel.
            MessagingCenter.Subscribe<App>(this, "RefreshMidoriBanner", (sender) =>
            {
                if (ViewModel.CurrentUser?.Addresses != null)
                {
                    // Makes sure index 0 exists; with an empty list no address gets marked.
                    if ((ViewModel.CurrentUser?.Addresses.Count > 0))
                    {
                        // Clears every flag and then checks the first, so exactly one address is
                        // selected; with three addresses only index 0 ends checked.
                        ViewModel.CurrentUser.Addresses.ForEach(x => x.isChecked = false);
                        ViewModel.CurrentUser.Addresses[0].isChecked = true;
                    }
                }
                
                // Rebinding makes the layout redraw with the new isChecked values.
                BindableLayout.SetItemsSource(StackListAddresses, ViewModel.CurrentUser.Addresses);
                carouselMidori.InitializeData();
            });
        }
        private async Task SelectSup(InfoPunto sup)
        {
            // Forwards to the view model, which holds the selection logic.
            await ViewModel.SelectedSup(sup);
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // Payload.path picks the target. Supply branches look up the bill or supply first and
            // navigate only when it is found, switching the custom tab bar first so the tab
            // beneath matches the pushed page.
            if (Payload != null)
            {
                if (Payload.path == "bolletta")
                {
                    // The bill is resolved from the payload; its invoice id is passed on so the
                    // detail page can show that invoice.
                    var bill = ViewModel.CheckBillById(Payload);
                    if (bill != null)
                    {
                        customTabBar.ClickSupplyPage();
                        Navigation.PushAsync(new SupplyDetailsPage(bill, Payload.idFattura));
                    }
                }
                else if (Payload.path == "sollecito_pagamento")
                {
                    // Payment reminder: the detail page is opened with its fourth argument set to
                    // true.
                    var supply = ViewModel.CheckSupplyById(Payload);
                    if (supply != null)
                    {
                        customTabBar.ClickSupplyPage();
                        Navigation.PushAsync(new SupplyDetailsPage(supply, null, null, true));
                    }
                }
                else if (Payload.path == "mgm")
                {
                    // Nothing happens unless the payload carries a circle id.
                    if (Payload.idCircle != null)
                    {
                        customTabBar.ClickProfilePage();
                        Navigation.PushAsync(new PromoPage(Payload.idCircle));
                    };
                }
                else if (Payload.path == "attivazione" || Payload.path == "dati_catastali" || Payload.path == "certificati_verdi")
                {
                    // These three paths share one handling: the supply detail page is opened with
                    // default options.
                    var supply = ViewModel.CheckSupplyById(Payload);
                    if (supply != null)
                    {
                        customTabBar.ClickSupplyPage();
                        Navigation.PushAsync(new SupplyDetailsPage(supply));
                    }
                }
                else if (Payload.path == "autolettura")
                {
                    InfoPunto supply = null;

                    // With no supply id only the supplies tab is selected. With an id that matches
                    // no supply, nothing happens at all.
                    if (Payload.idFornitura != null && Payload.idFornitura != "")
                    {
                        supply = ViewModel.CheckSupplyById(Payload);
                    }
                    else
                    {
                        customTabBar.ClickSupplyPage();
                    }

                    if (supply != null)
                    {
                        customTabBar.ClickSupplyPage();
                        // The supply id goes in as the third constructor argument.
                        Navigation.PushAsync(new SupplyDetailsPage(supply, null, Payload.idFornitura));
                    }
                }
                else if (Payload.path == "scadenza_cc")
                {
                    // Expiring payment method: the page is pushed without changing the tab.
                    Navigation.PushAsync(new MethodPaymentPage());
                }
                else if (Payload.path == "richiesta")
                {
                    // The case code lets the requests list focus on that request.
                    Navigation.PushAsync(new MyRequestsPage(Payload.caseCode));
                }

                // Cleared whether or not a page was pushed, so a notification acts at most once.
                Payload = null;
            }

            // The URI's content is never read here; its presence alone triggers the push.
            if (DeepLinkURI != null && shouldShowDeepLink)
            {
                Navigation.PushAsync(new MidoriPage());
                shouldShowDeepLink = false;
            }

            if (IsFirstLoad)
            {
                // Awaited in order because InitMidori takes the generated token as input.
                string JsonString = await ViewModel.GenerateJWT();
                await MidoriHelper.InitMidori(JsonString);
                IsFirstLoad = false;
            }

            // Checked on every appearance; while the saved value is non-empty, the notification
            // opens after a one-second wait.
            if (!string.IsNullOrEmpty(SavedEntityInstance.MidoriNotificationReceived))
            {
                await Task.Delay(1000);
                await MidoriHelper.OpenMidoriNotificationReceived();
            }

            // Runs on every appearance, after any navigation above has been started.
            carouselMidori.InitializeData();
            ViewModel.removeLoader();
        }

        public void settingUIHomePage()
        {
            var mainDisplayInfo = DeviceDisplay.MainDisplayInfo;
            // Converts pixels to device-independent units: 1080 px at density 3 gives 360, so the
            // gradient spans the full screen width at a height of 400.
            double width = mainDisplayInfo.Width / mainDisplayInfo.Density;
            rectangleGradient.Rect = new Rect(0, 0, width, 400.0);
        }


        public async void ChangeSupplyAddress(System.Object sender, System.EventArgs e)
        {
            // The overlay appears first, then the frame slides up to offset 0 over 500 ms.
            OverlayAddresses.IsVisible = true;
            await FramePopUpAddrresses.TranslateTo(0, 0, 500);
        }
        public async void HideInfoPopupAddresses(System.Object sender, System.EventArgs e)
        {
            // Reverse order: the frame slides 1000 units down and only then is the overlay hidden,
            // so it stays visible during the animation.
            await FramePopUpAddrresses.TranslateTo(0, 1000, 500);
            OverlayAddresses.IsVisible = false;
        }

        private async void DocumentTapped_GlanceBill(System.Object sender, System.EventArgs e)
        {
            // The tap parameter is the bill. Its document list is scanned and each "Sintesi"
            // document is downloaded in turn; the next two handlers differ only in the type
            // string.
            var tappedBill = (Data0055)((TappedEventArgs)e).Parameter;
            foreach (InvoiceDocList doc in tappedBill.INVOICE_DOC_LIST)
            {
                if (doc.DOC_TYPE == "Sintesi")
                {
                    ViewModel.IsBusy = true;
                    await Utilities.DownloadPDFV2(ViewModel, doc);
                }
            }
        }
        private async void DocumentTapped_DetailsBill(System.Object sender, System.EventArgs e)
        {
            var tappedBill = (Data0055)((TappedEventArgs)e).Parameter;
            foreach (InvoiceDocList doc in tappedBill.INVOICE_DOC_LIST)
            {
                if (doc.DOC_TYPE == "Dettaglio")
                {
                    ViewModel.IsBusy = true;
                    await Utilities.DownloadPDFV2(ViewModel, doc);
                }
            }
        }
        private async void DocumentTapped_CompleteBill(System.Object sender, System.EventArgs e)
        {
            var tappedBill = (Data0055)((TappedEventArgs)e).Parameter;
            foreach (InvoiceDocList doc in tappedBill.INVOICE_DOC_LIST)
            {
                if (doc.DOC_TYPE == "Completo")
                {
                    ViewModel.IsBusy = true;
                    await Utilities.DownloadPDFV2(ViewModel, doc);
                }
            }
        }

        private void MainADVTemplate_Tapped(System.Object sender, System.EventArgs e)
        {
            // A null circle id opens the promo page without a specific circle.
            var ch = new PromoPage(null);
            Navigation.PushAsync(ch);
        }

        private void OfferCard_Tapped(System.Object sender, System.EventArgs e)
        {
            ViewModel.IsBusy = true;
            // The as-cast yields null when the parameter isn't a CMS_Vas.
            var tappedVas = ((TappedEventArgs)e).Parameter as CMS_Vas;
            Navigation.PushAsync(new OfferPage(tappedVas));
            ViewModel.removeLoader();
        }

        private void address_Tapped(System.Object sender, System.EventArgs e)
        {
            var tappedAddress = ((TappedEventArgs)e).Parameter as Address;
            // Marks the tapped address and filters supplies to it; flags on other addresses are
            // left unchanged here.
            tappedAddress.isChecked = true;

            ViewModel.SetSuppliesByAddress(tappedAddress);
        }

        private void RadioButton_CheckedChanged(System.Object sender, CheckedChangedEventArgs e)
        {
            // CheckedChanged fires on both check and uncheck, and only the newly checked button
            // acts.
            var r = sender as RadioButton;
            if (r != null && r.IsChecked)
            {
                // The radio button's Value carries the Address it stands for.
                var tappedAddress = ((RadioButton)sender).Value as Address;
                ViewModel.SetSuppliesByAddress(tappedAddress);
                carouselMidori.InitializeData();

                // The popup closes only after the supplies and the carousel have been updated.
                HideInfoPopupAddresses(sender, e);
            }
        }

        private void supportButton_Tapped(System.Object sender, System.EventArgs e)
        {
            var vm = new NeedHelpPage();
            Navigation.PushAsync(vm);
        }

        public void NotificationButton_Tapped(System.Object sender, System.EventArgs e)
        {
            NotificationPage vm = new NotificationPage();
            this.Navigation.PushAsync(vm);
        }


        public async void Aworld_Tapped(System.Object sender, System.EventArgs e)
        {
            // The JWT is generated on a thread-pool thread and passed as AworldPage's token.
            AworldPage aworld = new AworldPage(await Task.Run(ViewModel.GenerateJWT));
            await Navigation.PushAsync(aworld);
        }

        public async void Fenrelio2PlayInitiative()
        {
            // The cached response's first responseJson element decides the path. A non-empty
            // loyalty list means already enrolled, so the loyalty web view opens; otherwise an
            // active supply is checked before activation. This relies on the response and that
            // element being present.
            if (SavedEntityInstance.FenrelioAPIResponse.Web0060_Response.data.responseJson[0].infoType.loyalty.Count() > 0)
            {
                await LoyaltyActivated("https://loyalty.example/homepage?q=");
            }
            else
            {
                await CheckActiveSupply(false);
            }
        }
        public async void Concorso1000()
        {
            // Same decision as Fenrelio2PlayInitiative, with a different landing URL, an analytics
            // event, and the contest flag passed on.
            if (SavedEntityInstance.FenrelioAPIResponse.Web0060_Response.data.responseJson[0].infoType.loyalty.Count() > 0)
            {
                Utilities.TraceAnalyticsPage("page_vinci1000_ATTIVAZIONE");
                await LoyaltyActivated("https://loyalty.example/concorso?q=");
            }
            else
            {
                await CheckActiveSupply(true);
            }
        }

        public async Task LoyaltyActivated(string url)
        {
            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                // The GUID is fetched through the REST service. On error or a blank GUID no page
                // is shown.
                FenrelioApiBaseResponse<LoyaltyRetrieveGuid> retrieveGUIDResponse = await service.LoyaltyRetrieveGUID();

                if (!retrieveGUIDResponse.Error && !string.IsNullOrWhiteSpace(retrieveGUIDResponse.DataObject.GUID))
                {
                    string GUID = retrieveGUIDResponse.DataObject.GUID;
                    // Pushed on the application's main page navigation, not on this page's.
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new LoyaltyWebViewPage(GUID,url));
                }
            }
        }

        public async Task LoyaltyActivation(bool isConcorso1000)
        {
            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                // An OTP is sent before the OTP web page opens.
                await service.LoyaltySendOtp();
                
                string url = "https://loyalty.example/otp_loyalty";

                if (isConcorso1000)
                {
                    // Adds k=concorso to the query. The URL has no query, so parsing gives an
                    // empty collection and the result ends in "?k=concorso".
                    UriBuilder uriBuilderConcorso1000 = new UriBuilder(url);
                    System.Collections.Specialized.NameValueCollection queryConcorso1000 = HttpUtility.ParseQueryString(uriBuilderConcorso1000.Query);
                    queryConcorso1000["k"] = "concorso";
                    uriBuilderConcorso1000.Query = queryConcorso1000.ToString();
                    url = uriBuilderConcorso1000.ToString();
                    Utilities.TraceAnalyticsPage("page_vinci1000_NOLOYALTY");
                }
                else
                {
                    Utilities.TraceAnalyticsPage("page_LOYALTY_ATTIVAZIONE");
                }

                // Here the URL is the first argument and an empty string the second, the reverse
                // of LoyaltyActivated's (GUID, url) order.
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(new LoyaltyWebViewPage(url, ""));
            }
        }

        private void CardPower2Play_Tapped(System.Object sender, System.EventArgs e)
        {
            // The initiative is built in code; {0} in its URL template is filled with the stored
            // account id.
            CMS_Initiative initiative = new CMS_Initiative { InitiativeType = "power2play", InitiativeUrl = "https://power2play.it/?accountId={0}" };
            GenericInitiative(initiative, new string[] { SavedEntityInstance.Fenrelio_AccountId });
        }

        async void InitiativeCard_Clicked(object sender, System.EventArgs e)
        {
            // The card's Grid is the sender; the CommandParameter of its first gesture recognizer
            // carries the initiative. A missing grid or parameter returns silently.
            var grid = sender as Grid;
            if (grid == null || grid.GestureRecognizers[0] == null)
                return;
            var initiative = (Model.CMS_Initiative)((TapGestureRecognizer)grid.GestureRecognizers[0])?.CommandParameter;
            if (initiative == null)
                return;
            // Each type supplies its own format arguments to GenericInitiative; unknown types use
            // the template with no arguments.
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
                    // Timestamp 60 seconds ahead in yyyyMMddHHmmss form; it is hashed along with
                    // the partner code and shared secret.
                    var date = DateTime.Now.AddSeconds(60).ToString("yyyyMMddHHmmss");
                    var md5string = GetMd5.CreateMD5(partnerCode + date + FenrelioApiConstants.SamsungShopSharedSecret);
                    // Code, timestamp and MD5 hash fill placeholders {0}, {1} and {2} in that
                    // order.
                    GenericInitiative(initiative, new string[] { "Zenvotec", date, md5string });
                    break;
                case "aworld":
                    // This token comes from MidoriViewModel, not from ViewModel.
                    var token = await Task.Run(MidoriViewModel.GenerateJWT);
                    GenericInitiative(initiative, Array.Empty<string>(), token);
                    break;
                default:
                    GenericInitiative(initiative, Array.Empty<string>());
                    break;
            }
        }

        private async Task CheckActiveSupply(bool isConcorso1000)
        {
            // A supply counts as active when its statusAsset is "Active", on any light or gas
            // point. A null user counts as having none.
            bool hasActiveSupply = (SavedEntityInstance.CurrentUserStatic?.LightInfoPunto.Any(x => x.infoPunto.statusAsset == "Active") ?? false)
                || (SavedEntityInstance.CurrentUserStatic?.GasInfoPunto.Any(x => x.infoPunto.statusAsset == "Active") ?? false);
            // With an active supply, OTP activation starts; otherwise the info page opens for the
            // current light supply.
            if (hasActiveSupply)
                await LoyaltyActivation(isConcorso1000);
            else
                await Application.Current.MainPage.Navigation.PushAsync(new Pages.Midori.MidoriInfoPage(SavedEntityInstance.CurrentLightSupply, false, isConcorso1000));
        }

        private async void GenericInitiative(CMS_Initiative initiative, string[] urlParameters, string token = null)
        {
            // Logs "page_" plus the upper-cased type: "aworld" gives "page_AWORLD".
            Utilities.TraceAnalyticsPage("page_" + initiative.InitiativeType.ToUpper());
            // String.Format fills placeholders by position, and extra arguments are ignored; every
            // initiative opens in AworldPage with an optional token.
            string url = String.Format(initiative.InitiativeUrl, urlParameters);
            AworldPage aworld = new AworldPage(token, url);
            await Navigation.PushAsync(aworld);
        }

        public void selectBill_Tapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                // ZCOMP is reformatted in place. Split on spaces, drop empty and "-" tokens,
                // rejoin each word with a trailing space, and insert "- " after the second word.
                var selectedBill = (Data0055)((TappedEventArgs)e).Parameter;

                // "Luce  Casa - Roma" yields Luce, Casa, Roma: i=0 gives "Luce ", i=1 gives "Luce
                // Casa - ", i=2 gives "Luce Casa - Roma ". Reapplying gives the same text because
                // "-" is stripped first.
                string[] words = selectedBill.ZCOMP.Split(' ').Where(s => s != "" && s != "-").ToArray();
                selectedBill.ZCOMP = "";
                for (var i = 0; i < words.Length; i++)
                {
                    selectedBill.ZCOMP += words[i] + " ";
                    if (i == 1)
                    {
                        selectedBill.ZCOMP += "- ";
                    }
                }

                ViewModel.SelectedBill = selectedBill;

                DetailsBillOverlay.IsVisible = true;
                // The popup frame slides up once the selected bill is set, so its bindings show
                // that bill.
                FrameDetailsBillPopUp.TranslateTo(0, 0, 500);
            }
            catch (Exception)
            {
                // Any exception, such as a null ZCOMP or a parameter of another type, shows the
                // generic error.
                Utilities.ShowGenericError(this);
            }
        }

        private async void HidePopupDetailsBill(System.Object sender, System.EventArgs e)
        {
            await FrameDetailsBillPopUp.TranslateTo(0, 1000, 500);
            DetailsBillOverlay.IsVisible = false;
        }

        private void LightSupplyTapped(System.Object sender, System.EventArgs e)
        {
            // The tapped supply tile carries its supply point in SupplyObj.
            SupplyDetailsPage supplyDetailPage = new SupplyDetailsPage(((SupplyButtonTemplateWeb)sender).SupplyObj as InfoPunto);
            Navigation.PushAsync(supplyDetailPage);
        }

        public void GasSupplyTapped(System.Object sender, System.EventArgs e)
        {
            SupplyDetailsPage supplyDetailPage = new SupplyDetailsPage(((SupplyButtonTemplateWeb)sender).SupplyObj as InfoPunto);
            Navigation.PushAsync(supplyDetailPage);
        }

        private async void ShowInfoModal(System.Object sender, System.EventArgs e)
        {
            // Shows the logout confirmation sheet, which uses the same overlay-then-slide pattern.
            overlayConfimLogOut.IsVisible = true;
            await FramePopUpLogOut.TranslateTo(0, 0, 500);
        }
        private async void HidePopupLogOut(System.Object sender, System.EventArgs e)
        {
            await FramePopUpLogOut.TranslateTo(0, 1000, 500);
            overlayConfimLogOut.IsVisible = false;
        }

        //NAVIGAZIONI PAGINA PROFILO

        private void TapSettings(System.Object sender, System.EventArgs e)
        {
            var vm = new SettingsPage();
            Navigation.PushAsync(vm);
        }
        private void TapFriend(System.Object sender, System.EventArgs e)
        {
            var vm = new PromoPage(null);
            Navigation.PushAsync(vm);
        }
        private void TapSupport(System.Object sender, System.EventArgs e)
        {
            var vm = new SupportPage();
            Navigation.PushAsync(vm);
        }

        private void TapPrivacy(System.Object sender, System.EventArgs e)
        {
            var vm = new InfoPrivacyPage(false);
            Navigation.PushAsync(vm);
        }


        private async void logOut_Clicked(System.Object sender, System.EventArgs e)
        {
            ViewModel.IsBusy = true;
            // Stored login data is cleared before the main page is replaced.
            Settings.removeLastLoginData();
            ViewModel.removeLoader();
            // A fresh navigation stack rooted at AccessPage replaces the main page, so back
            // navigation can't return here.
            NavigationPage guestNP = new NavigationPage(new AccessPage());
            Application.Current.MainPage = guestNP;
        }

        public async Task OpenBrowser(Uri uri)
        {
            try
            {
                // Opens in the system-preferred browser; any exception is swallowed and nothing is
                // shown.
                await Browser.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception)
            {
                // An unexpected error occured. No browser may be installed on the device.
            }
        }

        private void ShowCarouselMidoriPopup(object sender, EventArgs e)
        {
            // The overlay and the frame are both made visible before the slide;
            // HideCarouselMidoriPopup collapses them only after sliding back.
            DetailsPopupOverlay.IsVisible = true;
            FrameDetailsPopUp.IsVisible = true;
            FrameDetailsPopUp.TranslateTo(0, 0, 500);
        }

        private async void HideCarouselMidoriPopup(object sender, EventArgs e)
        {
            await FrameDetailsPopUp.TranslateTo(0, 1000, 500);
            DetailsPopupOverlay.IsVisible = false;
            FrameDetailsPopUp.IsVisible = false;
        }
    }
}
