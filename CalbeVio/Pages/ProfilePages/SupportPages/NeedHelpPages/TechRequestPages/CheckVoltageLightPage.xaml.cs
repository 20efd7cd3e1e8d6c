/*
 * Collects a supply point address, a presence choice, a contact phone and notes. It builds a
 * RequestJson0450 for the "SupplyVoltagePressureVerification" process and hands it to
 * OTPCheckVoltageLightPage for the next step. The constructor fills both pickers and the phone
 * field. pickerType_SelectedIndexChanged enables the send button and shows or hides the phone
 * field. GoToPinPage reads the same picker selections when the request is sent. The popup handlers
 * slide frames in and out while toggling their overlays.
 */
using CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.TechRequestPages.CheckVoltageLightPages;
using CalbeVio.FenrelioApiService;
using CalbeVio.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.Helpers;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.TechRequestPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckVoltageLightPage : BaseContentPage
    {
        public List<Model.CMS_SupportData> typeChoice { get; set; }
        private ViewModels.ProfileViewModel profileViewModel = new ViewModels.ProfileViewModel();

        public CheckVoltageLightPage()
        {
            InitializeComponent();
            BindingContext = profileViewModel;

            typeChoice = new List<CalbeVio.Model.CMS_SupportData>();
            // Replaces the empty list created just above. Sorting by SupportKey fixes the order
            // that later code depends on: the entry at index 1 is the one that sets
            // customerPresence to true and shows the phone field.
            typeChoice = Helpers.SupportDataHelper.GetDataByType(Helpers.SupportDataType.SceltaSINO).OrderBy(x => x.SupportKey).ToList();
            pickerAddresses.ItemsSource = profileViewModel.listAddressPODLight;
            pickerPresence.ItemsSource = typeChoice;
            pickerPresence.SelectedIndex = 0;


            // Prefills the phone with the saved user's telephone so the user only needs to edit
            // it.
            entryNumberPhone.Text = Helpers.SavedEntityInstance.CurrentUserStatic.Telephone;
            Utilities.TraceAnalyticsPage("page_CHACKVOLTAGELIGHT");
            

        }

        private async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        private async void GoToPinPage(object sender, EventArgs e)
        {
            RequestJson0450 requestApi = new RequestJson0450();
            requestApi.accountId = CalbeVio.Helpers.SavedEntityInstance.Fenrelio_AccountId;
            requestApi.company = "FENRELIO";
            requestApi.process = "SupplyVoltagePressureVerification";
            // Assumes an address is selected, since ToString is called on the selection. The send
            // button is enabled only in that case. The asset id is looked up from the resolved
            // podPdr, so these two lines must stay in this order.
            requestApi.podPdr = profileViewModel.getPodPDR(pickerAddresses.SelectedItem.ToString());
            requestApi.assetId = profileViewModel.getAssetID(requestApi.podPdr);
            requestApi.referentPhone = entryNumberPhone.GetEntryText();

            // This is a reference comparison with the list entry. It works because the picker's
            // items are the same objects held in typeChoice.
            if (pickerPresence.SelectedItem == typeChoice[1])
            {
                requestApi.customerPresence = true;
            }
            else
            {
                requestApi.customerPresence = false;
            }
            requestApi.notes = MessageEditorView.Text;
            OTPCheckVoltageLightPage otpCheckVoltageLight = new OTPCheckVoltageLightPage(requestApi);
            // The push is not awaited. The OTP page receives the request object itself, not a copy
            // made here.
            _ = this.Navigation.PushAsync(otpCheckVoltageLight);

        }
        #region popup 
        private async void ShowInfoModal(object sender, EventArgs e)
        {
            overlayConfirmModify.IsVisible = true;
            // Animates the frame back to its layout position over 500 ms after the overlay becomes
            // visible.
            await FramePopUp.TranslateTo(0, 0, 500);
        }
        private async void HideInfoPopup(object sender, EventArgs e)
        {
            // Moves the frame 1000 units down before hiding the overlay, so the slide-out stays
            // visible.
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
        #endregion

        private void pickerType_SelectedIndexChanged(object sender, EventArgs e)
        {
            var selectItem = pickerAddresses.SelectedItem;
            var selectPresence = pickerPresence.SelectedItem;
            // Both pickers are read, so the same rule applies whichever one changed. An empty
            // address string counts as no selection.
            if (selectItem != null && selectItem.ToString() != "" && selectPresence != null)
            {
                sendButton.Style = (Style)Application.Current.Resources["GradientButton"];
                sendButton.IsEnabled = true;
            }
            else
            {
                sendButton.Style = (Style)Application.Current.Resources["GrayButton"];
                sendButton.IsEnabled = false;
            }
            // Indexing throws if the support data has fewer than two entries.
            if (selectPresence == typeChoice[1])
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
            pickerAddresses.CustomFocus();
        }

        private void PresencePickerFocus(object sender, EventArgs e)
        {
            pickerPresence.Focus();
        }
    }
}
