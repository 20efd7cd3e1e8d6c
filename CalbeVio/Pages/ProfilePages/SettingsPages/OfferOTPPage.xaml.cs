/*
 * Asks the user for an SMS one-time code before an offer activation or deactivation request is
 * sent. The constructor keeps the request, shows a masked phone number and asks for a code.
 * Confirming joins the pin cells and checks them against the operation id from the latest send.
 * Only after an "OK" is the request submitted, preceded by a privacy-flag call for energy-meter
 * additions. Wrong codes lower an attempt counter that is shown in an error popup, and a
 * successful resend sets it back to three.
 */
using CalbeVio.Controls;
using CalbeVio.Helpers;
using CalbeVio.Models;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages;
using CalbeVio.FenrelioApiService;
using CalbeVio.FenrelioApiService.Requests;
using CalbeVio.FenrelioApiService.Responses;
using CalbeVio.Utility;
using CalbeVio.ViewModel;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace CalbeVio.Pages.ProfilePages.SettingsPages
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfferOTPPage : BaseContentPage
    {
        BaseViewModel homeViewModel = new BaseViewModel();
        RequestJsonActiveDeactiveOffer requestActiveDeactiveOffer;
        /// <summary>
        /// Stays empty until a send completes; verification passes whatever value it holds at that
        /// moment.
        /// </summary>
        string operatioID = "";
        int attempts = 3;
        /// <summary>
        /// The translation is split on '@', and the code reads indexes 0 and 1, so it needs at
        /// least one '@'; the attempt count goes between the two parts.
        /// </summary>
        string[] descriptionMess = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpOTPError_Description").Split('@');
        public bool isWillDeactived;

        #region funzioni
        public OfferOTPPage(RequestJsonActiveDeactiveOffer request, bool IsWillDeactived) 
        {
            this.requestActiveDeactiveOffer = request;

            this.isWillDeactived = IsWillDeactived;

            BindingContext = homeViewModel;
            homeViewModel.IsBusy = false;

            InitializeComponent();
            settingUI();

            // Started without awaiting, since a constructor cannot await, so the page can appear
            // before the operation id arrives.
            sendOTPAsync();

            Utilities.TraceAnalyticsPage("page_OFFEROTP", null);
        }

        private void settingUI()
        {
            //mostro parte del numero, sostituisco le cifre centrali con asterischi
            string telefono = SavedEntityInstance.CurrentUserStatic.Telephone;
            // Keeps the first and last three characters around five fixed asterisks, so
            // "3471234567" becomes "347*****567"; the number needs at least three characters.
            string telofonoParte1 = telefono.Substring(0, 3);
            string telefonoParte2 = telefono.Substring((telefono.Length - 3));
            string telefonoLabel = telofonoParte1 + "*****" + telefonoParte2;
            this.descriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_ChangeUsernameOTP_DescriptionSentSMS") + " " + telefonoLabel;
            this.popUpSentMessDescriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description") + " " + telefonoLabel;
            // With parts A and B and three attempts, the text reads "A3B".
            this.popUpOTPErrorDescription.Text = this.descriptionMess[0] + this.attempts + this.descriptionMess[1];

            if (isWillDeactived)
            {
                this.TitlePage.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_TitleDeactived");
            }
            else
            {
                this.TitlePage.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_TItle");
            }
        }

        private async Task sendOTPAsync() 
        {
            homeViewModel.IsBusy = true;
            try
            {
                // The call gets an empty string; its response supplies the operation id used in
                // verification.
                SendOTPResponse sendOTPResponse = await homeViewModel.GetSendOTPResponse(""); 
                // The counter is reset only when a send succeeds; after an exception it keeps its
                // value.
                this.attempts = 3;
                this.operatioID = sendOTPResponse.data.operationId;
            }
            catch (Exception)
            {
                Utilities.ShowGenericError(this);
            }
            finally
            {
                // The loader is removed on success and on failure alike.
                homeViewModel.removeLoader();
            }
        }
        #endregion

        #region eventi
        private async void confirmButton_Tapped(object sender, EventArgs e)
        {
            homeViewModel.IsBusy = true;
            string otpString = "";
            // The code is the cells' values joined in list order, so empty cells add nothing.
            foreach (PinCellModel pinCell in pinGroup.ListPinCellModel)
            {
                otpString += pinCell.CellValue;
            }

            //verifico il codice inserito manualmente dall'utente
            VerifyOTPResponse otp = await homeViewModel.GetVerifyOTPResponse(otpString, this.operatioID);
            // Any status other than "OK" counts as a failed attempt.
            if (otp.statusMessage == "OK")
            {
                // Only an energy-meter "AddVas" request sends the privacy flag first; if that
                // fails, the offer request is never made.
                if(requestActiveDeactiveOffer.vasCode == FenrelioApiConstants.VasEnergyMeter && requestActiveDeactiveOffer.process == "AddVas")
                {
                    bool result = await homeViewModel.sendInfoPrivacyFlagMidori(true);
                    if (result)
                    {
                        // Updates the cached profile so that it matches the flag just sent.
                        SavedEntityInstance.FenrelioAPIResponse.Web0060_Response.data.responseJson[0].infoType.profile.infoPrivacy.consumptionMonitoringFlag = true;
                    }
                    else
                    {
                        Utilities.ShowGenericError(this);
                        homeViewModel.removeLoader();
                        return;
                    }
                }

                ActiveDeactiveOfferResponse activeDeactiveOfferResponse = await homeViewModel.activeDeactiveOffer(requestActiveDeactiveOffer);

                if (activeDeactiveOfferResponse.data != null)
                {
                    // Only the first element of responseJson decides the outcome.
                    if (activeDeactiveOfferResponse.data.responseJson[0].result == "OK")
                    {
                        homeViewModel.removeLoader(); 
                        // 3 is passed to the confirmation page, and the push is not awaited.
                        Navigation.PushAsync(new SentRequestOfferPage(3));
                    }
                    else if (activeDeactiveOfferResponse.data.responseJson[0].code == "901"
                        && activeDeactiveOfferResponse.data.responseJson[0].description.Contains("Running process on this POD"))
                    {
                        // Code "901" with a "Running process on this POD" description gets its own
                        // message instead of the generic error.
                        ShowErrorAlready(sender, e);
                        homeViewModel.removeLoader();
                    }
                    else
                    {
                        Utilities.ShowGenericError(this);
                        homeViewModel.removeLoader();
                    }
                }
                else
                {
                    Utilities.ShowGenericError(this);
                    homeViewModel.removeLoader();
                }
            }
            else
            {
                // From 3, the first wrong code shows 2 and the third reaches 0, which switches to
                // the final title and text; confirming stays possible, so later tries go below
                // zero and keep those texts.
                attempts--;
                if (attempts > 0)
                {
                    this.popUpOTPErrorDescription.Text = descriptionMess[0] + this.attempts + descriptionMess[1];
                }
                else
                {
                    this.popUpOTPErrorDescription.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description2");
                    this.popUpOTPErrorTitle.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Title2");
                }
                ShowPopUpOTPError();
                homeViewModel.removeLoader();
            }
        }

        #region popPopUpSentMess
        /// <summary>
        /// The overlay is shown first so that the frame is visible while it slides to its resting
        /// position over 500 ms.
        /// </summary>
        private async void ShowPopUpSentMess() 
        {
            this.OverlaySentMess.IsVisible = true;
            await this.FramePopUpSentMess.TranslateTo(0, 0, 500);
        }

        private async void HidePopupSentMess(object sender, EventArgs e)
        {
            // Slides the frame 1000 units down before the overlay is hidden, so the animation can
            // be seen.
            await this.FramePopUpSentMess.TranslateTo(0, 1000, 500);
            this.OverlaySentMess.IsVisible = false;
        }
        #endregion

        #region popPopUpOTPError
        private async void ShowPopUpOTPError() 
        {
            this.OverlayOTPError.IsVisible = true;
            await this.FramePopUpOTPError.TranslateTo(0, 0, 500);
        }

        private async void HidePopupOTPError(object sender, EventArgs e)
        {
            await this.FramePopUpOTPError.TranslateTo(0, 1000, 500);
            this.OverlayOTPError.IsVisible = false;
        }
        #endregion

        private async void backButton(object sender, EventArgs e) 
        {
            // Returns to the previous page without sending the request.
            await Navigation.PopAsync();
        }

        private async void ResendButton_Clicked(object sender, EventArgs e)
        {
            // Waits for the new code before the sent popup appears; the popup still appears if the
            // send failed.
            await this.sendOTPAsync();
            ShowPopUpSentMess();
        }
        #endregion
    }
}
