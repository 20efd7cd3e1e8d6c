/*
 * Lets the user pick a supply address and say whether the customer will be present, then builds a
 * measurement group verification request and hands it to the OTP page. The constructor fills both
 * pickers and the phone entry. pickerType_SelectedIndexChanged enables the send button and shows
 * the phone field based on the selections, and GoToPinPage reads the same controls to build the
 * request. The popup handlers show an overlay before sliding its frame in and hide it only after
 * sliding the frame out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalbeVio.Helpers;
using CalbeVio.Model;
using CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.TechRequestPages.CheckMeasurementGroupPages;
using CalbeVio.FenrelioApiService;
using CalbeVio.Utility;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.TechRequestPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckMeasurementGroupPage : BaseContentPage
    {
        private readonly ProfileViewModel profileViewModel = new ProfileViewModel();
        private List<CMS_SupportData> typeChoice = new List<CMS_SupportData>();

        public CheckMeasurementGroupPage()
        {
            InitializeComponent();
            BindingContext = profileViewModel;

            typeChoice = new List<CMS_SupportData>();
            // Sorting by SupportKey fixes the order, so index 0 is the default selection and index
            // 1 is the entry treated as customer presence here and in the handlers; a list with
            // fewer than two entries makes typeChoice[1] throw.
            typeChoice = SupportDataHelper.GetDataByType(SupportDataType.SceltaSINO).OrderBy(x => x.SupportKey).ToList();

            pickerAddresses.ItemsSource = profileViewModel.listAddressesPDR;
            pickerPresence.ItemsSource = typeChoice;
            pickerPresence.SelectedIndex = 0;
            entryNumberPhone.Text = SavedEntityInstance.CurrentUserStatic.Telephone;
            Utilities.TraceAnalyticsPage("page_CHECKMEASUREMENTGROUP", null);
        }

        async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        async void GoToPinPage(object sender, EventArgs e)
        {
            // SelectedItem.ToString() throws when no address is chosen, so this relies on the send
            // button staying disabled until both pickers have a selection; the resulting podPdr is
            // the key for the asset ID and commodity type lookups below.
            string podPdr = profileViewModel.getPodPDR(pickerAddresses.SelectedItem.ToString());
            RequestJson0450 jsonBody = new RequestJson0450
            {
                accountId = SavedEntityInstance.Fenrelio_AccountId,
                company = "FENRELIO",
                process = "MeasurementGroupVerification",
                podPdr = podPdr,
                assetId = profileViewModel.getAssetID(podPdr),
                referentPhone = entryNumberPhone.GetEntryText(),
                commodityType = profileViewModel.getCommodityType(podPdr),
                customerPresence = pickerPresence.SelectedItem == typeChoice[1] ? true : false,
                notes = MessageEditorView.Text
            };

            OTPCheckMeasurementGroupPage page = new OTPCheckMeasurementGroupPage(jsonBody);
            // The push is discarded rather than awaited, so the handler returns before navigation
            // finishes.
            _ = Navigation.PushAsync(page);
        }

        async void ShowInfoModal(object sender, EventArgs e)
        {
            overlayConfirmModify.IsVisible = true;
            // The overlay is shown first, then the frame slides from its offset to 0 over 500 ms.
            await FramePopUp.TranslateTo(0, 0, 500);
        }

        async void HideInfoPopup(object sender, EventArgs e)
        {
            // The overlay is hidden only after the 500 ms slide to y 1000 completes, so the exit
            // animation stays visible.
            await FramePopUp.TranslateTo(0, 1000, 500);
            overlayConfirmModify.IsVisible = false;
        }

        async void HidePopupDigitalSignature(object sender, EventArgs e)
        {
            await FramePopUpDigitalSignature.TranslateTo(0, 1000, 500);
            OverlayDigitalSignature.IsVisible = false;
        }

        async void confirmButton_Tapped(object sender, EventArgs e)
        {
            OverlayDigitalSignature.IsVisible = true;
            await FramePopUpDigitalSignature.TranslateTo(0, 0, 500);
        }

        async void checkPrice_Tapped(object sender, EventArgs e)
        {
            OverlayTabPrice.IsVisible = true;
            await FramePopUpTabPrice.TranslateTo(0, 0, 500);
        }

        async void HidePopupTabPrice(object sender, EventArgs e)
        {
            await FramePopUpTabPrice.TranslateTo(0, 1000, 500);
            OverlayTabPrice.IsVisible = false;
        }

        private void pickerType_SelectedIndexChanged(object sender, EventArgs e)
        {
            var selectedAdd = pickerAddresses.SelectedItem;
            var selectedPres = pickerPresence.SelectedItem;

            if (selectedAdd != null && selectedPres != null)
            {
                sendButton.Style = (Style)Application.Current.Resources["GradientButton"];
                sendButton.IsEnabled = true;
            }
            else
            {
                sendButton.Style = (Style)Application.Current.Resources["GrayButton"];
                sendButton.IsEnabled = false;
            }

            // selectedPres was read before this line, so forcing index 1 here does not affect the
            // phone field check below during this call.
            if (selectedAdd != null && selectedAdd.ToString().Contains("PDR"))
            {
                pickerPresence.SelectedIndex = 1;
            }

            // The phone number field is shown only when the second typeChoice entry is selected,
            // matching the customerPresence flag sent in the request.
            if (selectedPres == typeChoice[1])
            {
                stackNumberPhone.IsVisible = true;
            }
            else
            {
                stackNumberPhone.IsVisible = false;
            }
        }

        private void AddressPickerFocus(object sender, EventArgs e)
        {
            // The address picker uses CustomFocus while the presence picker below uses the
            // standard Focus.
            pickerAddresses.CustomFocus();
        }

        private void PresencePickerFocus(object sender, EventArgs e)
        {
            pickerPresence.Focus();
        }
    }
}
