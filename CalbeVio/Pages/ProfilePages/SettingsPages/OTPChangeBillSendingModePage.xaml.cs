/*
 * Sends a one-time code by SMS as soon as the page is built and keeps the operation id from that
 * send. On confirm it joins the pin cell digits and verifies them against that id. Only a verified
 * code lets it submit the sending mode request passed to the constructor, after which it opens a
 * confirmation page, calls ShowErrorAlready or shows a generic error. A wrong code lowers a
 * counter that starts at 3, is reset by every send and is shown in the error popup.
 */
using System;
using CalbeVio.Controls;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages;
using static CalbeVio.FenrelioApiService.Requests.ServiceRequest_ChangeSendingMode;
using CalbeVio.FenrelioApiService.Responses;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static CalbeVio.Helpers.SavedEntityInstance;
using static CalbeVio.Helpers.TranslateHelper;
using static CalbeVio.Utility.Utilities;

namespace CalbeVio.Pages.ProfilePages.SettingsPages
{
    public partial class OTPChangeBillSendingModePage : BaseContentPage
    {
        PaymentsAndBillsViewModel viewModel = new PaymentsAndBillsViewModel();
        RequestJsonChangeSendingMode requestChangeSendingMode;
        /// <summary>
        /// Stays empty until the first send finishes, so a confirm tapped earlier verifies against
        /// an empty id.
        /// </summary>
        string operatioID = "";
        int attempts = 3;
        /// <summary>
        /// Runs before the constructor body; the translated text must contain an '@', because the
        /// two parts around it are placed either side of the attempt count.
        /// </summary>
        string[] descriptionMess =  GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpOTPError_Description").Split('@');
        public OTPChangeBillSendingModePage(RequestJsonChangeSendingMode RequestChangeSendingMode)
        {
            requestChangeSendingMode = RequestChangeSendingMode;
            BindingContext = viewModel;
            // InitializeComponent must come before settingUI, which writes to the labels it
            // creates.
            InitializeComponent();
            settingUI();
            // startSendOTP is async void, so the constructor returns while the code is still being
            // sent.
            startSendOTP();
            TraceAnalyticsPage("page_OTPCHANGEBILLSENDINGMODE");
        }
        void settingUI()
        {
            var phoneNumber = CurrentUserStatic.Telephone;
            // Keeps the first and last three characters, e.g. "3201234567" becomes "320*****567";
            // a number shorter than three characters makes Substring throw.
            var number1 = phoneNumber.Substring(0, 3);
            var number2 = phoneNumber.Substring(phoneNumber.Length - 3);
            string resultPhoneNumber = number1 + "*****" + number2;
            descriptionLabel.Text = GetTranslateByKey("Lbl_Profile_Settings_ChangeUsernameOTP_DescriptionSentSMS") + " " + resultPhoneNumber;
            popUpSentMessDescriptionLabel.Text = GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description") + " " + resultPhoneNumber;
            popUpOTPErrorDescription.Text = descriptionMess[0] + attempts.ToString() + descriptionMess[1];
        }
        private async void startSendOTP()
        {
            // Catches any failure of the send, including a response without data, and turns it
            // into the loader being removed and the generic error.
            try
            {
                await sendOTPAsync();
            }
            catch (Exception)
            {
                viewModel.removeLoader();
                ShowGenericError(this);
            }
        }
        async System.Threading.Tasks.Task sendOTPAsync()
        {
            viewModel.IsBusy = true;
            SendOTPResponse sendOTPResponse = await viewModel.GetSendOTPResponse("");
            // Every successful send, including a resend, gives the user three tries again.
            attempts = 3;
            operatioID = sendOTPResponse.data.operationId;
            viewModel.removeLoader();
        }
        async void confirmButton_Tapped(object sender, EventArgs e)
        {
            viewModel.IsBusy = true;
            string pinText = "";
            // Digits are joined in cell order with no check for empty cells.
            foreach (Models.PinCellModel pinCell in pinGroup.ListPinCellModel)
            {
                pinText += pinCell.CellValue;
            }
            var verifyOTPResponse = await viewModel.GetVerifyOTPResponse(pinText, operatioID);
            // Only the exact status text "OK" counts as a verified code; anything else is a wrong
            // attempt.
            if (verifyOTPResponse.statusMessage == "OK")
            {
                Web0430Response changeBillSendingMode = await viewModel.changeBillSendingMode(requestChangeSendingMode);
                if (changeBillSendingMode.data != null)
                {
                    // Only the first entry of responseJson is read.
                    if (changeBillSendingMode.data.responseJson[0].result == "OK")
                    {
                        SentRequestOfferPage sentOfferPage = new SentRequestOfferPage(4);
                        Navigation.PushAsync(sentOfferPage);
                    }
                    else if (changeBillSendingMode.data.responseJson[0].code == "901" && changeBillSendingMode.data.responseJson[0].description.Contains("Running process on this POD"))
                    {
                        // A 901 code whose description contains the running process text gets its
                        // own alert instead of the generic error.
                        ShowErrorAlready(sender, e);
                        viewModel.removeLoader();
                    }
                    else
                    {
                        viewModel.removeLoader();
                        ShowGenericError(this);
                    }
                }
                else
                {
                    viewModel.removeLoader();
                    ShowGenericError(this);
                }
            }
            else
            {             
                // From 3, a wrong code gives 2 and the popup shows 2; at 0 the title and
                // description switch to the second texts, and later failures keep lowering the
                // counter and show those same texts.
                attempts--;
                if (attempts > 0)
                {
                    popUpOTPErrorDescription.Text = descriptionMess[0] + attempts.ToString() + descriptionMess[1];
                }
                else
                {
                    popUpOTPErrorDescription.Text = GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description2");
                    popUpOTPErrorTitle.Text = GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Title2");
                }    
                ShowPopUpOTPError();
                viewModel.removeLoader();
            }
        }
        async void ShowPopUpSentMess()
        {
            OverlaySentMess.IsVisible = true;
            // Y 0 slides the frame into view; the hide methods move it to 1000 and clear the
            // overlay only after that animation ends.
            await FramePopUpSentMess.TranslateTo(0, 0, length: 500, easing: null);
        }
        async void HidePopupSentMess(object sender,  EventArgs e)
        {
            await FramePopUpSentMess.TranslateTo(0, 1000, length: 500, easing: null);
            OverlaySentMess.IsVisible = false;
        }
        async void ShowPopUpOTPError()
        {
            OverlayOTPError.IsVisible = true;
            await FramePopUpOTPError.TranslateTo(0, 0, length: 500, easing: null);
        }
        async void HidePopupOTPError(object sender, EventArgs e)
        {
            await FramePopUpOTPError.TranslateTo(0, 1000, length: 500, easing: null);
            OverlayOTPError.IsVisible = false;
        }
        async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
        async void ResendButton_Clicked(object sender, EventArgs e)
        {
            // The sent popup appears only after the new code and operation id are stored.
            await sendOTPAsync();
            ShowPopUpSentMess();
        }
    }
}
