/*
 * A Xamarin.Forms page that gathers a gas plant modification quote request: a gas supply address,
 * a meter-move choice, a customer-presence choice, a phone number, a requested potentiality and
 * free notes. The constructor binds the page to a ProfileViewModel and fills the three pickers,
 * two of them from the same SceltaSINO support list sorted by SupportKey. Picker and entry change
 * handlers turn the send button on or gray it out. GoToPinPage copies the current selections into
 * a RequestJson0450 and pushes an OTP page that receives it. The other handlers slide popup frames
 * in and out and pass focus to the pickers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using CalbeVio.Helpers;
using CalbeVio.Model;
using CalbeVio.FenrelioApiService;
using CalbeVio.Utility;
using CalbeVio.ViewModels;
using CalbeVio.Controls;
using CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.TechRequestPages.GasModificationQuotePages;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.TechRequestPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GasModificationQuotePage : BaseContentPage
    {
        /// <summary>
        /// Options for pickerPresence. The second item after sorting means customerPresence is
        /// true, and it also shows the phone field.
        /// </summary>
        public List<CMS_SupportData> typeChoice { get; set; }

        /// <summary>
        /// Options for pickerMoveCounter. It is a separate list, so the pickers' selections are
        /// compared with == against the items of their own list.
        /// </summary>
        public List<CMS_SupportData> movingMeterChoice { get; set; }

        /// <summary>
        /// The same instance serves as BindingContext and as the source of addresses. It also
        /// resolves the POD/PDR, asset id and commodity type when the request is built.
        /// </summary>
        ProfileViewModel profileViewModel = new ProfileViewModel();
        public GasModificationQuotePage()
        {
            InitializeComponent();

            BindingContext = profileViewModel;

            typeChoice = new List<CMS_SupportData>();
            movingMeterChoice = new List<CMS_SupportData>();

            // Sorting by SupportKey fixes the order, so index 0 and index 1 mean the same option
            // in every handler below.
            typeChoice = SupportDataHelper.GetDataByType(SupportDataType.SceltaSINO).OrderBy(x => x.SupportKey).ToList();
            movingMeterChoice = SupportDataHelper.GetDataByType(SupportDataType.SceltaSINO).OrderBy(x => x.SupportKey).ToList();

            pickerAddresses.ItemsSource = profileViewModel.listAddressPDRGas;
            pickerMoveCounter.ItemsSource = movingMeterChoice;
            pickerPresence.ItemsSource = typeChoice;
            // Presence starts on the first option, which leaves customerPresence false unless the
            // user changes it.
            pickerPresence.SelectedIndex = 0;

            // The stored user telephone prefills the field, and the user can edit it before
            // sending.
            entryNumberPhone.Text = SavedEntityInstance.CurrentUserStatic.Telephone;

            Utility.Utilities.TraceAnalyticsPage("page_GASMODIFICATONQUOTE", null);
        }

        /// <summary>
        /// Send request.
        /// </summary>
        async void GoToPinPage(object sender, EventArgs e)
        {
            // The request is only built here and handed to the OTP page; nothing is sent from this
            // method.
            RequestJson0450 modificationQuoteRequest = new RequestJson0450();
            modificationQuoteRequest.accountId = SavedEntityInstance.Fenrelio_AccountId;
            modificationQuoteRequest.company = "FENRELIO";
            modificationQuoteRequest.process = "EstimatePlantChange";
            // This needs an address to be selected. The enabling handlers require one before the
            // send button turns on. The resolved POD/PDR then keys the asset id and commodity type
            // lookups.
            modificationQuoteRequest.podPdr = profileViewModel.getPodPDR(pickerAddresses.SelectedItem.ToString());
            modificationQuoteRequest.assetId = profileViewModel.getAssetID(modificationQuoteRequest.podPdr);

            modificationQuoteRequest.referentPhone = entryNumberPhone.GetEntryText();
            modificationQuoteRequest.potentialityReq = entryPotential.GetEntryText();
            modificationQuoteRequest.commodityType = profileViewModel.getCommodityType(modificationQuoteRequest.podPdr);

            // The flag is set only when the list has items. If the second option is selected the
            // flag is true; if the first option is selected, or nothing is, it is false.
            if(typeChoice.Count > 0 && typeChoice[0] != null)
            {
                if(pickerPresence.SelectedItem == typeChoice[1])
                {
                    modificationQuoteRequest.customerPresence = true;
                }
                else
                {
                    modificationQuoteRequest.customerPresence = false;
                }
            }

            // This follows the same rule for the meter move: selecting movingMeterChoice[1] gives
            // meterShiftFlag true, and any other selection gives false.
            if(movingMeterChoice.Count > 0 && movingMeterChoice[0] != null)
            {
                if(pickerMoveCounter.SelectedItem == movingMeterChoice[1])
                {
                    modificationQuoteRequest.meterShiftFlag = true;
                }
                else
                {
                    modificationQuoteRequest.meterShiftFlag = false;
                }
            }
            
            modificationQuoteRequest.notes = MessageEditorView.Text;

            OTPGasModificationQuotePage scheda = new OTPGasModificationQuotePage(modificationQuoteRequest);
            // The push is not awaited, so the handler returns while navigation is still running.
            _ = Navigation.PushAsync(scheda);
        }

        /// <summary>
        /// Manage the back button
        /// </summary>
        async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        /// <summary>
        /// Show the info popup.
        /// </summary>
        async void ShowInfoModal(object sender, EventArgs e)
        {
            // The overlay becomes visible first, so the frame can be seen sliding to y = 0 over
            // 500 ms.
            overlayConfirmModify.IsVisible = true;
            await FramePopUp.TranslateTo(0, 0, 500);
        }

        /// <summary>
        /// Hide the info popup.
        /// </summary>
        async void HideInfoPopup(object sender, EventArgs e)
        {
            // The order is the reverse of showing: the frame slides 1000 units down first, and
            // only then is the overlay hidden, so the animation stays visible.
            await FramePopUp.TranslateTo(0, 1000, 500);
            overlayConfirmModify.IsVisible = false;
        }

        /// <summary>
        /// Hide Popup Digital Signature
        /// </summary>
        async void HidePopupDigitalSignature(object sender, EventArgs e)
        {
            await FramePopUpDigitalSignature.TranslateTo(0, 1000, 500);
            OverlayDigitalSignature.IsVisible = false;
        }

        /// <summary>
        /// Check if all pickers are popolate.
        /// </summary>
        void pickerType_SelectedIndexChanged(object sender, EventArgs e)
        {
            //Button Send Enable or not.
            var pickerAddress = pickerAddresses.SelectedItem;
            // With all three pickers set and the potential switch off, choosing the first
            // meter-move option disables sending and the second enables it. With the switch on,
            // sending is enabled whatever the potential entry holds.
            var pickerModify = pickerMoveCounter.SelectedItem;
            var pickerPressence = pickerPresence.SelectedItem;
            
            
            if (pickerAddress != null && pickerModify != null && pickerPressence != null && movingMeterChoice != null)
            {
                if(!switchPotential.IsToggled) //The potential is NOT changed.
                {
                    if (pickerModify == movingMeterChoice[0])
                    {
                        sendButton.Style = (Style)Xamarin.Forms.Application.Current.Resources["GrayButton"];
                        sendButton.IsEnabled = false;
                    }
                    else
                    {
                        sendButton.Style = (Style)Xamarin.Forms.Application.Current.Resources["GradientButton"];
                        sendButton.IsEnabled = true;
                    }
                }
                else //The potential is CHANGED.
                {
                    sendButton.Style = (Style)Xamarin.Forms.Application.Current.Resources["GradientButton"];
                    sendButton.IsEnabled = true;
                }
            }
            else
            {
                sendButton.Style = (Style)Xamarin.Forms.Application.Current.Resources["GrayButton"];
                sendButton.IsEnabled = false;
            }

            //Phone Number enable or not.
            if (pickerPressence == typeChoice[1])
            {
                // The phone field is shown only when presence is the second sorted option; any
                // other choice hides it.
                stackNumberPhone.IsVisible = true;                
            }
            else
            {
                stackNumberPhone.IsVisible = false;
            }
        }

        /// <summary>
        /// Check if all entries are popolate.
        /// </summary>
        public void EnableSendButton(object sender, EventArgs e)
        {
            //Button Send Enable or not.
            var pickerAddress = pickerAddresses.SelectedItem;
            var pickerModify = pickerMoveCounter.SelectedItem;
            var pickerPresenceItem = pickerPresence.SelectedItem;
            
            // This check needs a non-empty potential entry but ignores the switch and which
            // meter-move option is chosen. Whichever handler ran last decides the button state.
            if (pickerAddress != null && pickerModify != null && pickerPresenceItem != null && entryPotential.GetEntryText().Length > 0)
            {
                sendButton.Style = (Style)Xamarin.Forms.Application.Current.Resources["GradientButton"];
                sendButton.IsEnabled = true;
            }
            else
            {
                sendButton.Style = (Style)Xamarin.Forms.Application.Current.Resources["GrayButton"];
                sendButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// Open the dialog to confirm email and telephone.
        /// </summary>
        async void confirmButton_Tapped(System.Object sender, System.EventArgs e)
        {
            // This opens the digital signature popup, which HidePopupDigitalSignature slides away
            // again.
            OverlayDigitalSignature.IsVisible = true;
            await FramePopUpDigitalSignature.TranslateTo(0, 0, 500);
        }

        void AddressPickerFocus(System.Object sender, System.EventArgs e)
        {
            pickerAddresses.CustomFocus();
        }

        void MoveCounterPickerFocus(System.Object sender, System.EventArgs e)
        {
            pickerMoveCounter.Focus();
        }

        void PresencePickerFocus(System.Object sender, System.EventArgs e)
        {
            pickerPresence.Focus();
        }
    }
}
