/*
 * Guards a gas modification quote request behind a one-time code sent by SMS. The constructor
 * stores the request, binds the page to a ProfileViewModel, shows the masked phone number and
 * starts a code request without awaiting it; the operation id that request returns is kept for
 * verification. Confirming joins the pin cells into a code and verifies it with that id. Only an
 * "OK" verification sends the stored request, which then leads to the confirmation page or an
 * error. Failed checks count down a shared attempts field, which each resend resets to three.
 */
using CalbeVio.Helpers;
using CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages;
using CalbeVio.FenrelioApiService;
using CalbeVio.Models;
using CalbeVio.Utility;
using CalbeVio.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.TechRequestPages.GasModificationQuotePages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OTPGasModificationQuotePage : BaseContentPage
    {
        ProfileViewModel profileViewModel = new ProfileViewModel();
        /// <summary>
        /// Request from the constructor, sent unchanged only after the code verifies.
        /// </summary>
        RequestJson0450 requestJson450;
        /// <summary>
        /// Operation id from the latest successful send; stays empty until one succeeds, and is
        /// sent with the pin on every verification.
        /// </summary>
        string operatioID = "";
        /// <summary>
        /// Remaining tries shown in the error popup; each failed verification lowers it, and it is
        /// set back to 3 once a send call returns.
        /// </summary>
        int attempts = 3;
        /// <summary>
        /// Split on '@' into the text before and after the attempt count, so with 3 tries the label
        /// reads part0 + "3" + part1; needs at least two parts.
        /// </summary>
        string[] descriptionMess = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpOTPError_Description").Split('@');
        public OTPGasModificationQuotePage(RequestJson0450 _requestJson0450)
        {
            requestJson450 = _requestJson0450;
            BindingContext = profileViewModel;
            InitializeComponent();
            settingUI();
            // Not awaited, so the constructor finishes while the code request is still running.
            sendOTPAsync();
            Utilities.TraceAnalyticsPage("page_OTPGASMODIFICATIONQUOTE", null);
        }

        #region Methods
        private void settingUI()
        {
            string numberTel = SavedEntityInstance.CurrentUserStatic.Telephone;
            // Keeps the first and last three characters, so "612345678" becomes "612*****678"; the
            // phone number needs at least three characters.
            string message = numberTel.Substring(0, 3) + "*****" + numberTel.Substring(numberTel.Length - 3);
            descriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_ChangeUsernameOTP_DescriptionSentSMS") + " " + message;
            popUpSentMessDescriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description") + " " + message;
            popUpOTPErrorDescription.Text = descriptionMess[0] + attempts.ToString() + descriptionMess[1];
        }
        async Task sendOTPAsync()
        {
            profileViewModel.IsBusy = true;
            try
            {
                var resultOTPResponse = await profileViewModel.GetSendOTPResponse("");
                // The reset happens even when the response carries no data.
                attempts = 3;
                if (resultOTPResponse?.data != null)
                    operatioID = resultOTPResponse.data.operationId;
                else
                    Utilities.ShowGenericError(this);
            }
            catch (Exception)
            {
                Utilities.ShowGenericError(this);
            }
            finally
            {
                // In finally, so the loader is cleared on success, empty response and exception
                // alike.
                profileViewModel.removeLoader();
            }
        }

        async void confirmButton_Tapped(System.Object sender, System.EventArgs e)
        {
            string PinCode = "";
            // Cells are joined in list order, so cells 1, 2, 3, 4 give "1234".
            foreach (PinCellModel pinCell in pinGroup.ListPinCellModel)
            {
                PinCode += pinCell.CellValue;
            }
            //Validar nuevo OTP
            //Vaidar el Operation Id
            profileViewModel.IsBusy = true;
            var verifyOTPResponse = await profileViewModel.GetVerifyOTPResponse(PinCode, operatioID);
            // Only an exact "OK" counts as verified; any other status uses up a try.
            if (verifyOTPResponse.statusMessage == "OK")
            {
                var responseResponse = await profileViewModel.SendRequest450(requestJson450);


                if(responseResponse != null)
                {
                    // Only the first entry of responseJson decides the outcome.
                    if(responseResponse.data.responseJson[0].result == "OK")
                    {
                        profileViewModel.removeLoader();
                        var page = new SentRequestOfferPage(3);
                        Navigation.PushAsync(page);
                    } else {
                        // Code "901" gets its own message through ShowErrorAlready; every other
                        // failure code shows the generic error.
                        if (responseResponse.data.responseJson[0].code == "901")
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
                }
                else
                {
                    profileViewModel.removeLoader();
                    Utilities.ShowGenericError(this);
                }
            }
            else
            {
                // Starting from 3, the first failure leaves 2 and shows that count. The third
                // failure reaches 0 and swaps in the exhausted title and text, which later
                // failures keep.
                attempts--;
                if (attempts > 0)
                {
                    //Muestra el error de otp
                    popUpOTPErrorDescription.Text = descriptionMess[0] + attempts.ToString() + descriptionMess[1];
                }
                else
                {
                    //pase el numero de intentos
                    popUpOTPErrorDescription.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description2");
                    popUpOTPErrorTitle.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Title2");
                }
                // Shown on every failed verification, whichever text was chosen above.
                ShowPopUpOTPError();
                profileViewModel.removeLoader();
            }
        }
        #endregion
        #region PopupMessageControll
        async void ShowPopUpSentMess()
        {
            OverlaySentMess.IsVisible = true;
            // The overlay is shown first, then the frame slides to its resting position over 500
            // ms.
            await FramePopUpSentMess.TranslateTo(0, 0, 500);
        }

        async void HidePopupSentMess(System.Object sender, System.EventArgs e)
        {
            // Slides the frame 1000 units down before hiding the overlay, so the exit animation
            // stays visible.
            await FramePopUpSentMess.TranslateTo(0, 1000, 500);
            OverlaySentMess.IsVisible = false;
        }
        async void ShowPopUpOTPError()
        {
            OverlayOTPError.IsVisible = true;
            await FramePopUpOTPError.TranslateTo(0, 0, 500);
        }

        async void HidePopupOTPError(System.Object sender, System.EventArgs e)
        {
            await FramePopUpOTPError.TranslateTo(0, 1000, 500);
            OverlayOTPError.IsVisible = false;
        }
        #endregion
        #region back
        private async void backButton(System.Object sender, System.EventArgs e)
        {
            await Navigation.PopAsync();
        }
        #endregion
        #region resend
        private async void ResendButton_Clicked(System.Object sender, System.EventArgs e)
        {
            // Awaited so the sent popup appears only after the send finishes, whether or not it
            // succeeded.
            await sendOTPAsync();
            ShowPopUpSentMess();
        }
        #endregion
    }
}
