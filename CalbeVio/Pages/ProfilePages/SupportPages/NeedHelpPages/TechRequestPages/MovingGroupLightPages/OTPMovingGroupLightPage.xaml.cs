/*
 * Runs a one-time-password check before submitting a tech request passed in from the previous
 * page. The constructor masks the user's phone number into the labels and requests an SMS code.
 * That call stores the operation id and resets the attempt counter to three. Confirming joins the
 * pin cells into a code and verifies it against that operation id. Only a verified code triggers
 * the request submission; each failed check spends one attempt and shows the error popup.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.Helpers;
using CalbeVio.Models;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages;
using CalbeVio.FenrelioApiService;
using CalbeVio.FenrelioApiService.Requests;
using CalbeVio.FenrelioApiService.Responses;
using CalbeVio.Utility;
using CalbeVio.ViewModels;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.TechRequestPages.MovingGroupLightPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OTPMovingGroupLightPage : BaseContentPage
    {
        /// <summary>
        /// Request payload built by the caller; it is sent only after the OTP has been verified.
        /// </summary>
        private RequestJson0450 requestJson450;
        private ProfileViewModel profileViewModel = new ProfileViewModel();
        private string operatioID = "";
        private int attempts = 3;
        /// <summary>
        /// Localized error text split on '@'; the remaining attempt count is inserted between the
        /// first two pieces.
        /// </summary>
        private string[] descriptionMess = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpOTPError_Description").Split('@');

        public OTPMovingGroupLightPage(RequestJson0450 _requestJson0450)
        {
            // BindingContext is set before InitializeComponent so the XAML bindings resolve
            // against this view model, and settingUI runs after it because it writes to the named
            // labels.
            requestJson450 = _requestJson0450;
            this.BindingContext = profileViewModel;
            InitializeComponent();
            settingUI();
            sendOTPAsync();
            Utilities.TraceAnalyticsPage("page_OTPMOVINGGROUPLIGHT", null);
        }
        
        /// <summary>
        /// Setto i valori per la grafica
        /// </summary>
        private void settingUI()
        {
            string phoneNumber = SavedEntityInstance.CurrentUserStatic.Telephone;
            // Keeps the first and last three characters, so the number needs at least three
            // characters. For example, "3401234567" becomes "340*****567".
            string startNumber = phoneNumber.Substring(0, 3);
            string endNumber = phoneNumber.Substring(phoneNumber.Length - 3);
           
            string secretPhoneNumber = startNumber + "*****" + endNumber;
            descriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_ChangeUsernameOTP_DescriptionSentSMS") + " " + secretPhoneNumber;
            popUpSentMessDescriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description") + " " + secretPhoneNumber;
            popUpOTPErrorDescription.Text = descriptionMess[0] + attempts.ToString() + descriptionMess[1];
        }
        
        /// <summary>
        /// Mando l'OTP 
        /// </summary>
        private async Task sendOTPAsync()
        {
            profileViewModel.IsBusy = true;
            // The returned operationId links this send to the later verify call.
            SendOTPResponse response = await profileViewModel.GetSendOTPResponse("");
            // Resending a code restores all three attempts.
            attempts = 3;
            // The id stays null if the response or its data is missing.
            operatioID = response?.data?.operationId;
            profileViewModel.removeLoader();
        }

        private async void confirmButton_Tapped(System.Object sender, System.EventArgs e)
        {
            string otp = "";
            // Pin cells are read in list order, so cells holding "1", "2" and "3" give the code
            // "123".
            foreach (PinCellModel model in pinGroup.ListPinCellModel)
            {
                otp += model.CellValue;
            }

            profileViewModel.IsBusy = true;
            VerifyOTPResponse response = await profileViewModel.GetVerifyOTPResponse(otp, operatioID);
            if (response.statusMessage == "OK")
            {
                // The stored request is submitted only after verification returns "OK".
                var responsePostRequest = await profileViewModel.SendRequest450(requestJson450);

                if (responsePostRequest != null)
                {
                    // Only the first entry of responseJson decides the outcome: "OK" opens the
                    // confirmation page, code "901" goes to ShowErrorAlready, and anything else
                    // shows the generic error.
                    if (responsePostRequest.data.responseJson[0].result == "OK")

                    {
                        profileViewModel.removeLoader();
                        var page = new SentRequestOfferPage(3);
                        await Navigation.PushAsync(page);
                    }
                    else if (responsePostRequest.data.responseJson[0].code == "901")
                    {
                        ShowErrorAlready(sender, e);
                        profileViewModel.removeLoader();
                        return;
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
                // Starting from 3, the first wrong code shows 2 remaining attempts and the second
                // shows 1. The third wrong code brings the count to 0 and switches to the final
                // title and description.
                attempts--;
                if (attempts > 0)
                {
                    popUpOTPErrorDescription.Text = descriptionMess[0] + attempts.ToString() + descriptionMess[1];
                }
                else
                {
                    popUpOTPErrorDescription.Text =
                        TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description2");
                    popUpOTPErrorTitle.Text =
                        TranslateHelper.GetTranslateByKey(
                            "Lbl_Offer_OfferOTPPage_PopUpSentMess_Title2");
                }
                ShowPopUpOTPError();
                profileViewModel.removeLoader();
            }
        }

        private async void ShowPopUpSentMess()
        {
            // The overlay is made visible first so the frame's slide to y=0 over 500 ms can be
            // seen.
            OverlaySentMess.IsVisible = true;
            await FramePopUpSentMess.TranslateTo(0, 0, 500);
        }

        private async void HidePopupSentMess(object sender, EventArgs e)
        {
            // The frame slides down 1000 units before the overlay is hidden, so the animation
            // plays out in full.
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
            // Waits for the new code and the attempt reset before showing the confirmation popup.
            await sendOTPAsync();
            ShowPopUpSentMess();
        }
    }
}
