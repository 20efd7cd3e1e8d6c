/*
 * Runs the one-time-code step of username recovery. On creation it asks the backend to text a code
 * to the given phone number. It then checks the code the user types and, if accepted, makes a
 * follow-up Web0575 call whose result decides between a success popup and a generic error. The
 * operation id returned by a send is kept in a field and passed with each verify call. A counter
 * of remaining attempts drops on each rejected code and feeds the error popup text; a successful
 * send, including a resend, sets it back to 3.
 */
using System;
using System.Threading.Tasks;
using CalbeVio.Helpers;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.FenrelioApiService.Responses;
using CalbeVio.Utility;
using CalbeVio.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.LoginPages.RecoveryUsernamePages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OTPRecoveryUsernamePage : BaseContentPage
    {
        LoginViewModel ViewModel = new LoginViewModel();
        /// <summary>
        /// Operation id from the most recent successful send; it stays empty until a send succeeds
        /// and is passed unchanged with every verify call.
        /// </summary>
        private string operatioID = "";
        private int attempts = 3;
        private bool otpSent = false;

        string email;
        string phoneNumber;
        string fiscalCode;

        /// <summary>
        /// Split at '@' so the remaining-attempts count can be placed between the first two parts;
        /// the text needs at least one '@', or reading part [1] throws.
        /// </summary>
        string[] descriptionMess = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpOTPError_Description").Split('@');

        public OTPRecoveryUsernamePage(string Email, string PhoneNumber, string FiscalCode)
        {

            email = Email;
            phoneNumber = PhoneNumber;
            fiscalCode = FiscalCode;

            BindingContext = ViewModel;
            InitializeComponent();


            settingUI();
            // Started without awaiting, so the constructor returns while the request runs; the
            // loader turned on inside is cleared when it finishes.
            sendOTPAsync();
            Utilities.TraceAnalyticsPage("page_OTPRECOVERYUSERNAME");

        }

        private void settingUI()
        {
            string numbertxt = phoneNumber;
            // Masks all but the first and last three characters, e.g. 3331234567 becomes
            // 333*****567; a number shorter than three characters makes Substring throw.
            string primeTreNum = numbertxt.Substring(0, 3);
            string ultimeTreNum = numbertxt.Substring(numbertxt.Length - 3);

            string numberShow = primeTreNum + "*****" + ultimeTreNum;

            descriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_ChangeUsernameOTP_DescriptionSentSMS") + " " + numberShow;
            popUpSentMessDescriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description") + " " + numberShow;

            popUpOTPErrorDescription.Text = descriptionMess[0] + attempts.ToString() + descriptionMess[1];
        }

        private async Task sendOTPAsync()
        {
            ViewModel.IsBusy = true;

            SendOTPResponse responseOTP = await ViewModel.GetSendOTP_PUBLIC_Response(phoneNumber);

            if (responseOTP?.data != null)
            {
                // A newly sent code gives the user a fresh set of three tries.
                attempts = 3;
                otpSent = true;
                operatioID = responseOTP.data.operationId;
                ViewModel.removeLoader();
            }
            else
            {
                otpSent = false;
                ShowPopUpOTPError();
                ViewModel.removeLoader();
            }
        }

        async void confirmButton_Tapped(object sender, EventArgs e)
        {
            string pinText = "";
            // Cell values are joined in list order, so cells holding 1, 2, 3, 4 give "1234"; an
            // empty cell adds nothing.
            foreach (var cell in pinGroup.ListPinCellModel)
            {
                pinText += cell.CellValue;
            }

            ViewModel.IsBusy = true;

            VerifyOTPResponse responseOTP = await ViewModel.GetVerifyOTP_PUBLIC_Response(pinText, operatioID);

            // Any status other than "OK" counts as a wrong code and uses up one attempt.
            if (responseOTP.statusMessage == "OK")
            {
                Web0575Response Web0575Data = await ViewModel.GetWeb0575Data();
                if (Web0575Data != null)
                {
                    // Only the first entry of responseJson decides the outcome.
                    if (Web0575Data.data.responseJson[0].result == "OK")
                    {
                        ViewModel.removeLoader();
                        InfoOverlay.IsVisible = true;
                        AlertPopupTemplate.IsVisible = true;
                        await FramePopUp.TranslateTo(0, 0, 200);
                    }
                    else
                    {
                        Utilities.ShowGenericError(this);
                        ViewModel.removeLoader();
                    }
                }
                else
                {
                    Utilities.ShowGenericError(this);
                    ViewModel.removeLoader();
                }
            }
            else
            {
                attempts--;
                // Starting from 3, the first failure shows 2, the second shows 1, and the third
                // reaches 0 and swaps in the final title and description; later failures keep
                // those texts.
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
                ViewModel.removeLoader();
            }

        }

        private async void HideInfoPopup(object sender, EventArgs e)
        {
            // The frame slides off-screen before the overlays are hidden, so the closing animation
            // stays visible.
            await FramePopUp.TranslateTo(0, 2000, 200);
            HelpPopupTemplate.IsVisible = false;
            AlertPopupTemplate.IsVisible = false;
            InfoOverlay.IsVisible = false;
        }

        private async void ShowPopUpSentMess()
        {
            OverlaySentMess.IsVisible = true;
            await FramePopUpSentMess.TranslateTo(0, 0, 500);
        }

        private async void HidePopupSentMess(object sender, EventArgs e)
        {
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

        public async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        private async void ResendButton_Clicked(object sender, EventArgs e)
        {
            // Awaited so that otpSent reflects this resend; on failure, sendOTPAsync has already
            // shown the error popup.
            await sendOTPAsync();
            if (otpSent)
            {
                ShowPopUpSentMess();
            }
        }
    }
}
