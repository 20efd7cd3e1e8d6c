/*
 * Runs a one-time-password check before a gas pressure check request is sent. On construction the
 * page masks the user's phone number into its labels and requests an OTP, keeping the returned
 * operation id. The confirm handler joins the pin cells and verifies the pin against that id. Only
 * when verification says "OK" does it send the stored 0450 request, then navigates or shows an
 * error based on the first result. Failed verifications count down a shared attempts field, which
 * every OTP send resets to 3.
 */
using CalbeVio.Controls;
using CalbeVio.Helpers;
using CalbeVio.Models;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages;
using CalbeVio.FenrelioApiService;
using CalbeVio.FenrelioApiService.Responses;
using CalbeVio.Utility;
using CalbeVio.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.TechRequestPages.CheckPressureGasPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OTPCheckPressureGasPage : BaseContentPage
    {
        private ProfileViewModel profileViewModel = new ProfileViewModel();
        /// <summary>
        /// Operation id from the latest OTP send, passed with the pin to verification; it becomes
        /// null if the send response carries no data.
        /// </summary>
        private string operatioID = "";
        /// <summary>
        /// Wrong pins left before the final error text is shown; decremented on each failed
        /// verification and reset after each send.
        /// </summary>
        private int attempts = 3;
        /// <summary>
        /// Translated error text split at '@' so the attempts count can sit between parts [0] and
        /// [1]; the text needs at least one '@' for index 1 to exist.
        /// </summary>
        private string[] descriptionMess = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpOTPError_Description").Split('@');
        private RequestJson0450 requestJson450;

        public OTPCheckPressureGasPage( RequestJson0450 _requestJson0450 )
        {
            this.requestJson450 = _requestJson0450;
            this.BindingContext = profileViewModel;
            this.InitializeComponent();
            this.settingUI();
            // Not awaited, so the constructor returns while the OTP request runs and operatioID
            // stays empty until it completes.
            this.sendOTPAsync();
            Utilities.TraceAnalyticsPage("page_OTPPCHECKPRESSUREGAS", null);
        }

        private void settingUI()
        {
            string telephone = SavedEntityInstance.CurrentUserStatic.Telephone;
            // Keeps the first and last three characters, e.g. "600123456" becomes "600*****456";
            // the number needs at least three characters for both Substring calls.
            string initTelephone = telephone.Substring( 0, 3 );
            string endTelephone = telephone.Substring( telephone.Length - 3 );
            string finalTelephone = initTelephone + "*****" + endTelephone;
            this.descriptionLabel.Text = (TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_ChangeUsernameOTP_DescriptionSentSMS") + " " + finalTelephone);
            this.popUpSentMessDescriptionLabel.Text = (TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description") + " " + finalTelephone);
            this.popUpOTPErrorDescription.Text = (descriptionMess[0] + attempts.ToString() + descriptionMess[1]);
        }

        private async System.Threading.Tasks.Task sendOTPAsync()
        {
            this.profileViewModel.IsBusy = true;

            SendOTPResponse sendOTPResponse = await this.profileViewModel.GetSendOTPResponse("");

            // A freshly sent code gets a full set of tries again.
            this.attempts = 3;
            this.operatioID = sendOTPResponse?.data?.operationId;
            this.profileViewModel.removeLoader();
        }

        private async void confirmButton_Tapped(System.Object sender, System.EventArgs e)
        {
            //STEP 1: Get the pin introduced by the user
            string pin = "";
            // Cell values are concatenated in list order to form the pin.
            foreach (PinCellModel pcm in this.pinGroup.ListPinCellModel)
            {
                pin += pcm.CellValue;
            }

            //STEP 2: Verify OTP
            this.profileViewModel.IsBusy = true;

            VerifyOTPResponse verifyOTPResponse = await this.profileViewModel.GetVerifyOTPResponse(pin, this.operatioID);

            // Any status other than "OK" counts as a failed attempt.
            if (verifyOTPResponse.statusMessage == "OK")
            { //OTP check succesfull

                //STEP 3: send request 450
                Web0450Response web0450Response = await this.profileViewModel.SendRequest450(this.requestJson450);

                if (web0450Response != null)
                { 
                    // Only the first entry of responseJson decides the outcome; code "901" gets
                    // the already-sent error instead of the generic one.
                    if (web0450Response.data.responseJson[0].result == "OK")
                    {
                        this.profileViewModel.removeLoader();
                        this.Navigation.PushAsync(new SentRequestOfferPage(3));
                    }
                    else if(web0450Response.data.responseJson[0].code == "901")
                    {
                        this.ShowErrorAlready(sender, e);
                        this.profileViewModel.removeLoader();
                    }
                    else
                    {
                        this.profileViewModel.removeLoader();
                        Utilities.ShowGenericError(this);            
                    }
                }
                else
                {
                    this.profileViewModel.removeLoader();
                    Utilities.ShowGenericError(this);
                }
            }
            else
            {//OTP check error
                // Example: from 3, a first failure leaves 2 and shows "2" between the message
                // parts; the third failure reaches 0 and switches title and description to the
                // final texts, and further failures keep counting below zero.
                attempts -= 1;
                if (attempts > 0)
                {
                    this.popUpOTPErrorDescription.Text = (descriptionMess[0] + attempts.ToString() + descriptionMess[1]);
                }
                else
                {
                    this.popUpOTPErrorDescription.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description2");
                    this.popUpOTPErrorTitle.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Title2");
                }

                this.ShowPopUpOTPError();
                this.profileViewModel.removeLoader();
            }
        }

        private async void ShowPopUpSentMess()
        {
            this.OverlaySentMess.IsVisible = true;
            // The overlay is made visible first so the frame's 500 ms slide to its resting
            // position can be seen.
            await this.FramePopUpSentMess.TranslateTo(0, 0, 500);
        }

        private async void HidePopupSentMess(System.Object sender, System.EventArgs e)
        {
            // The frame slides 1000 units down before the overlay is hidden, so the exit animation
            // plays.
            await this.FramePopUpSentMess.TranslateTo(0, 1000, 500);
            this.OverlaySentMess.IsVisible = false;
        }

        private async void ShowPopUpOTPError()
        {
            this.OverlayOTPError.IsVisible = true;
            await this.FramePopUpOTPError.TranslateTo(0, 0, 500);
        }

        private async void HidePopupOTPError(System.Object sender, System.EventArgs e)
        {
            await this.FramePopUpOTPError.TranslateTo(0, 1000, 500);
            this.OverlayOTPError.IsVisible = false;
        }

        async void backButton(object sender, EventArgs e)
        {
            await this.Navigation.PopAsync();
        }      

        async void ResendButton_Clicked(Object sender, System.EventArgs e)
        {
            // Awaited so the new operation id and reset attempts are in place before the sent
            // popup appears.
            await this.sendOTPAsync();
            this.ShowPopUpSentMess();
        }
    }
}
