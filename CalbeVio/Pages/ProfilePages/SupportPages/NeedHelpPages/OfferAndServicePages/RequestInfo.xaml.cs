/*
 * A form page where the user picks a supply address, an information type and an argument that
 * depends on the type, writes a note, and then moves on to an OTP page carrying a request built
 * from those choices. Choosing a type reloads the argument list from support data whose parent key
 * is the type's key. EnableSendButton turns the send button on only when all three pickers have a
 * selection and the note is filled in. GoToPinPage reads each selection by SelectedIndex into the
 * backing lists, so each list must stay the same as its picker's ItemsSource.
 */
using CalbeVio.Controls;
using CalbeVio.Helpers;
using CalbeVio.Model;
using CalbeVio.Pages.ProfilePages.SettingsPages;
using CalbeVio.FenrelioApiService.Requests;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Shapes;
using System.Collections.Generic;
using System;
using System.Linq;
using CalbeVio.Utility;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.OfferAndServicePages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestInfo : BaseContentPage
    {
        /// <summary>
        /// Replaced with a new list on each type change, so pickerArguments.ItemsSource is
        /// reassigned every time to keep indexes matching.
        /// </summary>
        public List<CMS_SupportData> Arguments { get; set; }

        /// <summary>
        /// Also the page's BindingContext; it supplies the address list and the lookups from
        /// address to pod/pdr and asset id.
        /// </summary>
        ProfileViewModel profileViewModel = new ProfileViewModel();
        public List<CMS_SupportData> InfoTypeList = new List<CMS_SupportData>();

        public RequestInfo()
        {
            this.BindingContext = profileViewModel;
            profileViewModel.removeLoader();

            InitializeComponent();
           

            // Sorted by SupportOrder, and bound as the picker's source, so
            // pickerType.SelectedIndex indexes this list directly.
            InfoTypeList = SupportDataHelper.GetDataByType(SupportDataType.TipologiaInformazioni)
                                                .OrderBy(x => x.SupportOrder)
                                                .ToList();

            Arguments = new List<CMS_SupportData>();

            pickerAddresses.ItemsSource = profileViewModel.listAddressesPDR;
            pickerType.ItemsSource = InfoTypeList;
            pickerArguments.ItemsSource = Arguments;

            Utilities.TraceAnalyticsPage("page_REQUESTINFO");
        }

        private async void GoToPinPage(object sender, EventArgs e)
        {
            var requestObject = new RequestJson0525();
            

            // Each picker index must be a real selection; an index of -1 (nothing chosen) would
            // throw when indexing these lists.
            string _addressPDR = profileViewModel.getPodPDR(profileViewModel.listAddressesPDR[pickerAddresses.SelectedIndex]);
            requestObject.podPdr = _addressPDR;
            // The asset id is looked up from the pod/pdr string, not from the address item.
            requestObject.assetId = profileViewModel.getAssetID(_addressPDR);

            requestObject.subject1 = InfoTypeList[pickerType.SelectedIndex].SupportKey;
            requestObject.subject2 = Arguments[pickerArguments.SelectedIndex].SupportKey;

            requestObject.note = MessageEditorView.Text;

            OTPRequestInfoPage otpRequestInfo = new OTPRequestInfoPage(requestObject);
            // The push is not awaited, so the handler returns before navigation completes.
            _ = Navigation.PushAsync(otpRequestInfo);
        }

        private async void sendButton_Tapped(object sender, EventArgs e)
        {
            // The overlay is shown before the slide so the popup is visible while it moves to y=0
            // over 500 ms.
            OverlayDigitalSignature.IsVisible = true;
            await FramePopUpDigitalSignature.TranslateTo(0, 0, 500, null);
        }

        private async void HidePopupDigitalSignature(object sender, EventArgs e)
        {
            // The reverse order: slide down by 1000 first, then hide the overlay once the
            // animation ends.
            await FramePopUpDigitalSignature.TranslateTo(0, 1000, 500, null);
            OverlayDigitalSignature.IsVisible = false;
        }

        public void EnableSendButton(object sender, EventArgs e)
        {
            object pickerAddresses_SelectedItem = pickerAddresses.SelectedItem;
            object pickerType_SelectedItem = pickerType.SelectedItem;
            object pickerArguments_SelectedItem = pickerArguments.SelectedItem;

            // A null or empty note blocks sending, but a note of only spaces passes.
            if (pickerAddresses_SelectedItem != null && pickerType_SelectedItem != null && pickerArguments_SelectedItem != null && MessageEditorView.Text != "" && MessageEditorView.Text != null)
            {
                sendButton.Style = (Style)Application.Current.Resources["GradientButton"];
                sendButton.IsEnabled = true;
            }
            else
            {
                sendButton.Style = (Style)Application.Current.Resources["GrayButton"];
                sendButton.IsEnabled = false;
            }


        }

        private void pickerType_SelectedIndexChanged(object sender, EventArgs e)
        {
            var SupportKey = (sender as CustomShortPicker).SelectedItem as CMS_SupportData;
            string key = SupportKey.SupportKey;

            Arguments = new List<CMS_SupportData>();
            // The arguments are the support entries whose parent key is the selected type's key,
            // ordered by SupportOrder.
            Arguments = SupportDataHelper.GetDataByParentKey(key)
                                                .OrderBy(x => x.SupportOrder)
                                                .ToList();

            pickerArguments.ItemsSource = Arguments;
            // Preselects the first argument so a type change leaves the arguments picker with a
            // selection.
            pickerArguments.SelectedIndex = 0;
            stackPickerArguments.IsVisible = true;
        }

        void AddressPickerFocus(object sender, EventArgs e)
        {
            pickerAddresses.CustomFocus();
        }

        void TypePickerFocus(object sender, EventArgs e)
        {
            pickerType.Focus();
        }

        void ArgumentsPickerFocus(object sender, EventArgs e)
        {
            pickerArguments.Focus();
        }
    }
}
