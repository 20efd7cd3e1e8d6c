/*
 * Collects the details for a service termination request and hands them to an OTP confirmation
 * page. The constructor fills the pickers: addresses come from the view model, and the yes/no
 * lists come from support data sorted by key. pickerType_SelectedIndexChanged re-reads every
 * picker after each change, toggles the send button and shows or hides sections. GoToPinPage turns
 * the selections into a RequestJson0450 and pushes OTPTerminationPage with it. The remaining
 * handlers slide the two popups in and out, or pass focus to the pickers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalbeVio.Helpers;
using CalbeVio.Model;
using CalbeVio.FenrelioApiService;
using CalbeVio.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.TechRequestPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TerminationPage : BaseContentPage
    {
        /// <summary>
        /// Serves as the ItemsSource of both pickerPresence and pickerOutHours, so the selected
        /// item of either picker can be compared by reference with typeChoice[1].
        /// </summary>
        public List<CMS_SupportData> typeChoice { get; set; }
        public List<CMS_SupportData> removeImplantChoice { get; set; }

        /// <summary>
        /// Is both the page's BindingContext and the source of the address list, the POD lookup,
        /// the asset ID and the serial number.
        /// </summary>
        ProfileViewModel profileViewModel = new ProfileViewModel();

        public TerminationPage()
        {
            InitializeComponent();
            BindingContext = profileViewModel;
            typeChoice = new List<CMS_SupportData>();
            removeImplantChoice = new List<CMS_SupportData>();

            #region Setting yes/no choices of user
            // Sorting by SupportKey gives the list a fixed order, so index 1 always points to the
            // same entry; the code reads that entry as true.
            typeChoice = SupportDataHelper.GetDataByType(SupportDataType.SceltaSINO).OrderBy(x => x.SupportKey).ToList();
            removeImplantChoice = SupportDataHelper.GetDataByType(SupportDataType.SceltaSINO).OrderBy(x => x.SupportKey).ToList();
            #endregion

            pickerAddresses.ItemsSource = profileViewModel.listAddressesPDR;
            pickerImplant.ItemsSource = removeImplantChoice;
            pickerPresence.ItemsSource = typeChoice;
            // Preselecting index 0 means presenceItem is never null after start-up, so only the
            // address decides whether the send button is enabled.
            pickerPresence.SelectedIndex = 0;
            pickerOutHours.ItemsSource = typeChoice;
            pickerOutHours.SelectedIndex = 0;
            entryNumberPhone.Text = SavedEntityInstance.CurrentUserStatic.Telephone;

            // Dates earlier than the current day cannot be chosen.
            pickerDate.MinimumDate = DateTime.Now;

            Utility.Utilities.TraceAnalyticsPage("page_TERMINATION");
        }

        async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        async void GoToPinPage(object sender, EventArgs e)
        {
            RequestJson0450 requestJson0450 = new RequestJson0450();
            requestJson0450.accountId = SavedEntityInstance.Fenrelio_AccountId;
            requestJson0450.company = "FENRELIO";
            // Runs only from the send button, which is enabled only once an address is selected;
            // the displayed address string is used to look up the POD.
            requestJson0450.podPdr = profileViewModel.getPodPDR(pickerAddresses.SelectedItem.ToString());
            requestJson0450.assetId = profileViewModel.getAssetID(requestJson0450.podPdr);
            requestJson0450.implantRemovalFlag = false;
            requestJson0450.process = "Cessation";

            // SelectedItem is an object, so this is a reference comparison, and it holds because
            // pickerPresence is bound to the same typeChoice instances.
            if (pickerPresence.SelectedItem == typeChoice[1])
            {
                requestJson0450.customerPresence = true;
            }
            else
            {
                requestJson0450.customerPresence = false;
            }

            if (pickerOutHours.SelectedItem == typeChoice[1])
            {
                requestJson0450.outWorkTime = true;
            }
            else
            {
                requestJson0450.outWorkTime = false;
            }

            // The date is formatted as, for example, 2024-03-05, with no time part.
            requestJson0450.detachmentDate = pickerDate.Date.ToString("yyyy-MM-dd");

            requestJson0450.referentPhone = entryNumberPhone.GetEntryText();

            var NextPage = new CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.TechRequestPages.TerminationPages.OTPTerminationPage(requestJson0450);

            // The finished request is passed to the next page through its constructor; nothing is
            // sent from this page.
            Navigation.PushAsync(NextPage);
        }

        async void HidePopupDigitalSignature(object sender, EventArgs e)
        {
            // The frame slides 1000 units down over 500 ms before the overlay is hidden, so the
            // exit animation stays visible.
            await FramePopUpDigitalSignature.TranslateTo(0, 1000, 500);
            OverlayDigitalSignature.IsVisible = false;
        }

        async void confirmButton_Tapped(object sender, EventArgs e)
        {
            // The overlay is made visible first so that the frame sliding back to 0 can be seen.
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
            // A null selection maps to null rather than calling ToString, which lets the checks
            // below handle a missing address.
            string addressItem = pickerAddresses.SelectedItem == null ? null : pickerAddresses.SelectedItem.ToString();
            DateTime dateItem = pickerDate.Date;
            object implantItem = pickerImplant.SelectedItem;
            object presenceItem = pickerPresence.SelectedItem;

            // The implant and date selections are read above but play no part in enabling the
            // button.
            if (addressItem != null && presenceItem != null)
            {
                sendButton.Style = (Style)Application.Current.Resources["GradientButton"];
                sendButton.IsEnabled = true;
            }
            else
            {
                sendButton.Style = (Style)Application.Current.Resources["GrayButton"];
                sendButton.IsEnabled = false;
            }


            #region Show sections on type of AddressPDR

            if (addressItem != null)
            {
                // Addresses whose text contains "IT" show the out-of-hours section and hide the
                // serial number section; all other addresses do the reverse.
                if (addressItem.Contains("IT"))
                {
                    stackInfoTermination.IsVisible = true;
                    stackRemoveImplant.IsVisible = false;
                    stackSerialNumber.IsVisible = false;
                    stackOutWork.IsVisible = true;
                }
                else
                {
                    stackInfoTermination.IsVisible = true;
                    stackSerialNumber.IsVisible = true;
                    stackOutWork.IsVisible = false;

                    // getSerialPDR has to run first, because it is what sets SerialPDR, which the
                    // next line reads.
                    profileViewModel.getSerialPDR(profileViewModel.getPodPDR(addressItem));
                    serialNumber.Text = profileViewModel.SerialPDR;
                }
            }

            #endregion

            #region Show phone number on check presence of customer

            // The phone number row appears only when the presence answer is the entry at index 1.
            if (presenceItem == typeChoice[1])
            {
                stackNumberPhone.IsVisible = true;
            }
            else
            {
                stackNumberPhone.IsVisible = false;
            }

            #endregion
        }

        private void AddressPickerFocus(object sender, EventArgs e)
        {
            // The address picker uses CustomFocus, while the other pickers use the standard Focus
            // call.
            pickerAddresses.CustomFocus();
        }

        private void DatePickerFocus(object sender, EventArgs e)
        {
            pickerDate.Focus();
        }

        private void ImplantPickerFocus(object sender, EventArgs e)
        {
            pickerImplant.Focus();
        }

        private void PresencePickerFocus(object sender, EventArgs e)
        {
            pickerPresence.Focus();
        }

        private void OutHoursPickerFocus(object sender, EventArgs e)
        {
            pickerOutHours.Focus();
        }
    }
}
