/*
 * Runs the SMS one-time-code step of an address change. On construction it masks the user's phone
 * number into the labels, requests a code and keeps the returned operation id. Confirm joins the
 * pin cells into a code and verifies it against that id. A non-OK result spends one of three tries
 * and shows an error popup. Resend requests a new code and then slides in a sent-message popup.
 */
using CalbeVio.Helpers;
using CalbeVio.Models;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.Utility;
using CalbeVio.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SettingsPages.PersonalDataPages.ChangeAddressPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OTPChangeAddressPage : BaseContentPage
    {

        private readonly ProfileViewModel profileViewModel = new ProfileViewModel();
        private string operatioID = "";
        private int attempts = 3;
        /// <summary>
        /// Split on '@' so the remaining-tries count can be placed between parts 0 and 1; the text
        /// needs at least one '@'.
        /// </summary>
        private readonly string[] descriptionMess = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpOTPError_Description").Split('@');
        public OTPChangeAddressPage()
        {
            BindingContext = profileViewModel;
            InitializeComponent();
            settingUI();
            // Not awaited, so the page appears while the request runs and the operation id stays
            // empty until it returns.
            sendOTPAsync();
            Utilities.TraceAnalyticsPage("page_OTPCHANGEADDRESS", null);
        }

        private void settingUI()
        {
            var phoneNumber = SavedEntityInstance.CurrentUserStatic.Telephone;
            // Keeps the first and last three digits, e.g. "5551234567" becomes "555*****567";
            // numbers shorter than three characters throw here.
            var firsNumber = phoneNumber.Substring(0, 3);
            var lastNumber = phoneNumber.Substring(phoneNumber.Length - 3);
            var phone = $"{firsNumber}*****{lastNumber}";

            descriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_ChangeUsernameOTP_DescriptionSentSMS") + " " + phone;
            popUpSentMessDescriptionLabel.Text = $"{TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description")} {phone}";
            popUpOTPErrorDescription.Text = $"{descriptionMess[0]}{attempts}{descriptionMess[1]}";
        }

        async Task sendOTPAsync()
        {
            profileViewModel.IsBusy = true;

            try
            {
                SendOTPResponse sendOTPResponse = await profileViewModel.GetSendOTPResponse("");
                // The count is reset only when the request returns; if it throws, the finally
                // block still clears the loader.
                attempts = 3;
                // A missing data object or id leaves the id as an empty string.
                operatioID = sendOTPResponse?.data?.operationId ?? "";
            }
            finally
            {
                profileViewModel.removeLoader();
            }
        }

        async void confirmButton_Tapped(object sender, EventArgs e)
        {
            string code = "";
            // Cell values are joined in list order to form the code.
            foreach (var item in pinGroup.ListPinCellModel)
            {
                code += item.CellValue;
            }

            profileViewModel.IsBusy = true;
            VerifyOTPResponse response = await profileViewModel.GetVerifyOTPResponse(code, operatioID);
            // Any status other than exactly "OK" counts as a failed try: with 3 tries, the first
            // two failures show 2 and then 1, and the third reaches 0 and shows the final title
            // and message.
            if (response.statusMessage != "OK")
            {
                attempts --;
                if(attempts > 0)
                {
                    popUpOTPErrorDescription.Text = $"{descriptionMess[0]}{attempts}{descriptionMess[1]}";
                }
                else
                {
                    popUpOTPErrorDescription.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description2");
                    popUpOTPErrorTitle.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Title2");
                }
                ShowPopUpOTPError();
            }
            profileViewModel.removeLoader();
        }
        private async void ShowPopUpSentMess()
        {

            OverlaySentMess.IsVisible = true;
            await FramePopUpSentMess.TranslateTo(0, 0, 500);
        }
        private async void HidePopupSentMess(object sender, EventArgs e)
        {
            // The frame slides down 1000 units over 500 ms before the overlay is hidden, so the
            // animation stays visible.
            await FramePopUpSentMess.TranslateTo(0, 1000, 500);
            OverlaySentMess.IsVisible = false;
        }

        private async void ShowPopUpOTPError()
        {

            OverlayOTPError.IsVisible = true;
            await FramePopUpOTPError.TranslateTo(0, 0, 500);
        }
        private async void HidePopupOTPError(object sender, EventArgs e)
        {
            await FramePopUpOTPError.TranslateTo(0, 1000, 500);
            OverlayOTPError.IsVisible = false;
        }

        private async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        async void ResendButton_Clicked(object sender, EventArgs e)
        {
            await sendOTPAsync();
            // Shown only after the awaited send returns.
            ShowPopUpSentMess();
        }
    }
}
