/*
 * Collects a measurement-group move request and hands it to the one-time-code page. The
 * constructor fills three pickers: addresses from the profile view model, and the two support-data
 * lists held in typeChoice and distanceChoice. pickerType_SelectedIndexChanged enables the send
 * button only when all three pickers have a selection. GoToPinPage turns those selections, the
 * phone entry and the notes into a RequestJson0450 and pushes OTPMovingGroupLightPage with it. The
 * remaining handlers slide popup frames in or out and toggle their overlays.
 */
using CalbeVio.Helpers;
using CalbeVio.Model;
using CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.TechRequestPages.MovingGroupLightPages;
using CalbeVio.FenrelioApiService;
using CalbeVio.Utility;
using CalbeVio.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.TechRequestPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MovingGroupLightPage : BaseContentPage
    {
        /// <summary>
        /// Serves as the binding context and as the lookup source for POD/PDR, asset ID and
        /// commodity type.
        /// </summary>
        ProfileViewModel profileViewModel = new ProfileViewModel();
        public List<CMS_SupportData> typeChoice { get; set; }
        public List<CMS_SupportData> distanceChoice { get; set; }
        public MovingGroupLightPage()
        {
            InitializeComponent();

            BindingContext = profileViewModel;

            typeChoice = new List<CMS_SupportData>();
            // Sorting by SupportKey fixes the order, so index 1 below always means the same entry.
            typeChoice = SupportDataHelper.GetDataByType(SupportDataType.SceltaSINO).OrderBy(x => x.SupportKey).ToList();

            distanceChoice = new List<CMS_SupportData>();
            distanceChoice = SupportDataHelper.GetDataByType(SupportDataType.SpostamentoGruppoMisura).OrderBy(x => x.SupportKey).ToList();

            pickerAddresses.ItemsSource = profileViewModel.listAddressPODLight;
            pickerDistance.ItemsSource = distanceChoice;
            pickerPresence.ItemsSource = typeChoice;
            // Starts presence on the first sorted entry rather than on no selection.
            pickerPresence.SelectedIndex = 0;
            entryNumberPhone.Text = SavedEntityInstance.CurrentUserStatic.Telephone;

            Utilities.TraceAnalyticsPage("page_MOVINGGROUPLIGHT");
        }

        private async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        private async void GoToPinPage(object sender, EventArgs e)
        {
            var request = new RequestJson0450();
            request.accountId = SavedEntityInstance.Fenrelio_AccountId;
            request.company = "FENRELIO";
            request.process = "MeasurementGroupChange";
            // podPdr is resolved from the address text first, because the asset ID and commodity
            // type below are looked up by podPdr.
            request.podPdr = profileViewModel.getPodPDR(pickerAddresses.SelectedItem.ToString());
            request.assetId = profileViewModel.getAssetID(request.podPdr);
            request.referentPhone = entryNumberPhone.GetEntryText();
            request.commodityType = profileViewModel.getCommodityType(request.podPdr);

            // This is a reference comparison. It works because the picker's ItemsSource is this
            // same list, so SelectedItem is one of its objects. Only typeChoice[1] sets presence
            // to true.
            if (pickerPresence.SelectedItem == typeChoice[1])
            {
                request.customerPresence = true;
            }
            else
            {
                request.customerPresence = false;
            }

            // Only the first two distance entries map to a code, "01" and "02". Any other
            // selection leaves distanceShift unassigned here.
            if (pickerDistance.SelectedItem == distanceChoice[0])
            {
                request.distanceShift = "01";
            }
            if (pickerDistance.SelectedItem == distanceChoice[1])
            {
                request.distanceShift = "02";
            }

            request.notes = MessageEditorView.Text;


            var OTPtechRequestPage = new OTPMovingGroupLightPage(request);

            // The push is not awaited, so the handler returns before the navigation finishes.
            _ = Navigation.PushAsync(OTPtechRequestPage);
        }

        private async void ShowInfoModal(object sender, EventArgs e)
        {
            overlayConfirmModify.IsVisible = true;
            // Sliding to (0, 0) over 500 ms returns the frame to its layout position after the
            // overlay is shown.
            await FramePopUp.TranslateTo(0, 0, 500);
        }

        private async void HideInfoPopup(object sender, EventArgs e)
        {
            // The overlay is hidden only after the 1000-unit downward slide finishes, so the
            // animation stays visible.
            await FramePopUp.TranslateTo(0, 1000, 500);
            overlayConfirmModify.IsVisible = false;
        }

        private async void HidePopupDigitalSignature(object sender, EventArgs e)
        {
            await FramePopUpDigitalSignature.TranslateTo(0, 1000, 500);
            OverlayDigitalSignature.IsVisible = false;
        }

        private async void confirmButton_Tapped(object sender, EventArgs e)
        {
            OverlayDigitalSignature.IsVisible = true;
            await FramePopUpDigitalSignature.TranslateTo(0, 0, 500);
        }

        private async void checkPrice_Tapped(object sender, EventArgs e)
        {
            OverlayTabPrice.IsVisible = true;
            await FramePopUpTabPrice.TranslateTo(0, 0, 500);
        }

        private async void HidePopupTabPrice(object sender, EventArgs e)
        {
            await FramePopUpTabPrice.TranslateTo(0, 1000, 500);
            OverlayTabPrice.IsVisible = false;
        }


        private void pickerType_SelectedIndexChanged(object sender, EventArgs e)
        {
            var pickerAddressSelectedItem = pickerAddresses.SelectedItem;
            var pickerDistanceSelectedItem = pickerDistance.SelectedItem;
            var pickerPresenceSelectedItem = pickerPresence.SelectedItem;

            if (pickerAddressSelectedItem != null && pickerDistanceSelectedItem != null && pickerPresenceSelectedItem != null)
            {
                // The button style and IsEnabled are switched together, so the look always matches
                // whether the button can be tapped.
                sendButton.Style = (Style)Application.Current.Resources["GradientButton"];
                sendButton.IsEnabled = true;
            }
            else
            {
                sendButton.Style = (Style)Application.Current.Resources["GrayButton"];
                sendButton.IsEnabled = false;
            }

            // Uses the same reference check as GoToPinPage, so the phone field shows exactly when
            // the request will report customer presence.
            if (pickerPresenceSelectedItem == typeChoice[1])
            {
                stackNumberPhone.IsVisible = true;
            }
            else
            {
                stackNumberPhone.IsVisible = false;
            }
        }

        private void AddressPickerFocus(object sender,EventArgs e)
        {
            // The address picker is focused through CustomFocus, while the other two pickers use
            // the standard Focus.
            pickerAddresses.CustomFocus();
        }

        private void DistancePickerFocus(object sender, EventArgs e)
        {
            pickerDistance.Focus();
        }

        private void PresencePickerFocus(object sender, EventArgs e)
        {
            pickerPresence.Focus();
        }
    }
}
