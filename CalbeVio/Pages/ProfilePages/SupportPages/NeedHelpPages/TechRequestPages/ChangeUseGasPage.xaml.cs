/*
 * Lets the user request a change of gas use for one of their supply addresses. The constructor
 * fills three pickers: addresses from the view model, and category and withdrawal-class options
 * from support data. Choosing values in the pickers turns the send button on or off. Sending
 * builds a request from the current selections and pushes the OTP page with it. Two handlers slide
 * a signature popup in and out.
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
using CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.TechRequestPages.ChangeUseGasPages;
using CalbeVio.Utility;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.TechRequestPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeUseGasPage : BaseContentPage
    {
        public List<CMS_SupportData> typeChoice { get; set; }
        public List<CMS_SupportData> classChoice { get; set; }

        private ProfileViewModel profileViewModel = new ProfileViewModel();
        public ChangeUseGasPage()
        {
            InitializeComponent();
            BindingContext = profileViewModel;
            typeChoice = new List<CMS_SupportData>();
            // Categories are sorted by SupportKey, so their order in the picker follows the keys,
            // not the order the data comes in.
            typeChoice = SupportDataHelper.GetDataByType(SupportDataType.CambioUsoGas).OrderBy(x => x.SupportKey).ToList();
            classChoice = SupportDataHelper.GetDataByType(SupportDataType.ClassePrelievo).ToList();
            pickerClass.ItemsSource = classChoice;
            pickerAddresses.ItemsSource = profileViewModel.listAddressPDRGas;
            pickerCategory.ItemsSource = typeChoice;
            pickerClass.SelectedIndex = 0;
            Utilities.TraceAnalyticsPage("page_CHANGEUSEGAS");
        }

        async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        async void GoToPinPage(object sender, EventArgs e)
        {
            // The send button is already disabled in this state, but this check stops a request
            // from being built without an address and a category.
            if (pickerAddresses.SelectedItem == null || pickerCategory.SelectedItem == null)
            {
                return;
            }
            var request0450 = new RequestJson0450();
            request0450.accountId = SavedEntityInstance.Fenrelio_AccountId;
            request0450.company = "FENRELIO";
            request0450.process = "ChangeOfUse";
            // The asset id below is looked up from this code, so the two assignments must stay in
            // this order.
            request0450.podPdr = profileViewModel.getPodPDR(pickerAddresses.SelectedItem.ToString());
            request0450.assetId = profileViewModel.getAssetID(request0450.podPdr);
            request0450.withdrawalClass = classChoice[pickerClass.SelectedIndex].SupportValue;
            // The effective date is today in the device's local time, written year-month-day.
            request0450.effectiveDate = DateTime.Now.ToString("yyyy-MM-dd");
            // The residence code is chosen only from the view model's check on the supply point
            // code.
            if (profileViewModel.checkIsResidentStatus(request0450.podPdr)) {
                request0450.residenceStatus = "01";
            } else {
                request0450.residenceStatus = "02";
            }
            request0450.gasSupplyUse = pickerCategory.SelectedItem.ToString();

            // The filled request goes to the OTP page, which takes over the rest of the flow.
            var i = new ChangeUseGasPages.OTPChangeUseGas(request0450);
            Navigation.PushAsync(i);
        }

        async void HidePopupDigitalSignature(object sender, EventArgs e)
        {
            // The popup first slides 1000 units down over 500 ms. The overlay is hidden only after
            // that.
            await FramePopUpDigitalSignature.TranslateTo(0, 1000, 500);
            OverlayDigitalSignature.IsVisible = false;
        }

        async void confirmButton_Tapped(object sender, EventArgs e)
        {
            // The overlay is shown before the slide-in so the animation can be seen.
            OverlayDigitalSignature.IsVisible = true;
            await FramePopUpDigitalSignature.TranslateTo(0, 0, 500);
        }

        void pickerType_SelectedIndexChanged(object sender, EventArgs e)
        {
            var addressSelector = pickerAddresses.SelectedItem;
            var categorySelector = pickerCategory.SelectedItem;
            // Send stays gray and disabled until both an address and a category are chosen.
            if (addressSelector != null && categorySelector != null)
            {
                sendButton.Style = (Style)Xamarin.Forms.Application.Current.Resources["GradientButton"];
                sendButton.IsEnabled = true;
            }
            else
            {
                sendButton.Style = (Style)Xamarin.Forms.Application.Current.Resources["GrayButton"];
                sendButton.IsEnabled = false;
            }
            // The class section appears once a category is picked. Nothing here hides it again.
            if (categorySelector != null) {
                stackClass.IsVisible = true;
            }
        }

        void AddressPickerFocus(object sender, EventArgs e)
        {
            pickerAddresses.CustomFocus();
        }

        void CategoryPickerFocus(object sender, EventArgs e)
        {
            pickerCategory.Focus();
        }

        void ClassPickerFocus(object sender, EventArgs e)
        {
            pickerClass.Focus();
        }
    }
}
