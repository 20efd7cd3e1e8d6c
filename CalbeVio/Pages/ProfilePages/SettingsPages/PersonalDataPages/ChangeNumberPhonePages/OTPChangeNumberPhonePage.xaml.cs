/*
 * Runs the one-time-code check for changing the phone number. On construction it masks the user's
 * telephone, fills the labels, starts a code request and logs the page view. The send request
 * stores an operation id in a field, and that id is sent back with the typed digits when confirm
 * is tapped. Each failed check lowers a counter shown in the error pop-up. Resend repeats the send
 * request, which resets that counter when it succeeds.
 */
using System;
using System.Threading.Tasks;
using CalbeVio.Controls;
using CalbeVio.Helpers;
using CalbeVio.Models;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.Utility;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SettingsPages.PersonalDataPages.ChangeNumberPhonePages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OTPChangeNumberPhonePage : BaseContentPage
    {

        private ProfileViewModel profileViewModel = new ProfileViewModel();
        /// <summary>
        /// Set by sendOTPAsync; stays empty if the request throws or returns no operationId, and
        /// confirm still sends it.
        /// </summary>
        string operatioID = "";
        int attempts = 3;
        /// <summary>
        /// The translation is split on '@' so the attempt count can sit between parts 0 and 1; the
        /// text needs at least one '@'.
        /// </summary>
        string[] descriptionMess = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpOTPError_Description").Split('@');
        public OTPChangeNumberPhonePage()
        {
            BindingContext = profileViewModel;
            InitializeComponent();
            settingUI();
            // Not awaited, so the constructor returns before the request completes; sendOTPAsync
            // catches its own exceptions.
            _ = sendOTPAsync();
            Utilities.TraceAnalyticsPage("page_OTPCHANGENUMBERPHONE", null);
        }

        private void settingUI()
        {
            var numberphone = SavedEntityInstance.CurrentUserStatic.Telephone;
            // Keeps the first and last three characters, so "0123456789" becomes "012*****789";
            // the number needs at least three characters.
            string sub1 = numberphone.Substring(0, 3);
            string sub2 = numberphone.Substring(numberphone.Length - 3);
            var mask = sub1 + "*****" + sub2;
            descriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_ChangeUsernameOTP_DescriptionSentSMS") + " " +  mask;
            popUpSentMessDescriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description") + " " + mask;
            popUpOTPErrorDescription.Text = descriptionMess[0] + attempts.ToString() + descriptionMess[1];
        }

        private async Task sendOTPAsync()
        {
            profileViewModel.IsBusy = true;
            try
            {
                SendOTPResponse sendOTPResponse = await profileViewModel.GetSendOTPResponse("");
                // Reached only if the await completes without throwing.
                attempts = 3;
                operatioID = sendOTPResponse?.data?.operationId ?? "";
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex);
            }
            finally
            {
                // Runs on both success and exception, so the loader is always cleared.
                profileViewModel.removeLoader();
            }
        }

        private async void confirmButton_Tapped(System.Object sender, System.EventArgs e)
        {

            string otp = "";
            // Digits are joined in list order to form the code.
            foreach (PinCellModel item in pinGroup.ListPinCellModel)
            {
                otp += item.CellValue;
            }
            profileViewModel.IsBusy = true;
            var verifyOTPResponse = await profileViewModel.GetVerifyOTPResponse(otp, operatioID);
            // Any status other than "OK" counts as a failure.
            if (verifyOTPResponse.statusMessage != "OK")
            {
                // For example, 3 becomes 2 and the pop-up shows 2; at 0 or below, the
                // out-of-attempts texts replace it.
                attempts--;
                if(attempts > 0){
                    popUpOTPErrorDescription.Text = descriptionMess[0] + attempts.ToString() + descriptionMess[1];
                }
                else{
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
            // Slides the frame back to its layout position.
            await FramePopUpSentMess.TranslateTo(0, 0, 500);
        }

        private async void HidePopupSentMess(object sender, EventArgs e)
        {
            // Moves the frame 1000 units down, then hides the overlay after the animation.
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

        private async void backButton(System.Object sender, System.EventArgs e)
        {
            await Navigation.PopAsync();
        }

        private async void ResendButton_Clicked(object sender, EventArgs e)
        {
            await sendOTPAsync();
            // Shown once the send call returns, even if it failed.
            ShowPopUpSentMess();
        }
    }
}
