/*
 * Gates a complaint submission behind a one-time passcode sent by SMS. The constructor masks the
 * user's phone number for display and requests a code, keeping the returned operation id. On
 * confirm, the pin digits are joined and verified against that id. A passed check uploads the
 * document first and then sends the complaint with the new document id, and only an "OK" result
 * opens the confirmation page. A failed check lowers a shared attempts counter shown in an error
 * popup, and resending resets it to three.
 */
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.FenrelioApiService;
using CalbeVio.FenrelioApiService.Requests;
using CalbeVio.FenrelioApiService.Responses;
using CalbeVio.Utility;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.ViewModels;
using CalbeVio.Helpers;
using CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages;

namespace CalbeVio.Pages.ProfilePages.SettingsPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OTPSendComplaintPage : BaseContentPage
    {
        ProfileViewModel profileViewModel = new ProfileViewModel();
        /// <summary>
        /// Set only when a send returns data; until then it stays empty and is passed to
        /// verification as is.
        /// </summary>
        string operatioID = "";
        int attempts = 3;
        private ServiceRequest_UploadDocument requestUploadDocument;
        private RequestJson0525 requestJSONSendCompliant;
        /// <summary>
        /// Split on '@' so the remaining attempt count can be placed between parts 0 and 1; the
        /// translated text needs at least one '@' for both reads to succeed.
        /// </summary>
        private string[] descriptionMess = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpOTPError_Description").Split('@');

        public OTPSendComplaintPage(ServiceRequest_UploadDocument RequestUploadDocument, RequestJson0525 RequestJSONSendCompliant)
        {
            requestUploadDocument = RequestUploadDocument;
            requestJSONSendCompliant = RequestJSONSendCompliant;

            this.BindingContext = profileViewModel;

            InitializeComponent();
            settingUI();

            // Not awaited, so the page shows while the request runs and fills the operation id
            // when it completes.
            sendOTPAsync();

            Utilities.TraceAnalyticsPage("page_OTPSENDCOMPLAINT", null);
        }

        private void settingUI()
        {
            var phone = SavedEntityInstance.CurrentUserStatic.Telephone;

            // Keeps the first and last three characters, so "612345678" becomes "612*****678"; the
            // number must have at least three characters for these Substring calls.
            var prefix = phone.Substring(0, 3);
            var suffix = phone.Substring(phone.Length - 3);

            var phoneHide = prefix + "*****" + suffix;

            descriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_ChangeUsernameOTP_DescriptionSentSMS") + " " + phoneHide;
            popUpSentMessDescriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description") + " " + phoneHide;
            popUpOTPErrorDescription.Text = descriptionMess[0] + attempts.ToString() + descriptionMess[1];
        }

        private async Task sendOTPAsync()
        {
            profileViewModel.IsBusy = true;
            SendOTPResponse response = await profileViewModel.GetSendOTPResponse("");

            // Reset on every send, resends included, whether or not the send succeeded; the popup
            // text is only rebuilt on the next failed check.
            attempts = 3;

            if (response?.data != null)
            {
                operatioID = response.data.operationId;
            }
            else
            {
                Utilities.ShowGenericError(this);
            }

            // Reached on both paths, so the loader never stays up after a send.
            profileViewModel.removeLoader();
        }

        private async void confirmButton_Tapped(object sender, EventArgs e)
        {
            var otp = "";
            // Cell values are joined in list order to form the code.
            foreach (var pinCellModel in pinGroup.ListPinCellModel)
            {
                otp += pinCellModel.CellValue;
            }

            profileViewModel.IsBusy = true;
            var response = await profileViewModel.GetVerifyOTPResponse(otp, operatioID);

            // Only the exact status "OK" counts as verified; any other value is treated as a wrong
            // code.
            if (response.statusMessage == "OK")
            {
                // The upload must come first because the complaint request needs the returned
                // DocumentId.
                var Document = await profileViewModel.UploadDocument(requestUploadDocument);

                if (Document.data != null)
                {
                    var sendComplaintRequestResult = await profileViewModel.sendComplaint(requestJSONSendCompliant, Document.data.DocumentId);
                    if (sendComplaintRequestResult.data != null)
                    {
                        // Only the first entry of responseJson decides the outcome.
                        if (sendComplaintRequestResult.data.responseJson[0].result == "OK")
                        {
                            profileViewModel.removeLoader();
                            SentRequestOfferPage page = new SentRequestOfferPage(3);
                            _ = Navigation.PushAsync(page);
                        }
                        else if (sendComplaintRequestResult.data.responseJson[0].code == "901" && // running process on this POD
                            sendComplaintRequestResult.data.responseJson[0].description.Contains("Running process on this POD"))
                        {
                            // Code "901" with this description gets its own alert rather than the
                            // generic error.
                            profileViewModel.removeLoader();
                            _ = DisplayAlert(TranslateHelper.GetTranslateByKey("Lbl_CommonErrorRequestRunningTitle")
                                , TranslateHelper.GetTranslateByKey("Lbl_CommonErrorRequestRunningDescription"), "OK");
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
                    profileViewModel.removeLoader();
                    Utilities.ShowGenericError(this);
                }
            }
            else
            {
                // From 3, a wrong code leaves 2 and the popup shows "2". At 0 the final title and
                // text replace the count. Later failures go below zero and keep that final text.
                attempts--;
                if (attempts > 0)
                {
                    popUpOTPErrorDescription.Text = (descriptionMess[0] + attempts.ToString() + descriptionMess[1]);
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

        private async void ShowPopUpSentMess()
        {
            OverlaySentMess.IsVisible = true;
            // The overlay is shown first so the frame is visible while it slides to its resting
            // position over 500 ms.
            await FramePopUpSentMess.TranslateTo(0, 0, 500);
        }

        private async void HidePopupSentMess(object sender, EventArgs e)
        {
            // The frame slides 1000 units down before the overlay is hidden, so the animation
            // stays visible.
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

        private async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        private async void ResendButton_Clicked(object sender, EventArgs e)
        {
            // Awaited so the sent popup appears only after the request ends; it still appears when
            // the send fails and the generic error is shown.
            await sendOTPAsync();

            ShowPopUpSentMess();
        }
    }
}
