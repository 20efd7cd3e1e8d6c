/*
 * Runs a one-time-code check before submitting a refund request. The constructor stores the
 * prepared request, fills the labels with a masked phone number and starts sending a code, keeping
 * its operation id for verification. Confirming joins the pin cells, verifies the code against
 * that id and, only on "OK", sends the stored request and acts on its first result entry. Each
 * failed check uses one of three attempts, shown in an error popup, and resending a code restores
 * the count.
 */
using System;
using System.Threading.Tasks;
using CalbeVio.Controls;
using CalbeVio.Helpers;
using CalbeVio.Models;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.FenrelioApiService;
using CalbeVio.FenrelioApiService.Responses;
using CalbeVio.Utility;
using CalbeVio.ViewModels;
using Xamarin.Forms;

namespace CalbeVio.Pages.ProfilePages.SettingsPages
{
    public partial class OTPRequestRefundPage : BaseContentPage
    {
        /// <summary>
        /// Bound to the page and used for every service call, so its busy flag drives the on-screen
        /// loader.
        /// </summary>
        PaymentsAndBillsViewModel viewModel = new PaymentsAndBillsViewModel();
        RequestJson0450 requestChangeSendingMode = new RequestJson0450();
        /// <summary>
        /// Operation id from the latest send; verification must use the id of the code the user
        /// received.
        /// </summary>
        string operatioID = "";
        int attempts = 3;
        /// <summary>
        /// The translated error text is split on '@' so the remaining attempt count goes between
        /// the first two pieces.
        /// </summary>
        string[] descriptionMess = TranslateHelper
            .GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpOTPError_Description").Split('@');

        public OTPRequestRefundPage(RequestJson0450 RequestChangeSendingMode)
        {
            requestChangeSendingMode = RequestChangeSendingMode;
            BindingContext = viewModel;
            InitializeComponent();
            settingUI();
            // Not awaited, so the page appears while the code is being sent.
            sendOTPAsync();
            Utilities.TraceAnalyticsPage("page_OTPREQUESTREFUND", null);
        }

        private void settingUI()
        {
            var phoneNum = SavedEntityInstance.CurrentUserStatic.Telephone;
            // Masks the number to its first and last three characters, so 3331234567 becomes
            // 333*****567; the number needs at least three characters.
            string firstThree = phoneNum.Substring(0, 3);
            string lastThree = phoneNum.Substring(phoneNum.Length - 3);
            var mod = firstThree + "*****" + lastThree;
            descriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_ChangeUsernameOTP_DescriptionSentSMS") + " " + mod;
            popUpSentMessDescriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description") + " " + mod;
            popUpOTPErrorDescription.Text = descriptionMess[0] + attempts.ToString() + descriptionMess[1];
        }

        async Task sendOTPAsync()
        {
            viewModel.IsBusy = true;
            SendOTPResponse response = await viewModel.GetSendOTPResponse("");
            // Each new code restores the full three attempts.
            attempts = 3;
            // Null-conditional access leaves the id null if the response or its data is missing.
            operatioID = response?.data?.operationId;
            viewModel.removeLoader();
        }

        async void confirmButton_Tapped(object sender, EventArgs e)
        {
            string otp = "";
            // Cells are read in list order, so the code is their values joined in that order.
            foreach (PinCellModel model in pinGroup.ListPinCellModel)
            {
                otp += model.CellValue;
            }
            viewModel.IsBusy = true;
            VerifyOTPResponse response = await viewModel.GetVerifyOTPResponse(otp, operatioID);
            if (response.statusMessage == "OK")
            {
                Web0450Response response450 = await viewModel.SendRequest450(requestChangeSendingMode);
                if (response450 != null)
                {
                    // Only the first entry of the response list decides the outcome.
                    if (response450.data.responseJson[0].result == "OK")
                    {
                        viewModel.removeLoader();
                        var newPage = new Pages.SuppliesPages.SupplyDetailOffersPages.SentRequestOfferPage(3);
                        Navigation.PushAsync(newPage);
                    }
                    else if (response450.data.responseJson[0].code == "901" &&
                       response450.data.responseJson[0].description.Contains("Running process on this POD"))
                    {
                        // A 901 code whose description reports a running process is shown as an
                        // already-pending request rather than a generic error.
                        Utilities.ShowAlreadyRequestError(this);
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
                // Starting from 3, a first wrong code shows 2 in the popup; the third sets the
                // final message and title instead.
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
            OverlaySentMess.IsVisible = true;
            await FramePopUpSentMess.TranslateTo(0, 0, 500);
        }

        private async void HidePopupSentMess(object sender, EventArgs e)
        {
            // The overlay is hidden only after the frame has slid off screen, so it stays visible
            // during the 500 ms animation.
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

        async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        async void ResendButton_Clicked(object sender, EventArgs e)
        {
            // Awaited so the sent-message popup appears only after the new operation id is stored.
            await sendOTPAsync();
            ShowPopUpSentMess();
        }
    }
}
