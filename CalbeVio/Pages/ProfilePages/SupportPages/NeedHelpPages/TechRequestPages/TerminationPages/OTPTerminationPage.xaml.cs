/*
 * Runs a one-time-password check before a termination request is submitted. The constructor keeps
 * the request, shows the user's masked phone in the labels and starts an OTP send. On confirm, the
 * pin cells are joined into a code and checked against the operation id from the latest send. Only
 * a verified code lets the stored request go out, and its first result leads to a success page, an
 * "already" error or a generic error. Failed checks count down the attempts shown in the error
 * popup, and each new send resets the count to three.
 */
namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.TechRequestPages.TerminationPages
{
    using CalbeVio.Helpers;
    using CalbeVio.Models.FenrelioApiResponses;
    using CalbeVio.FenrelioApiService;
    using CalbeVio.FenrelioApiService.Responses;
    using CalbeVio.Utility;
    using CalbeVio.ViewModels;
    using System;
    using System.Threading.Tasks;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OTPTerminationPage : BaseContentPage
    {
        /// <summary>
        /// Held from the constructor and sent only after the OTP check passes.
        /// </summary>
        RequestJson0450 requestJson450;

        ProfileViewModel profileViewModel = new ProfileViewModel();
        /// <summary>
        /// Set from the latest send. It becomes null when the send response or its data is null,
        /// and it is passed with the code on each check.
        /// </summary>
        string operatioID = "";
        /// <summary>
        /// Goes down by one on each failed check and is set back to three by every send.
        /// </summary>
        int attempts = 3;

        /// <summary>
        /// Split on '@' into the text before and after the attempt count, which is put between
        /// parts 0 and 1.
        /// </summary>
        string[] descriptionMess = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpOTPError_Description").Split(new char[] { '@' });

        public OTPTerminationPage(RequestJson0450 _requestJson0450)
        {
            requestJson450 = _requestJson0450;
            BindingContext = profileViewModel;
            InitializeComponent();
            settingUI();
           
            // Not awaited, so the constructor returns while the send runs and operatioID stays
            // empty until it ends.
            sendOTPAsync();
            Utilities.TraceAnalyticsPage("page_OTPTERMINATION", null);
        }

        private void settingUI()
        {
            string phone = SavedEntityInstance.CurrentUserStatic.Telephone;
            string sub1 = phone.Substring(0, 3);
            string sub3 = phone.Substring(phone.Length - 3);
            // Keeps the first and last three characters, so "3401234567" becomes "340*****567".
            string sub2 = sub1+"*****" + sub3;

            descriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_ChangeUsernameOTP_DescriptionSentSMS") + " " + sub2;
            popUpSentMessDescriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description") + " " + sub2;
            popUpOTPErrorDescription.Text = descriptionMess[0] + attempts.ToString() + descriptionMess[1];

        }

        async Task sendOTPAsync()
        {
            profileViewModel.IsBusy = true;
            SendOTPResponse sendOTPResponse = await profileViewModel.GetSendOTPResponse("");

            // Each new code gets a fresh set of three tries.
            attempts = 3;
            operatioID = sendOTPResponse?.data?.operationId;
            profileViewModel.removeLoader();
        }


        private async void confirmButton_Tapped(object sender, EventArgs e)
        {
            string otp = "";

            // The cells are joined in list order, so their order sets the digit order of the code.
            foreach (Models.PinCellModel pinCellModel in pinGroup.ListPinCellModel)
            {
                otp = otp + pinCellModel.CellValue;
            }

            profileViewModel.IsBusy = true;
            VerifyOTPResponse verifyOTPResponse = await profileViewModel.GetVerifyOTPResponse(otp, operatioID);

            // Only an exact "OK" counts as verified, and anything else uses up an attempt.
            if (verifyOTPResponse.statusMessage == "OK")
            {
                Web0450Response web0450Response = await profileViewModel.SendRequest450(requestJson450);

                if (web0450Response != null)
                {
                    // Only the first entry of responseJson decides the outcome.
                    if (web0450Response.data.responseJson[0].result == "OK")
                    {
                        profileViewModel.removeLoader();
                        Pages.SuppliesPages.SupplyDetailOffersPages.SentRequestOfferPage channgePasswordPage = new Pages.SuppliesPages.SupplyDetailOffersPages.SentRequestOfferPage(3);
                        Navigation.PushAsync(channgePasswordPage);
                    }
                    else if (web0450Response.data.responseJson[0].code == "901")
                    {
                        ShowErrorAlready(sender, e);
                        profileViewModel.removeLoader();
                    }
                    else
                    {
                        profileViewModel.removeLoader();
                        Utilities.ShowGenericError(this);
                    }
                }
                else
                {
                    profileViewModel.removeLoader();
                    Utilities.ShowGenericError(this);
                }
            }
            else
            {
                // For example, 3 goes to 2 and the popup shows 2. The third failure reaches 0 and
                // the popup switches to the final title and text, which later failures keep
                // showing.
                attempts--;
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
                profileViewModel.removeLoader();
            }
        }

        async void ShowPopUpSentMess()
        {
            OverlaySentMess.IsVisible = true;
            // The overlay is shown first, then the frame slides to its resting place over 500 ms.
            await FramePopUpSentMess.TranslateTo(0f, 0, 500, null);
        }

        private async void HidePopupSentMess(object sender, EventArgs e)
        {
            // The frame slides off screen before the overlay is hidden, so the overlay stays
            // visible during the animation.
            await FramePopUpSentMess.TranslateTo(0f, 1000, 500);
            OverlaySentMess.IsVisible = false;
        }

        async void ShowPopUpOTPError()
        {
            OverlayOTPError.IsVisible = true;
            await FramePopUpOTPError.TranslateTo(0f, 0, 500, null);
        }

        private async void HidePopupOTPError(object sender, EventArgs e)
        {
            await FramePopUpOTPError.TranslateTo(0f, 1000, 500);
            OverlayOTPError.IsVisible = false;
        }

        async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        private async void ResendButton_Clicked(object sender, EventArgs e)
        {
            // Awaited so the popup appears only after the new send has finished and the counter
            // has been reset.
            await sendOTPAsync();
            ShowPopUpSentMess();
        }
    }
}
