/*
 * Runs the app's startup sequence behind the splash screen and decides where the user lands. The
 * constructor stores the notification payload and deep link, then starts an async loader. The
 * loader clears saved tokens, checks connectivity, gets an API token, downloads app parameters and
 * CMS content into the shared SavedEntityInstance store, and checks the maintenance state and app
 * version. The version check in DownloadResources sets BlockVersion, which the loader reads
 * afterwards to choose between the update popup and the automatic login. CheckIsLogged then
 * replaces the application's main page with either the main container or the access page.
 */
using Microsoft.AppCenter.Analytics;
using Newtonsoft.Json;
using Plugin.Connectivity;
using CalbeVio.Helpers;
using CalbeVio.Model;
using CalbeVio.Models;
using CalbeVio.Models.AppApiResponse;
using CalbeVio.Models.Notifications;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.FenrelioApiService;
using CalbeVio.FenrelioApiService.Responses;
using CalbeVio.Utility;
using CalbeVio.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static CalbeVio.Controls.StatusBar;

namespace CalbeVio.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SplashPage : BaseContentPage
    {
        /// <summary>
        /// Notification data from the constructor, passed on to MainContainerPage when automatic
        /// login succeeds.
        /// </summary>
        public NotificationPayload Payload { get; set; }
        /// <summary>
        /// Static, so it is shared by every SplashPage instance; each constructor call overwrites
        /// it, even with null.
        /// </summary>
        public static Uri DeepLinkURI { get; set; }
        /// <summary>
        /// Created with the page and used as BindingContext; it holds the popup texts and version
        /// values filled during startup.
        /// </summary>
        public SplashViewModel ViewModel = new SplashViewModel();
        /// <summary>
        /// Set to true by DownloadResources when the installed version is not among the started
        /// versions, and read afterwards by InitialLoading.
        /// </summary>
        public bool BlockVersion = false;

        /// <summary>
        /// Both arguments are optional and are stored before loading starts, so the deep link and
        /// payload are in place before any navigation.
        /// </summary>
        public SplashPage(NotificationPayload payload = null, Uri deepLinkURI = null)
        {
            DeepLinkURI = deepLinkURI;
            Payload = payload;

            // Not awaited: the async void loader runs on after the constructor returns, and its
            // exceptions are not returned to this caller.
            InitialLoading();
        }

        /// <summary>
        /// Steps run in a fixed order: clear tokens, bind and build the view, log in to the API,
        /// download resources, then either show a popup or attempt automatic login. Nothing runs
        /// past the connectivity check when there is no connection.
        /// </summary>
        private async void InitialLoading()
        {

            // The theme is read before InitializeComponent builds the view.
            ViewModel.GetAppTheme();

            //Flush di tutti i token
            SavedEntityInstance.Fenrelio_APIToken = "";
            // Each saved token expires now, so code that checks expiration sees no valid token
            // until a login sets new values.
            SavedEntityInstance.Fenrelio_AccountId = "";
            SavedEntityInstance.Fenrelio_APITokenExpiration = DateTime.Now;
            SavedEntityInstance.APIToken = "";
            SavedEntityInstance.APITokenExpiration = DateTime.Now;
            // Both collections are filled from the view model before InitializeComponent, so the
            // page starts with them already set.
            SavedEntityInstance.ZenvotecResources = ViewModel.GetAxpolabels();
            SavedEntityInstance.SupportSections = ViewModel.getSupportSections();

            // The binding context is set before InitializeComponent, so XAML bindings resolve
            // against this view model from the start.
            BindingContext = ViewModel;
            InitializeComponent();

            // Without a connection the loader only shows the connectivity layer and goes no
            // further: no login, download or navigation happens.
            if (DoIHaveInternet())
            {

                // Awaited before DownloadResources, so APIToken and its expiration are set before
                // the resource request is made.
                await DoAPI_DGI_Login();

                // Must finish before the BlockVersion check below, because this call is what sets
                // BlockVersion.
                await DownloadResources();

                Utilities.TraceAnalyticsPage("page_SPLASH", null);

                // Maintenance is checked first, so during maintenance neither the update popup nor
                // automatic login runs.
                if (await ViewModel.CheckSystemUnderMaintenance())
                {
                    ShowPopupSystemUnderMaintenance();
                }
                else if (BlockVersion == false)
                {
                    //Gestione autologin
                    CheckIsLogged();
                }
                else
                {
                    // The update popup stays up; no navigation happens from this branch.
                    ShowPopUPErrorVersion();
                }

            }
            else
            {
                // Only the connectivity layer is shown; nothing here retries the startup sequence.
                InternetConnectionLayer.IsVisible = true;
            }
        }

        /// <summary>
        /// Returns true only when the login reply has status 200, its first responseJson entry has
        /// result "OK" and code "900", and the Web0060 data comes back non-null. The generic error
        /// is shown only for a null reply or a non-200 status; the other failure paths return false
        /// without it.
        /// </summary>
        private async Task<bool> autoLogin(string username, string password)
        {
            // The company value comes from the downloaded parameters, so this relies on
            // DownloadResources having run first.
            var company = ParameterHelper.GetParameteryKey("company");

            FenrelioApiLoginResponse resultLogin = new FenrelioApiLoginResponse();

            ServiceRequest_Login request = new ServiceRequest_Login()
            {
                username = username,
                password = password,
                company = company
            };


            // The service is disposed as soon as the login call returns; only its DataObject is
            // kept.
            using (FenrelioApiRestService service = new FenrelioApiRestService())
            {
                resultLogin = (await service.DoLogin(request))
                .DataObject;
            }

            if (resultLogin != null)
            {
                if (resultLogin.statusCode == 200)
                {

                    // Only the first responseJson entry is read; other entries are ignored.
                    if (resultLogin.data.responseJson[0] != null)
                    {
                        if (resultLogin.data.responseJson[0].result == "OK" && resultLogin.data.responseJson[0].code == "900")
                        {

                            // The credentials that just worked are stored again, so the next
                            // startup can repeat the automatic login with them.
                            Settings.LastLogin = username;
                            Settings.LastPwdMD5 = password;

                            SavedEntityInstance.Fenrelio_AccountId = resultLogin.data.responseJson[0].accountId;
                            SavedEntityInstance.Fenrelio_APICompany = resultLogin.data.responseJson[0].company;
                            SavedEntityInstance.FenrelioAPIResponse.loginResponse = resultLogin;
                            // The account id, company, full reply and access token are saved
                            // before the Web0060 request, which follows straight after.
                            SavedEntityInstance.Fenrelio_LOGIN_APIToken = resultLogin.token.access_token;

                            // Unlike the Web0055 and promo data below, this result is required: a
                            // null value makes the login fail.
                            Web0060Response resultWeb0060 = await ViewModel.GetWeb0060Data();

                            if (resultWeb0060 != null)
                            {
                                SavedEntityInstance.FenrelioAPIResponse.Web0060_Response = resultWeb0060;
                                //Verifica response
                                foreach (Responsejson0060 saved in resultWeb0060.data.responseJson)
                                {
                                    // The loop only writes each loyalty entry's account id, points
                                    // balance, date and id to the console; it changes no state.
                                    foreach (var loyaltyInfo in saved.infoType.loyalty)
                                    {
                                        Console.WriteLine("WEB_0060 RESPONSE");
                                        Console.WriteLine($"Account ID: {saved.accountId}");
                                        Console.WriteLine($"Points Balance: {loyaltyInfo.pointsBalance}");
                                        Console.WriteLine($"Last Modified Date: {loyaltyInfo.lastModifiedDate}");
                                        Console.WriteLine($"ID: {loyaltyInfo.id}");
                                        Console.WriteLine();
                                    }
                                }
                            }
                            else
                            {
                                return false;
                            }

                            if (SavedEntityInstance.FenrelioAPIResponse.Web0060_Response != null)
                            {
                                // The current user is built from the Web0060 data stored just
                                // above.
                                SavedEntityInstance.CurrentUserStatic = ViewModel.GetCurrentUser(resultWeb0060);
                            }

                            // Optional: a null result is skipped, and the login still succeeds.
                            Web0055Response resultWeb0055 = await ViewModel.GetWeb0055Data();

                            if (resultWeb0055 != null)
                            {
                                SavedEntityInstance.FenrelioAPIResponse.Web0055_Response = resultWeb0055;
                            }

                            // Optional as well; a null promo response leaves the earlier saved
                            // value in place.
                            CalbeVio.FenrelioApiService.Responses.UserPromoResponse promoResponse = await ViewModel.getUserPromo();
                            if (promoResponse != null)
                                SavedEntityInstance.FenrelioAPIResponse.UserPromoResponse = promoResponse;

                            // Runs last, once the login, account and promo data are all saved.
                            ViewModel.UserInitialSetting();

                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // A non-200 status shows the generic error before returning false.
                    Utilities.ShowGenericError(this);
                    return false;
                }
            }
            else
            {
                Utilities.ShowGenericError(this);
                return false;
            }
        }
        /// <summary>
        /// The overlay is shown first, then the frame slides to offset 0,0 over 500 ms.
        /// </summary>
        public async void ShowPopUPErrorVersion()
        {
            OverlayVersion.IsVisible = true;
            await FramePopUpVersion.TranslateTo(0, 0, 500);
        }
        /// <summary>
        /// The title and description are set from translated keys before the overlay is shown and
        /// the frame slides in over 500 ms.
        /// </summary>
        public async void ShowPopupSystemUnderMaintenance()
        {


            popUpSystemUnderMaintenanceTitle.Text = TranslateHelper.GetTranslateByKey("Lbl_Splash_SystemUnderMaintenance_Title");
            popUpSystemUnderMaintenanceDescription.Text = TranslateHelper.GetTranslateByKey("Lbl_Splash_SystemUnderMaintenance_Description");


            OverlaySystemUnderMaintenance.IsVisible = true;
            await FramePopUpSystemUnderMaintenance.TranslateTo(0, 0, 500);
        }

        /// <summary>
        /// Event handler for the update button. The store key is chosen from the runtime platform;
        /// on a platform other than Android or iOS the link stays an empty string.
        /// </summary>
        private async void goToStore(object sender, EventArgs e)
        {

            string storeLink = "";
            // The two checks are separate ifs, but only one can match a given platform string.
            if (Device.RuntimePlatform == "Android")
            {
                storeLink = ParameterHelper.GetParameteryKey("store-droid");
            }

            if (Device.RuntimePlatform == "iOS")
            {
                storeLink = ParameterHelper.GetParameteryKey("store-apple");
            }
            await Browser.OpenAsync(storeLink, BrowserLaunchMode.External);
        }
        /// <summary>
        /// Called only when no maintenance is active and the version is not blocked. A null stored
        /// login goes straight to the access page; otherwise an automatic login is tried, and a
        /// failure also leads to the access page.
        /// </summary>
        private async void CheckIsLogged()
        {

            if (Settings.LastLogin != null)
            {
                if (await autoLogin(Settings.LastLogin, Settings.LastPwdMD5))
                {
                    if (SavedEntityInstance.FenrelioAPIResponse.Web0060_Response != null)
                    {
                        // Replacing MainPage with a new NavigationPage discards the splash page's
                        // navigation stack; the payload and deep link go on to the main container.
                        Application.Current.MainPage = new NavigationPage(new MainContainerPage(Payload, DeepLinkURI));
                    }

                    // This pops the stack of the navigation object the splash page holds, which
                    // may no longer be the current main page.
                    await Navigation.PopToRootAsync(true);
                }
                else
                {
                    Application.Current.MainPage = new NavigationPage(new AccessPage());
                    await Navigation.PopToRootAsync(true);
                }
            }
            else
            {
                Application.Current.MainPage = new NavigationPage(new AccessPage());
                await Navigation.PopToRootAsync(true);
            }
        }

        #region Methods
        /// <summary>
        /// Waits for the logo to finish scaling over 1000 ms before requesting the API token.
        /// </summary>
        private async Task DoAPI_DGI_Login()
        {
            await logoSVG.ScaleTo(1, 1000);

            // The reply is used without a null check, so a null login reply makes the next line
            // throw.
            LoginResponse loginResponse = await ViewModel.DoAPILogin();

            SavedEntityInstance.APIToken = loginResponse.access_token;
            DateTime dateTime = DateTime.Now;
            dateTime = dateTime.AddSeconds(loginResponse.expires_in);
            // The saved expiration is 60 seconds early. Example: expires_in 3600 gives now plus
            // 3540 seconds, so the token is treated as expired a minute before the server expires
            // it.
            SavedEntityInstance.APITokenExpiration = dateTime.AddSeconds(-60);
        }
        /// <summary>
        /// Downloads parameters and CMS content, turns the cached JSON strings into the shared CMS
        /// lists, and runs the version check that sets BlockVersion. When the response is null,
        /// only the empty lists remain and BlockVersion keeps its value.
        /// </summary>
        private async Task DownloadResources()
        {
            // These empty instances are replaced by the deserialized values below when the
            // response is present.
            var cachedLanguages = new ResponseCMSVersionLanguages();
            var cachedLabels = new Response_CMS_Labels();
            var cachedCmsStatus = new Response_CMS_Status();
            var cachedVasPoints = new Response_CMS_VasPoints();
            var cachedVas = new Response_CMS_Vas();
            var cachedSupportData = new Response_CMS_SupportData();
            var cachedLinks = new Response_CMS_Links();

            // Each list is replaced by a new one, so running startup again does not add to entries
            // from a previous run.
            SavedEntityInstance.CMSLanguages = new List<CMS_Language>();
            SavedEntityInstance.CMSLabels = new List<CMS_Label>();
            SavedEntityInstance.CMSStatus = new List<CMS_Status>();
            SavedEntityInstance.CMSVasPoints = new List<CMS_VasPoints>();
            SavedEntityInstance.CMSVas = new List<CMS_Vas>();
            SavedEntityInstance.CMSSupportData = new List<CMS_SupportData>();
            SavedEntityInstance.CMSLinks = new List<CMS_Link>();
            SavedEntityInstance.CMSInitiatives = new List<CMS_Initiative>();
            SavedEntityInstance.CMSPromos = new List<CMS_Promo>();

            GetAllResourcesResponse appResourceResponse = await ViewModel.GetAllResources();

            if (appResourceResponse != null)
            {
                SavedEntityInstance.Parameters = new List<Parameter>();
                // All parameters from the response are copied into a new list, replacing any
                // earlier set.
                SavedEntityInstance.Parameters.AddRange(appResourceResponse.Parameters);

                // The "label-version" parameter is the format string, and AppVersion fills its {0}
                // placeholder.
                ViewModel.AppVersionString = string.Format(ParameterHelper.GetParameteryKey("label-version"), ViewModel.AppVersion);


                SavedEntityInstance.AppVersions = appResourceResponse.AppVersions;
                SavedEntityInstance.LangCode = ParameterHelper.GetParameteryKey("cms-default-language");
                SavedEntityInstance.CMSResourceUrlAppIcon = ParameterHelper.GetParameteryKey("cms-resource-appicon");


                // The API base comes from the CALBEVIO_SERVER environment variable or a built-in
                // default, and "{0}" is added so an endpoint path can later be formatted into it.
                var api = (Environment.GetEnvironmentVariable("CALBEVIO_SERVER") ?? "https://portal.example/") + "{0}";
                var sso = ParameterHelper.GetParameteryKey("sso-url");
                FenrelioApiConstants.ApiUrl = api;
                FenrelioApiConstants.SsoUrl = sso;


                // These deserializations have no try/catch, so malformed JSON in any of them
                // throws out of this method.
                cachedLanguages = JsonConvert.DeserializeObject<ResponseCMSVersionLanguages>(appResourceResponse.CachedLanguages);


                cachedLabels = JsonConvert.DeserializeObject<Response_CMS_Labels>(appResourceResponse.CachedLabels);


                cachedCmsStatus = JsonConvert.DeserializeObject<Response_CMS_Status>(appResourceResponse.CachedCmsStatus);


                cachedVasPoints = JsonConvert.DeserializeObject<Response_CMS_VasPoints>(appResourceResponse.CachedVasPoints);


                cachedVas = JsonConvert.DeserializeObject<Response_CMS_Vas>(appResourceResponse.CachedVas);


                cachedSupportData = JsonConvert.DeserializeObject<Response_CMS_SupportData>(appResourceResponse.CachedSupportData);
                cachedLinks = JsonConvert.DeserializeObject<Response_CMS_Links>(appResourceResponse.CachedLinks);

                Response_CMS_Initiatives initiativesCMS = new Response_CMS_Initiatives();
                try
                {
                    // A failure here is caught and leaves the empty instance created just above.
                    initiativesCMS = JsonConvert.DeserializeObject<Response_CMS_Initiatives>(appResourceResponse.CachedInitiatives);
                }
                catch (Exception ex)
                {
                }

                Response_CMS_Promos promosCMS = new Response_CMS_Promos();
                try
                {
                    // As with initiatives, a failure leaves the empty promo instance.
                    promosCMS = JsonConvert.DeserializeObject<Response_CMS_Promos>(appResourceResponse.CachedPromos);
                }
                catch (Exception ex)
                {
                }

                //lingue
                foreach (var lang in cachedLanguages.space.language_codes)
                {
                    // One CMS_Language is added for each language code listed in the cached space.
                    CMS_Language language = new CMS_Language();
                    language.lang = lang;
                    SavedEntityInstance.CMSLanguages.Add(language);
                }

                //label
                foreach (var item in cachedLabels.stories)
                {
                    // Only the name, slug, language and label text of each story are kept.
                    CMS_Label label = new CMS_Label();
                    label.name = item.name;
                    label.slug = item.slug;
                    label.lang = item.lang;
                    label.LabelValue = item.content.LabelValue;
                    SavedEntityInstance.CMSLabels.Add(label);
                }

                //link
                foreach (var item in cachedLinks.stories)
                {
                    CMS_Link linkCMS = new CMS_Link();
                    linkCMS.name = item.name;
                    linkCMS.slug = item.slug;
                    linkCMS.lang = item.lang;
                    linkCMS.Url = item.content.Url;
                    linkCMS.Text = item.content.Text;
                    SavedEntityInstance.CMSLinks.Add(linkCMS);
                }

                //status
                foreach (var item in cachedCmsStatus.stories)
                {
                    CMS_Status status = new CMS_Status();
                    status.name = item.name;
                    status.slug = item.slug;
                    status.lang = item.lang;
                    status.StatusType = item.content.StatusType;
                    status.StatusCode = item.content.StatusCode;
                    status.StatusValue = item.content.StatusValue;
                    SavedEntityInstance.CMSStatus.Add(status);
                }

                //vas points
                foreach (var item in cachedVasPoints.stories)
                {
                    CMS_VasPoints points = new CMS_VasPoints();
                    points.uuid = item.uuid;
                    points.name = item.name;
                    points.slug = item.slug;
                    points.lang = item.lang;
                    points.VasPointText = item.content.VasPointText;
                    // Only the image file name is kept, not the image object.
                    points.VarPointImage_Url = item.content.VarPointImage.filename;
                    SavedEntityInstance.CMSVasPoints.Add(points);
                }


                //vas
                foreach (var item in cachedVas.stories.OrderByDescending(x => x.created_at))
                {
                    CMS_Vas vas = new CMS_Vas();
                    vas.name = item.name;
                    vas.slug = item.slug;
                    vas.lang = item.lang;
                    vas.VasType = item.content.VasType;
                    vas.VasPrice = item.content.VasPrice;
                    vas.VasPriceMonth = item.content.VasPriceMonth;
                    vas.VasPriceCurrency = item.content.VasPriceCurrency;
                    vas.VasDiscountedPriceCurrency = item.content.VasDiscountedPriceCurrency;
                    // Always false here, whatever the CMS content holds.
                    vas.VasGreenEmbedded = false;
                    vas.VasTitle = item.content.VasTitle;
                    vas.VasSubtitle = item.content.VasSubtitle;
                    vas.VasHTop = item.content.VasHTop;
                    vas.VasPTop = item.content.VasPTop;
                    vas.VasHBottom = item.content.VasHBottom;
                    vas.VasPBottom = item.content.VasPBottom;
                    vas.VasBigImage_Url = item.content.VasBigImage.filename;

                    var pointlist = item.content.VasPoints;
                    vas.VasPoints = new List<CMS_VasPoints>();
                    // Point ids are matched by uuid against CMSVasPoints, which must already be
                    // filled by the loop above; ids with no match are skipped.
                    foreach (var id in pointlist)
                    {
                        var ponti = SavedEntityInstance.CMSVasPoints.FirstOrDefault(x => x.uuid == id);
                        if (ponti != null)
                        {
                            vas.VasPoints.Add(ponti);
                        }
                    }
                    SavedEntityInstance.CMSVas.Add(vas);
                }

                // Support entries keep their key, parent key, type and value as given, in the
                // order the stories arrive.
                foreach (var item in cachedSupportData.stories)
                {
                    CMS_SupportData support = new CMS_SupportData();
                    support.uuid = item.uuid;
                    support.name = item.name;
                    support.slug = item.slug;
                    support.lang = item.lang;
                    support.SupportKey = item.content.SupportKey;
                    support.SupportParentKey = item.content.SupportParentKey;
                    support.SupportType = item.content.SupportType;
                    support.SupportValue = item.content.SupportValue;
                    SavedEntityInstance.CMSSupportData.Add(support);
                }

                //initiatives
                if (initiativesCMS.stories.Count > 0)
                {
                    // Initiatives are ordered by InitiativeOrder and kept when the start date is
                    // today or earlier and the end date, if present, is today or later. A null
                    // start date makes the comparison false, so that item is dropped; a null end
                    // date sets no limit.
                    foreach (var item in initiativesCMS.stories.OrderBy(x => x.content.InitiativeOrder).Where(x => (x.content.InitiativeDateStart?.Date <= DateTime.Now.Date) && (x.content.InitiativeDateEnd != null ? x.content.InitiativeDateEnd?.Date >= DateTime.Now.Date : true)))
                    {
                        // Dots are removed from the installed version string: "1.2.3" becomes 123.
                        // If parsing fails, the value stays 0, and only initiatives with version 0
                        // or lower pass.
                        int.TryParse(AppInfo.VersionString.Replace(".", ""), out int tempVersion);
                        // An initiative is shown only when its minimum app version is at or below
                        // the installed one, compared as these dotless numbers.
                        if (item.content.InitiativeAppVersion <= tempVersion)
                        {
                            CMS_Initiative initiative = new CMS_Initiative();
                            initiative.uuid = item.uuid;
                            initiative.name = item.name;
                            initiative.slug = item.slug;
                            initiative.lang = item.lang;
                            initiative.InitiativeTitle = item.content.InitiativeTitle;
                            initiative.InitiativeSubTitle = item.content.InitiativeSubTitle;
                            initiative.InitiativeType = item.content.InitiativeType;
                            initiative.InitiativeButtonText = item.content.InitiativeButtonText;
                            // A missing big image gives a null file name instead of throwing.
                            initiative.InitiativeBigImage = item.content.InitiativeBigImage?.filename;
                            initiative.InitiativeUrl = item.content.InitiativeUrl;

                            SavedEntityInstance.CMSInitiatives.Add(initiative);
                        }
                    }
                }

                //Promos
                if (promosCMS.stories.Count > 0)
                {
                    // Promos are added in the order they arrive, with no date or version filter.
                    foreach (var item in promosCMS.stories)
                    {
                        CMS_Promo promo = new CMS_Promo();
                        promo.uuid = item.uuid;
                        promo.name = item.name;
                        promo.slug = item.slug;
                        promo.lang = item.lang;
                        promo.PromoTitle = item.content.PromoTitle;
                        promo.PromoShortDescription = item.content.PromoShortDescription;
                        promo.PromoLongDescription = item.content.PromoLongDescription;
                        promo.PromoTermsAndConditionsLink = item.content.PromoTermsAndConditionsLink;

                        SavedEntityInstance.CMSPromos.Add(promo);
                    }
                }

                //Controllo version app
                bool isUpdated = false;
                string lastWorkingVersion = "";
                // An empty version list leaves isUpdated false, so the version below gets blocked.
                if (SavedEntityInstance.AppVersions.Count == 0)
                {
                    isUpdated = false;
                }
                if (SavedEntityInstance.AppVersions.Count > 0)
                {
                    foreach (var appVersion in SavedEntityInstance.AppVersions)
                    {
                        // Versions are read in list order, and each one already started (UTC)
                        // overwrites lastWorkingVersion. With 1.0 and 1.1 started and 1.2 in the
                        // future, the result is 1.1; an installed 1.0 still counts as updated
                        // because it matches a started entry.
                        if (DateTime.UtcNow > appVersion.StartDate)
                        {
                            lastWorkingVersion = appVersion.Version;
                            if (appVersion.Version == ViewModel.AppVersion)
                            {
                                isUpdated = true;
                            }
                        }
                    }
                }

                // The popup texts are set whether or not the version is blocked; the title shows
                // the last started version in brackets.
                ViewModel.TitlePopUp = TranslateHelper.GetTranslateByKey("Lbl_Splash_New_Vers") + " [ " + lastWorkingVersion + " ] ";
                ViewModel.ButtonTitlePopUp = TranslateHelper.GetTranslateByKey("Lbl_Splash_Store_Button");

                if (isUpdated == false)
                {
                    // Read back in InitialLoading to show the update popup instead of logging in;
                    // NewVersion gets the same last started version, or an empty string if none
                    // has started.
                    BlockVersion = true;
                    ViewModel.NewVersion = lastWorkingVersion;
                }
            }
        }
        #endregion
    }
}
