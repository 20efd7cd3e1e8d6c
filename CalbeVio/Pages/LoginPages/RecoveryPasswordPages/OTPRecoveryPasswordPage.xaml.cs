/*
 * Verifies a one-time code sent by SMS before resetting a password. The constructor keeps the
 * reset request, shows the phone number with its middle masked, and requests a code right away.
 * The operation ID from that request goes back with the typed code on confirm. A verified code
 * triggers the password reset and a success popup whose close returns to the root page. A wrong
 * code lowers the attempt count shown in an error popup, and resending asks for a new code and
 * restores the count to three.
 */
using System;
using CalbeVio.Models;
using CalbeVio.FenrelioApiService.Requests;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.Controls;
using CalbeVio.Utility;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.Helpers;
using System.Threading.Tasks;
namespace CalbeVio.Pages.LoginPages.RecoveryPasswordPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OTPRecoveryPasswordPage : BaseContentPage
    {
        string numberPhone;

        string email;
        string username;
        private ServiceRequest_ResetPassword _User { get; set; }
        private RecoveryPasswordViewModel ViewModel = new RecoveryPasswordViewModel(null);

        string operatioID = "";
        int attempts = 3;

        /// <summary>
        /// The translated text is split at '@' so the remaining attempt count can be placed between
        /// the two halves, e.g. part 0 + "2" + part 1.
        /// </summary>
        String[] descriptionMess = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpOTPError_Description").Split('@');

        public OTPRecoveryPasswordPage(string Email = null, string NumberPhone = null, string UserName = null, ServiceRequest_ResetPassword User = null)
        {
            _User = User;
            
            email = Email;
            // The phone number and username come from the reset request, not from the NumberPhone
            // and UserName arguments.
            numberPhone = User.mobilePhone;
            username = User.username;
            
            BindingContext = ViewModel;
            InitializeComponent();
            settingUI();
            // Not awaited, so the page shows while the request runs and operatioID stays empty
            // until the response arrives.
            sendOTPAsync();
            Utilities.TraceAnalyticsPage("page_OTPRECOVERYPASSWORD");


        }

        private void settingUI() {

            var NumberPhoneObsured = numberPhone ?? _User.mobilePhone;

            // Keeps the first and last three characters and always inserts five asterisks, e.g.
            // "3471234567" becomes "347*****567". The number needs at least three characters or
            // Substring throws.
            var front = NumberPhoneObsured.Substring(0, 3);
            var back = NumberPhoneObsured.Substring(NumberPhoneObsured.Length-3);
            var NumberPhoneObsuredView = front + "*****" + back;
            descriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_ChangeUsernameOTP_DescriptionSentSMS") + " " + NumberPhoneObsuredView;
            popUpSentMessDescriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description") + " " + NumberPhoneObsuredView;
            this.popUpOTPErrorDescription.Text = descriptionMess[0] + attempts.ToString() + descriptionMess[1];
        }

        async Task sendOTPAsync()
        {
            ViewModel.IsBusy = true;
            var response = await ViewModel.GetSendOTP_PUBLIC_Response(this.numberPhone);
            // Each new code restores the full three attempts, so resending also resets the count.
            attempts = 3;
            // Save the OperationID of the OTP

            operatioID = response?.data?.operationId ?? "";
            ViewModel.removeLoader();

        }

        private async void confirmButton_Tapped(object sender, EventArgs e)
        {
            string code = "";
            // The code is built by joining the cell values in the order the pin group lists them.
            foreach (var pinCellModel in this.pinGroup.ListPinCellModel)
            {
                code += pinCellModel.CellValue;
            }

            this.ViewModel.IsBusy = true;

            var response = await ViewModel.GetVerifyOTP_PUBLIC_Response(code, operatioID, false);

            // Only a status message of exactly "OK" counts as verified.
            if (response.statusMessage == "OK")
            {
               
                // A null result from the reset is treated as failure and shows the generic error.
                if (await ViewModel.resetPassword(_User) != null)
                {
                    ViewModel.removeLoader();

                    InfoOverlay.IsVisible = true;
                    this.AlertPopupTemplate.IsVisible = true;
                    await FramePopUp.TranslateTo(0, 0, 200);
                } else
                {
                    Utilities.ShowGenericError(this);
                    ViewModel.removeLoader();
                }

            }
            else
            {
                // With three attempts, the first wrong code leaves 2 and the second leaves 1, each
                // shown with the count. The third reaches 0 and swaps in the final title and text,
                // and later failures keep that text.
                attempts = attempts - 1;
                if (attempts > 0)
                {
                    this.popUpOTPErrorDescription.Text = descriptionMess[0] + attempts.ToString() + descriptionMess[1];
                }
                else
                {
                    this.popUpOTPErrorDescription.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description2");
                    this.popUpOTPErrorTitle.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Title2");
                }
                ShowPopUpOTPError();

                ViewModel.removeLoader();
            }
        }


        public async void HideInfoPopup(object sender, EventArgs e)
        {
            // Slides the popup off screen before hiding it, then returns to the root page.
            await FramePopUp.TranslateTo(0, 2000, 200);
            HelpPopupTemplate.IsVisible = false;
            this.AlertPopupTemplate.IsVisible = false;
            InfoOverlay.IsVisible = false;
            await Navigation.PopToRootAsync();
        }


        async void ShowPopUpSentMess()
        {
            OverlaySentMess.IsVisible = true;
            await FramePopUpSentMess.TranslateTo(0, 0, 500);

        }

        async void HidePopupSentMess(object sender, EventArgs e)
        {
            await FramePopUpSentMess.TranslateTo(0, 1000, 500);
            OverlaySentMess.IsVisible = false;
        }

        async void ShowPopUpOTPError()
        {
            OverlayOTPError.IsVisible = true;
            await FramePopUpOTPError.TranslateTo(0, 0, 500);

        }

        async void HidePopupOTPError(object sender, EventArgs e)
        {
            await FramePopUpOTPError.TranslateTo(0, 1000, 500);
            OverlayOTPError.IsVisible = false;
        }


        public async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }


        async void ResendButton_Clicked(object sender, System.EventArgs e)
        {
            // Awaited here so the sent-message popup appears only after the new code has been
            // requested.
            await sendOTPAsync();
            ShowPopUpSentMess();
        }
    }
}
