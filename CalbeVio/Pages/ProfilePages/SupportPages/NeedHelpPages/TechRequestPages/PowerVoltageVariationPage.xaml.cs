/*
 * Builds a power and voltage variation request from a form page: the constructor fills the pickers
 * from three support-data lists and the view model's address list. pickerType_SelectedIndexChanged
 * then re-checks every picker to enable the send button and show or hide the optional sections.
 * GoToPinPage packs the selections into a RequestJson0450 and pushes an OTP page with it. The
 * handlers and the request builder rely on the lists keeping the order set in the constructor,
 * because they compare picker items against fixed positions. The remaining handlers slide popup
 * frames in or out and toggle their overlays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalbeVio.Helpers;
using CalbeVio.Model;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.FenrelioApiService;
using CalbeVio.Utility;
using CalbeVio.Controls;
using CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.TechRequestPages.PowerVoltageVariationPages;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.TechRequestPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PowerVoltageVariationPage : BaseContentPage
    {
        /// <summary>
        /// Holds the presence options; handlers compare the selected item by reference against
        /// typeChoice[1], so this list needs at least two entries or that index throws.
        /// </summary>
        public List<CMS_SupportData> typeChoice { get; set; } = new List<CMS_SupportData>();
        public List<CMS_SupportData> typeVoltage { get; set; } = new List<CMS_SupportData>();
        public List<CMS_SupportData> typePower { get; set; } = new List<CMS_SupportData>();
        /// <summary>
        /// Serves as the binding context and also supplies the address list and the POD/PDR, asset
        /// and supply lookups used below.
        /// </summary>
        ProfileViewModel profileViewModel = new ProfileViewModel();
        public PowerVoltageVariationPage()
        {
            InitializeComponent();

            BindingContext = profileViewModel;

            // Sorting by SupportKey fixes each list's order, and the pickers get these same lists,
            // so a picker's SelectedIndex maps straight to an index here and Last() is a stable
            // position.
            typeChoice = SupportDataHelper.GetDataByType(SupportDataType.SceltaSINO).OrderBy(x => x.SupportKey).ToList();
            typeVoltage = SupportDataHelper.GetDataByType(SupportDataType.LivelloTensione).OrderBy(x => x.SupportKey).ToList();
            typePower = SupportDataHelper.GetDataByType(SupportDataType.ValorePotenza).OrderBy(x => x.SupportKey).ToList();

            pickerAddresses.ItemsSource = profileViewModel.listAddressPODLight;
            pickerVoltage.ItemsSource = typeVoltage;
            pickerPower.ItemsSource = typePower;
            pickerPresence.ItemsSource = typeChoice;
            // Preselecting the first item means presence is never null, so only address, voltage
            // and power decide whether sending is enabled.
            pickerPresence.SelectedIndex = 0;

            // Prefills the referent phone with the current user's number; it is sent whether or
            // not its section is visible.
            entryNumberPhone.Text = SavedEntityInstance.CurrentUserStatic.Telephone;

            Utility.Utilities.TraceAnalyticsPage("page_POWERVOLTAGEVARIATION");
        }
        async void backButton(System.Object sender, System.EventArgs e)
        {
            await Navigation.PopAsync();
        }
        async void checkPrice_Tapped(System.Object sender, System.EventArgs e)
        {
            OverlayTabPrice.IsVisible = true;
            await FramePopUpTabPrice.TranslateTo(0, 0, 500);
        }
        void pickerType_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            object selectedItemVoltage = pickerVoltage.SelectedItem;
            object selectedItemAddress = pickerAddresses.SelectedItem;
            object selectedItemPower = pickerPower.SelectedItem;
            object selectedItemPresence = pickerPresence.SelectedItem;

            // All four pickers must have a selection and the address text must be non-empty. For
            // example, with an address and voltage chosen but no power, the button stays gray and
            // disabled.
            if ((selectedItemAddress != null && selectedItemAddress.ToString() != "") && (selectedItemVoltage != null) && selectedItemPresence != null && selectedItemPower != null)
            {
                sendButton.Style = (Style)Application.Current.Resources["GradientButton"];
                sendButton.IsEnabled = true;
            }
            else
            {
                sendButton.Style = (Style)Application.Current.Resources["GrayButton"];
                sendButton.IsEnabled = false;
            }

            // This runs on every picker change, so the selected supply is looked up again even
            // when only another picker changed.
            if (selectedItemAddress != null)
            {
                stackChoiceVoltage.IsVisible = true;
                string PodPdr = profileViewModel.getPodPDR(selectedItemAddress.ToString());
                profileViewModel.getSelectedSupply(PodPdr);
            }

            if (selectedItemPower != null)
            {
                // Only the last power option, by reference, reveals the free-text power entry;
                // other choices hide it, and with no power chosen its visibility is left
                // unchanged.
                if (selectedItemPower == typePower.Last())
                {
                    stackEntryAvailablePower.IsVisible = true;
                }
                else
                {
                    stackEntryAvailablePower.IsVisible = false;
                }
            }

            // The phone section is shown only for the second presence option.
            if (selectedItemPresence == typeChoice[1])
            {
                stackNumberPhone.IsVisible = true;
            }
            else
            {
                stackNumberPhone.IsVisible = false;
            }
        }
        async void GoToPinPage(System.Object sender, System.EventArgs e)
        {
            RequestJson0450 requestJson0450 = new RequestJson0450();
            requestJson0450.accountId = SavedEntityInstance.Fenrelio_AccountId;
            requestJson0450.company = "FENRELIO";
            requestJson0450.process = "PowerVoltageVariation";
            // Expects address, voltage and power to be selected; a SelectedIndex of -1 here or
            // below would throw when indexing.
            requestJson0450.podPdr = profileViewModel.getPodPDR(pickerAddresses.SelectedItem.ToString());
            requestJson0450.assetId = profileViewModel.getAssetID(requestJson0450.podPdr);
            requestJson0450.referentPhone = entryNumberPhone.GetEntryText();
            // The picker index matches typeVoltage because that list is the picker's ItemsSource.
            requestJson0450.voltageLevelReq = typeVoltage[pickerVoltage.SelectedIndex].SupportKey;
            // For the last power option both power fields take the typed text; otherwise both take
            // the chosen item's SupportKey.
            if (pickerPower.SelectedItem == typePower.Last())
            {
                requestJson0450.powerReq = EntryAvailablePower.GetEntryText();
                requestJson0450.availablePowerReq = EntryAvailablePower.GetEntryText();
            }
            else
            {
                requestJson0450.powerReq = typePower[pickerPower.SelectedIndex].SupportKey;
                requestJson0450.availablePowerReq = typePower[pickerPower.SelectedIndex].SupportKey;
            }
            requestJson0450.quotationSendingChennel = "email";
            requestJson0450.liftingReq = "No";
            requestJson0450.liftingSelfCertification = false;
            // The start date is today's local date written as four-digit year, month and day
            // separated by hyphens.
            requestJson0450.startDate = DateTime.Now.ToString("yyyy-MM-dd");
            // Presence is true only for the same option that reveals the phone section.
            if (pickerPresence.SelectedItem == typeChoice[1])
            {
                requestJson0450.customerPresence = true;
            }
            else
            {
                requestJson0450.customerPresence = false;
            }

            // The built request is handed to the OTP page; the push is not awaited, so this
            // handler returns before navigation completes.
            OTPPowerVoltageVariationPage oTPPowerVoltageVariationPage = new OTPPowerVoltageVariationPage(requestJson0450);
            _ = Navigation.PushAsync(oTPPowerVoltageVariationPage);
        }
        async void ShowInfoModal(System.Object sender, System.EventArgs e)
        {
            // The overlay is shown before the frame slides to its resting position, so the
            // animation is visible.
            overlayConfirmModify.IsVisible = true;
            await FramePopUp.TranslateTo(0, 0, 500);
        }
        async void HideInfoPopup(System.Object sender, System.EventArgs e)
        {
            // Hiding runs in the reverse order: the frame slides 1000 units down over 500 ms, and
            // only then is the overlay hidden.
            await FramePopUp.TranslateTo(0, 1000, 500);
            overlayConfirmModify.IsVisible = false;
        }
        async void HidePopupDigitalSignature(System.Object sender, System.EventArgs e)
        {
            await FramePopUpDigitalSignature.TranslateTo(0, 1000, 500);
            OverlayDigitalSignature.IsVisible = false;
        }
        async void confirmButton_Tapped(System.Object sender, System.EventArgs e)
        {
            OverlayDigitalSignature.IsVisible = true;
            await FramePopUpDigitalSignature.TranslateTo(0, 0, 500);
        }
        async void HidePopupTabPrice(System.Object sender, System.EventArgs e)
        {
            await FramePopUpTabPrice.TranslateTo(0, 1000, 500);
            OverlayTabPrice.IsVisible = false;
        }
        async void HideContractPopup(System.Object sender, System.EventArgs e)
        {
            await FramePopUpContract.TranslateTo(0, 1000, 500);
            InfoContractOverlay.IsVisible = false;
        }
        async void CurrentCondition_Tapped(System.Object sender, System.EventArgs e)
        {
            InfoContractOverlay.IsVisible = true;
            await FramePopUpContract.TranslateTo(0, 0, 500);
        }
        /// <summary>
        /// These handlers forward a tap to the matching picker so it opens; the address picker uses
        /// CustomFocus while the others use Focus.
        /// </summary>
        void AddressPickerFocus(System.Object sender, System.EventArgs e)
        {
            pickerAddresses.CustomFocus();
        }
        void VoltagePickerFocus(System.Object sender, System.EventArgs e)
        {
            pickerVoltage.Focus();
        }
        void PowerPickerFocus(System.Object sender, System.EventArgs e)
        {
            pickerPower.Focus();
        }
        void PresencePickerFocus(System.Object sender, System.EventArgs e)
        {
            pickerPresence.Focus();
        }
    }
}
