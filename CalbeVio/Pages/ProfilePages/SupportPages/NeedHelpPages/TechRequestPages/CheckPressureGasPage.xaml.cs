/*
 * Collects a gas pressure check request: the user picks a supply address, a presence choice and a
 * contact phone, and can add notes. The constructor binds a ProfileViewModel, fills the address
 * picker from it and the presence picker from support data sorted by key, preselects the first
 * choice and prefills the phone from the current user. The change handler enables the send button
 * and shows the phone field, GoToPinPage builds a RequestJson0450 and pushes an
 * OTPCheckPressureGasPage with it, and the remaining handlers slide popups in and out.
 */
using System;
using CalbeVio.Controls;
using CalbeVio.Helpers;
using CalbeVio.Model;
using CalbeVio.FenrelioApiService;
using CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.TechRequestPages.CheckPressureGasPages;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using System.Linq;
using CalbeVio.Utility;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.TechRequestPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CheckPressureGasPage : BaseContentPage
    {
        /// <summary>
        /// Index 1 of this list is the choice both GoToPinPage and the change handler treat as
        /// customer presence, so indexing it needs at least two entries.
        /// </summary>
        List<CMS_SupportData> typeChoice = new List<CMS_SupportData>();
        ProfileViewModel profileViewModel = new ProfileViewModel();

        public CheckPressureGasPage()
        {
            InitializeComponent();
            BindingContext = profileViewModel;

            typeChoice = new List<CMS_SupportData>();
            // Sorting by SupportKey fixes which entry sits at index 0 (the default) and at index 1
            // (presence), so changing the order changes both.
            typeChoice = SupportDataHelper.GetDataByType(SupportDataType.SceltaSINO).OrderBy(x => x.SupportKey).ToList();

            pickerAddresses.ItemsSource = profileViewModel.listAddressPDRGas;
            pickerPresence.ItemsSource = typeChoice;

            // The first sorted choice is not index 1, so the form starts as no presence.
            pickerPresence.SelectedIndex = 0;

            entryNumberPhone.Text = SavedEntityInstance.CurrentUserStatic.Telephone;

            Utilities.TraceAnalyticsPage("page_CHECKPRESSUREGAS", null);
        }

        async void backButton(System.Object sender, System.EventArgs e)
        {
            await Navigation.PopAsync();
        }
        async void GoToPinPage(System.Object sender, System.EventArgs e)
        {
            RequestJson0450 request = new RequestJson0450();
            request.accountId = SavedEntityInstance.Fenrelio_AccountId;
            request.company = "FENRELIO";
            request.process = "SupplyVoltagePressureVerification";
            // The address's display string is mapped to a podPdr, and the assetId is then looked
            // up from that podPdr, so these two lines must stay in this order.
            request.podPdr = profileViewModel.getPodPDR(pickerAddresses.SelectedItem.ToString());
            request.assetId = profileViewModel.getAssetID(request.podPdr);

            request.referentPhone = entryNumberPhone.GetEntryText();
            // This is a reference comparison; it matches because the picker's ItemsSource is this
            // same list instance.
            if (pickerPresence.SelectedItem == typeChoice[1])
            {
                request.customerPresence = true;
            }
            else
            {
                request.customerPresence = false;
            }
            request.notes = MessageEditorView.Text;

            OTPCheckPressureGasPage OTPcheckGasPressurePage = new OTPCheckPressureGasPage(request);

            Navigation.PushAsync(OTPcheckGasPressurePage);
        }

        #region SHOW/HIDE POPUPS

        /// <summary>
        /// The overlay is shown first so the frame is visible while it slides to y=0 over 500 ms;
        /// hiding reverses the order, sliding down to y=1000 before the overlay is hidden.
        /// </summary>
        async void ShowInfoModal(System.Object sender, System.EventArgs e)
        {
            overlayConfirmModify.IsVisible = true;
            await FramePopUp.TranslateTo(0, 0, 500, null);
        }

        async void HideInfoPopup(System.Object sender, System.EventArgs e)
        {
            await FramePopUp.TranslateTo(0, 1000, 500, null);

            overlayConfirmModify.IsVisible = false;
        }

        async void HidePopupDigitalSignature(System.Object sender, System.EventArgs e)
        {
            await FramePopUpDigitalSignature.TranslateTo(0, 1000, 500, null);
            OverlayDigitalSignature.IsVisible = false;
        }

        private async void confirmButton_Tapped(object sender, EventArgs e)
        {
            OverlayDigitalSignature.IsVisible = true;
            await FramePopUpDigitalSignature.TranslateTo(0, 0, 500, null);
        }

        async void checkPrice_Tapped(System.Object sender, System.EventArgs e)
        {
            OverlayTabPrice.IsVisible = true;
            await FramePopUpTabPrice.TranslateTo(0, 0, 500, null);
        }

        async void HidePopupTabPrice(System.Object sender, System.EventArgs e)
        {
            await FramePopUpTabPrice.TranslateTo(0, 1000, 500, null);
            OverlayTabPrice.IsVisible = false;
        }

        #endregion

        void pickerType_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            var selectedAddress = pickerAddresses.SelectedItem;
            var selectedChoice = pickerPresence.SelectedItem;
            // Send is enabled only with an address whose text is not empty, a choice and a phone
            // of at least one character; the phone check applies even while its field is hidden,
            // where the prefilled value usually satisfies it.
            if (selectedAddress != null && selectedAddress.ToString() != ""
                && selectedChoice != null
                && entryNumberPhone.GetEntryText().Length > 0)
            {
                sendButton.Style = (Style)Application.Current.Resources["GradientButton"];
                sendButton.IsEnabled = true;
            }
            else
            {
                sendButton.Style = (Style)Application.Current.Resources["GrayButton"];
                sendButton.IsEnabled = false;
            }

            // The phone stack is shown only for the index-1 choice.
            if (selectedChoice == typeChoice[1])
            {
                stackNumberPhone.IsVisible = true;
            }
            else
            {
                stackNumberPhone.IsVisible = false;
            }
        }

        void AddressPickerFocus(System.Object sender, System.EventArgs e)
        {
            pickerAddresses.CustomFocus();
        }

        void PresencePickerFocus(System.Object sender, System.EventArgs e)
        {
            pickerPresence.Focus();
        }
    }
}
