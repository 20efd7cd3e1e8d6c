/*
 * Runs a loyalty dashboard page. The constructor binds the view model, fills a list with four
 * translated question-card titles and starts an asynchronous load. LoadPageIOS awaits Refresh0060,
 * then reads the result from the shared SavedEntityInstance store. InizializeEnergyUI uses that
 * result to switch between a subscribe layout and a registered layout that shows the points
 * balance. A "RefreshDataLoyalty" message repeats the same refresh-and-redraw path, while taps on
 * cards, the green banner and the info icons push other pages or slide a detail popup in and out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Plugin.Connectivity;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;
using CalbeVio.Controls;
using CalbeVio.FenrelioApiService;
using CalbeVio.Utility;
using CalbeVio.Helpers;
using CalbeVio.Models;
using CalbeVio.Services;
using CalbeVio.Models.FenrelioApiResponses;

namespace CalbeVio.Pages.Midori
{
    public partial class MidoriPage : BaseContentPage
    {
        private bool gotInfoInInit;
        /// <summary>
        /// Serves as the BindingContext, and its IsBusy flag is raised and lowered around each
        /// load.
        /// </summary>
        private readonly MidoriViewModel midoriViewModel = new MidoriViewModel();
        private bool hasActive;
        /// <summary>
        /// Holds the data section of the last 0060 response, and InizializeEnergyUI reads it, so it
        /// must be assigned before that method runs.
        /// </summary>
        Web0060Data Web0060ResponseData;
        /// <summary>
        /// Stays an empty string when the user has no loyalty entry or when LoyaltyRetrieveGUID
        /// reports an error.
        /// </summary>
        string currentGUID = "";

        public MidoriPage()
        {
            BindingContext = midoriViewModel;
            // Busy starts true before the view is built and is only cleared at the end of
            // LoadPageIOS or InizializeEnergyUI.
            midoriViewModel.IsBusy = true;
            InitializeComponent();

            // Remove the padding on the header container cause has no secure margin for iOS devices
            if (Device.RuntimePlatform == "Android")
            {
                HeaderGrid.Margin = new Thickness(20, 35, 20, 0);
                PointsValue.Margin = new Thickness(0, 0, 0, 5);
            }
            // The items are plain strings, and element_Tapped matches taps against the same
            // translated titles, so both places must use the same keys.
            list.ItemTemplate = CreateWidgetItemTemplate();
            list.ItemsSource = new List<string>
            {
                TranslateHelper.GetTranslateByKey("Lbl_Midori_Question_Card_1_Title"), 
                TranslateHelper.GetTranslateByKey("Lbl_Midori_Question_Card_2_Title"), 
                TranslateHelper.GetTranslateByKey("Lbl_Midori_Question_Card_3_Title"), 
                TranslateHelper.GetTranslateByKey("Lbl_Midori_Question_Card_4_Title")
            };

            Utilities.TraceAnalyticsPage("page_FENRELIO_PLAY", null);

            // LoadPageIOS is async void, so the constructor returns before any data has arrived
            // and the caller sees no exceptions from it.
            LoadPageIOS();
        }

        public async void LoadPageIOS()
        {
            await midoriViewModel.Refresh0060();
            // Read from the shared store after the await, because Refresh0060 leaves the response
            // there rather than returning it.
            Web0060ResponseData = SavedEntityInstance.FenrelioAPIResponse.Web0060_Response.data;

            InitializeMidoriMicroapp();
            carouselMidori.InitializeData();

            gotInfoInInit = true;
            // Also async void and not awaited, so the IsBusy reset below can run while the GUID
            // request is still pending; InizializeEnergyUI clears IsBusy again when it finishes.
            InizializeEnergyUI();


            // Any sender posting "RefreshDataLoyalty" with an object sender makes the page refetch
            // 0060 and redraw the points section.
            MessagingCenter.Subscribe<object>(this, "RefreshDataLoyalty", async (sender) =>
            {
                await midoriViewModel.Refresh0060();
                Web0060ResponseData = SavedEntityInstance.FenrelioAPIResponse.Web0060_Response.data;
                gotInfoInInit = true;
                InizializeEnergyUI();
                midoriViewModel.IsBusy = false;
            });

            midoriViewModel.IsBusy = false;
        }

        private async void InizializeEnergyUI()
        {
            midoriViewModel.IsBusy = true;
            // Only the first responseJson entry is used, so the response is expected to hold at
            // least one element.
            var DashboardResponse = Web0060ResponseData.responseJson[0].infoType;
            // An empty loyalty list means the user is not subscribed: the gradient subscribe
            // button and the start-now section are shown.
            if (DashboardResponse.loyalty.Count() == 0)
            {
                AccessButton.Style = (Style)Application.Current.Resources["GradientButton"];
                AccessButton.Text = TranslateHelper.GetTranslateByKey("Lbl_Midori_Subscribe_Button_Text");
                EnergyCoachSection.IsVisible = true;
                NotRegisteredLabel.IsVisible = true;
                RegisteredLayout.IsVisible = false;
                StartNowLayout.IsVisible = true;
            }
            else
            {
                // New way to update points
                using (FenrelioApiRestService service = new FenrelioApiRestService())
                {
                    // The GUID is fetched before the points are drawn, so the UI update waits for
                    // this request.
                    var response = await service.LoyaltyRetrieveGUID();
                    if (!response.Error)
                    {
                        currentGUID = response.DataObject.GUID;
                    }
                }
                // Uses the first loyalty entry only; for example, a pointsBalance of 120 is shown
                // as "120".
                PointsValue.Text = DashboardResponse.loyalty[0].pointsBalance.ToString();
                AccessButton.Text = TranslateHelper.GetTranslateByKey("Lbl_Midori_Subscribed_Button_Text");
                EnergyCoachSection.IsVisible = false;
                NotRegisteredLabel.IsVisible = false;
                RegisteredLayout.IsVisible = true;
                StartNowLayout.IsVisible = false;
            }
            midoriViewModel.IsBusy = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        private async void InitializeMidoriMicroapp()
        {
        }

        private async void AccessLoyaltyArea(object sender, EventArgs e)
        {
            gotInfoInInit = false;
            midoriViewModel.IsBusy = true;

            // A fresh MainContainerPage is created only to call Fenrelio2PlayInitiative, and it is
            // not pushed onto the navigation stack here.
            var mainContainerPage = new MainContainerPage();
            mainContainerPage.Fenrelio2PlayInitiative();
            midoriViewModel.IsBusy = false;
        }

        public async void Midori_Green_Tapped(object sender, EventArgs e)
        {
            Utilities.TraceAnalyticsPage("page_AWORLD", null);
            gotInfoInInit = false;
            // GenerateJWT runs on a thread-pool thread, and the resulting token is handed to the
            // AworldPage constructor.
            var jwt = await Task.Run<string>(() => midoriViewModel.GenerateJWT());
            var aworldPage = new Pages.Aworld.AworldPage(jwt);
            await Navigation.PushAsync(aworldPage);
        }

        #region NAVIGATE TO PAGES BY CARD TAPPED
        private void element_Tapped(object sender, EventArgs e)
        {
            gotInfoInInit = false;
            // The tap parameter is compared with each card title in order; a match pushes
            // QuestionPage with the matching description and card number 1 to 4, and no match does
            // nothing.
            var tappedTitle = ((TappedEventArgs)e).Parameter;

            if (tappedTitle == TranslateHelper.GetTranslateByKey("Lbl_Midori_Question_Card_1_Title"))
            {
                Navigation.PushAsync(new QuestionPage(tappedTitle.ToString(), TranslateHelper.GetTranslateByKey("Lbl_Midori_Question_Card_1_Description"), 1));
                return;
            }
            if (tappedTitle == TranslateHelper.GetTranslateByKey("Lbl_Midori_Question_Card_2_Title"))
            {
                Navigation.PushAsync(new QuestionPage(tappedTitle.ToString(), TranslateHelper.GetTranslateByKey("Lbl_Midori_Question_Card_2_Description"), 2));
                return;
            }
            if (tappedTitle == TranslateHelper.GetTranslateByKey("Lbl_Midori_Question_Card_3_Title"))
            {
                Navigation.PushAsync(new QuestionPage(tappedTitle.ToString(), TranslateHelper.GetTranslateByKey("Lbl_Midori_Question_Card_3_Description"), 3));
                return;
            }
            if (tappedTitle == TranslateHelper.GetTranslateByKey("Lbl_Midori_Question_Card_4_Title"))
            {
                Navigation.PushAsync(new QuestionPage(tappedTitle.ToString(), TranslateHelper.GetTranslateByKey("Lbl_Midori_Question_Card_4_Description"), 4));
                return;
            }
            
        }
        #endregion

        private async void CloseDetailPopup_Tapped(object sender, EventArgs e)
        {
            // The popup slides 1000 units down over 500 ms before it is hidden, so the slide stays
            // visible, and scrolling is enabled again.
            await FrameDetailsPopUp.TranslateTo(0, 1000, 500);
            CustomScrollView.IsEnabled = true;
            DetailsPopupOverlay.IsVisible = false;
            FrameDetailsPopUp.IsVisible = false;
        }

        private void ShowConsuptionMonitorInfo_Tapped(object sender, EventArgs e)
        {
            PopupTitle.Text = TranslateHelper.GetTranslateByKey("Lbl_Midori_Popup_1_Title");
            PopupDescription.Text = TranslateHelper.GetTranslateByKey("Lbl_Midori_Popup_1_Description");
            PopupImage.Source = "icon_monitora.png";
            ShowDetailPopup();
        }

        private void ShowRegisterSustainableActionInfo_Tapped(object sender, EventArgs e)
        {
            PopupTitle.Text = TranslateHelper.GetTranslateByKey("Lbl_Midori_Popup_2_Title");
            PopupDescription.Text = TranslateHelper.GetTranslateByKey("Lbl_Midori_Popup_2_Description");
            PopupImage.Source = "icon_aworld.png";
            ShowDetailPopup();
        }

        /// <summary>
        /// Shared by both info handlers after they set the title, description and image; scrolling
        /// is disabled while the popup is open, and the unawaited TranslateTo lets the method
        /// return as the slide starts.
        /// </summary>
        private void ShowDetailPopup() {
            DetailsPopupOverlay.IsVisible = true;
            FrameDetailsPopUp.IsVisible = true;
            CustomScrollView.IsEnabled = false;
            FrameDetailsPopUp.TranslateTo(0, 0, 500);
        }

        private async void HidePopup(object sender, EventArgs e)
        {
            // Same slide-out as the close handler, but only the overlay is hidden afterwards.
            await FrameDetailsPopUp.TranslateTo(0, 1000, 500);
            DetailsPopupOverlay.IsVisible = false;
        }
    }
}
