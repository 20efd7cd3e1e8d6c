/*
 * Runs a one-time-code check before a proof of payment is submitted. On construction it starts
 * sending a code by SMS and keeps the returned operation id. When the user confirms, the digits
 * from the pin cells are verified against that id. On success the document is uploaded, and its
 * returned id is sent with the payment request. A failed check uses up one of three attempts and
 * shows the error popup, while resending the code restores all three.
 */
using CalbeVio.Controls;
using CalbeVio.Helpers;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages;
using CalbeVio.FenrelioApiService;
using CalbeVio.FenrelioApiService.Requests;
using CalbeVio.FenrelioApiService.Responses;
using CalbeVio.Utility;
using CalbeVio.ViewModels;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SettingsPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class OTPProofPaymentsPage : BaseContentPage
    {
        /// <summary>
        /// Filled in by sendOTPAsync; stays empty until the send succeeds, so a verify before then
        /// goes out with an empty id.
        /// </summary>
        string operatioID = "";
        PaymentsAndBillsViewModel viewModel = new PaymentsAndBillsViewModel();
        /// <summary>
        /// Remaining wrong-code tries shown in the error popup; sendOTPAsync resets it to 3.
        /// </summary>
        int attempts = 3;
        private RequestJson0520 requestJSONProofPayment;
        private ServiceRequest_UploadDocument requestUploadDocument;
        /// <summary>
        /// The translated text is split on '@' so the attempt count can be placed between the two
        /// pieces; it needs at least one '@' for index 1 to exist.
        /// </summary>
        private string[] descriptionMess = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpOTPError_Description").Split('@');

        /// <summary>
        /// The upload request and the payment request are both kept unchanged until the code is
        /// confirmed.
        /// </summary>
        public OTPProofPaymentsPage(ServiceRequest_UploadDocument RequestUploadDocument, RequestJson0520 RequestJSONProofPayment)
        {
            this.requestUploadDocument = RequestUploadDocument;
            this.BindingContext = viewModel;
            this.requestJSONProofPayment = RequestJSONProofPayment;

            InitializeComponent();
            this.settingUI();
            // Not awaited, so the page is shown while the code is still being sent.
            sendOTPAsync();
            Utilities.TraceAnalyticsPage("page_OTPPROOFPAYMENTS", null);
        }

        private void settingUI()
        {
            // Masks the phone number to its first and last three characters, e.g. "600123456"
            // becomes "600*****456"; the number must have at least three characters for Substring
            // to work.
            var telephone = SavedEntityInstance.CurrentUserStatic.Telephone;
            var initial = telephone.Substring(0, 3);
            var final = telephone.Substring(telephone.Length - 3);

            var sustitution = initial + "*****" + final;
            descriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_ChangeUsernameOTP_DescriptionSentSMS") + " " + sustitution;

            popUpSentMessDescriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description") + " " + sustitution;

            popUpOTPErrorDescription.Text = descriptionMess[0] + attempts.ToString() + descriptionMess[1];
        }

        #region API Calls
        async Task sendOTPAsync()
        {
            viewModel.IsBusy = true;
            try
            {
                // A new code gets a fresh attempt budget even when the response has no data.
                SendOTPResponse myResponse = await viewModel.GetSendOTPResponse("");
                attempts = 3;
                if (myResponse?.data != null)
                    operatioID = myResponse.data.operationId;
                else
                    Utilities.ShowGenericError(this);
            }
            catch (Exception)
            {
                Utilities.ShowGenericError(this);
            }
            finally
            {
                // Runs on success, on failure and on exceptions, so the loader is always cleared.
                viewModel.removeLoader();
            }
        }
        #endregion
        #region Handle Events

        private async void confirmButton_Tapped(object sender, EventArgs e)
        {
            // Joins the pin cells in list order to build the code, e.g. cells 1,2,3,4 give "1234".
            string OTPPin = "";
            //Obtener el codigo enviado
            foreach (var item in pinGroup.ListPinCellModel)
                OTPPin += item.CellValue;

            viewModel.IsBusy = true;
            // Verificar el codigo
            VerifyOTPResponse verifyOTPResponse = await viewModel.GetVerifyOTPResponse(OTPPin, operatioID);

            // Each step runs only if the one before it succeeded: verify the code, upload the
            // image, then send the payment with the uploaded DocumentId.
            if (verifyOTPResponse.statusMessage == "OK")
            {
                //Subir imagen al servidor
                UploadDocumentResponse uploadDocumentResponse = await viewModel.UploadDocument(requestUploadDocument);

                if (uploadDocumentResponse.statusCode == "201")
                {
                    ProofPaymentResponse proofPaymentResponse = await viewModel.sendProofPayment(requestJSONProofPayment, uploadDocumentResponse.data.DocumentId);

                    if (proofPaymentResponse.data != null)
                    {
                        // Only the first entry of responseJson is checked.
                        if (proofPaymentResponse.data.responseJson[0].result == "OK")
                        {
                            viewModel.removeLoader();
                            // On success the loader is removed before moving on to the
                            // confirmation page.
                            SentRequestOfferPage sentRequestPage = new SentRequestOfferPage(3);
                            await Navigation.PushAsync(sentRequestPage);
                        }
                        else if (proofPaymentResponse.data.responseJson[0].code == "901")
                        {
                            // Code "901" is handled by ShowErrorAlready rather than by the generic
                            // error.
                            ShowErrorAlready(sender, e);
                            viewModel.removeLoader();
                        }
                        else
                        {
                            viewModel.removeLoader();
                            Utilities.ShowGenericError(this);
                        }
                    }
                    else
                    {
                        viewModel.removeLoader();
                        Utilities.ShowGenericError(this);
                    }
                }
                else
                {
                    viewModel.removeLoader();
                    Utilities.ShowGenericError(this);
                }
            }
            else
            {
                // Counts down from 3; after three wrong codes the popup switches to the final
                // title and text instead of a count.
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
                viewModel.removeLoader();
            }
        }

        private async void ShowPopUpSentMess()
        {
            this.OverlaySentMess.IsVisible = true;
            // Slides the frame back to its layout position over 500 ms after showing the overlay.
            await FramePopUpSentMess.TranslateTo(0, 0, 500);
        }

        private async void HidePopupSentMess(object sender, EventArgs e)
        {
            // The frame slides down 1000 units first, and the overlay is hidden only after the
            // animation ends.
            await FramePopUpSentMess.TranslateTo(0, 1000, 500);
            this.OverlaySentMess.IsVisible = false;
        }

        private async void ShowPopUpOTPError()
        {
            this.OverlayOTPError.IsVisible = true;
            await FramePopUpOTPError.TranslateTo(0, 0, 500);
        }

        private async void HidePopupOTPError(object sender, EventArgs e)
        {
            await FramePopUpOTPError.TranslateTo(0, 1000, 500);
            this.OverlayOTPError.IsVisible = false;
        }

        private async void backButton(object sender, EventArgs e)
        {
            // Returns to the previous page with nothing submitted.
            await Navigation.PopAsync();
        }

        private async void ResendButton_Clicked(object sender, EventArgs e)
        {
            // Awaited so the confirmation popup appears only after the new code and operation id
            // are in place.
            await sendOTPAsync();
            ShowPopUpSentMess();
        }


        #endregion
    }
}
