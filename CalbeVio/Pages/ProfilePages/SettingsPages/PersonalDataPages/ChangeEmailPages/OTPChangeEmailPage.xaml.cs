/*
 * Sends a one-time code when the page opens, shows the user's masked phone number, and checks the
 * code the user enters against the operation id returned by the send call. Each send stores that
 * id and resets the attempt counter to three. Each failed check lowers the counter and updates an
 * error popup, which switches to a final message once the counter reaches zero. Popups slide in
 * and out while their overlays are shown or hidden.
 */
using System;
using System.Threading.Tasks;
using CalbeVio.Helpers;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.ViewModels;
using Xamarin.Forms;

namespace CalbeVio.Pages.ProfilePages.SettingsPages.PersonalDataPages.ChangeEmailPages
{
    public partial class OTPChangeEmailPage : BaseContentPage
    {
        ProfileViewModel profileViewModel = new ProfileViewModel();

        string operatioID = "";
        int attempts = 3;
        /// <summary>
        /// The translated error text is split at '@' so the remaining attempt count can be placed
        /// between the first and second pieces.
        /// </summary>
        string[] descriptionMess = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpOTPError_Description").Split('@');

        public OTPChangeEmailPage()
        {
            BindingContext = profileViewModel;
            InitializeComponent();
            // Set label with number phone
            settingUI();
            // Send OTP
            sendOTPAsync();
            // Analytics
            Utility.Utilities.TraceAnalyticsPage("page_OTPCHANGEEMAIL", null);
        }
        
        void settingUI()
        {  
            var phone = SavedEntityInstance.CurrentUserStatic.Telephone;
            // Keeps the first and last three characters, so "0123456789" becomes "012*****789".
            var startPhone = phone.Substring(0, 3);
            var endPhone = phone.Substring(phone.Length - 3);
            var formatedPhone = startPhone + "*****" + endPhone;
            descriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_ChangeUsernameOTP_DescriptionSentSMS") + " " + formatedPhone;
            popUpSentMessDescriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description") + " " + formatedPhone;
            popUpOTPErrorDescription.Text = descriptionMess[0] + attempts.ToString() + descriptionMess[1];
        }

        async Task sendOTPAsync()
        {
            profileViewModel.IsBusy = true;
            SendOTPResponse result = await profileViewModel.GetSendOTPResponse("");
            // Resetting here means every resend gives three fresh attempts.
            attempts = 3;
            // The null-conditional chain leaves operatioID null if the response or its data is
            // missing.
            operatioID = result?.data?.operationId;
            profileViewModel.removeLoader();
        }

        async void confirmButton_Tapped(object sender, EventArgs e)
        {
            string OTPCode = "";
            // Cells are joined in list order, so cells 4, 7, 1, 9 give "4719".
            foreach (CalbeVio.Models.PinCellModel pinCell in pinGroup.ListPinCellModel)
            {
                OTPCode += pinCell.CellValue;
            }
            profileViewModel.IsBusy = true;
            var verifyResult = await profileViewModel.GetVerifyOTPResponse(OTPCode, operatioID);
            // Any status other than "OK" counts as a failure; on success this handler only removes
            // the loader.
            if (verifyResult.statusMessage != "OK")
            {
                attempts--;
                // Starting from three, the first failure shows 2 and the second shows 1; the third
                // reaches 0 and shows the final title and message instead.
                if (attempts > 0)
                {
                    popUpOTPErrorDescription.Text = descriptionMess[0] + attempts.ToString() + descriptionMess[1];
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
            // The frame slides 1000 units down before its overlay is hidden, so the animation
            // stays visible.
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

        async void backButton(object sender, System.EventArgs e)
        {
            await Navigation.PopAsync();
        }

        private async void ResendButton_Clicked(object sender, System.EventArgs e)
        {
            await sendOTPAsync();
            // The confirmation popup appears only after the new code request has completed.
            ShowPopUpSentMess();
        }
    }
}
