/*
 * Sends a one-time code by SMS as soon as the page is built, checks the code the user types, and
 * submits the stored extension request only after that check passes. Each send stores an operation
 * id and resets a three-try counter. Verification uses that id, and each failed check lowers the
 * counter. The counter text is shown in an error popup. Both popups slide in from below and slide
 * back out when dismissed.
 */
using CalbeVio.Helpers;
using CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages;
using CalbeVio.FenrelioApiService;
using CalbeVio.FenrelioApiService.Responses;
using CalbeVio.Utility;
using CalbeVio.ViewModels;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.PaymentsAndBillsPages.RequestExtensionPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OTPRequestExtensionPage : BaseContentPage
    {
        /// <summary>
        /// Request built by the caller; it is sent unchanged once the code is verified.
        /// </summary>
        private RequestJson0450 requestJson450;
        private ProfileViewModel profileViewModel = new ProfileViewModel();
        /// <summary>
        /// Filled by the latest successful send and read by verification, so a resend replaces it.
        /// </summary>
        private string operatioID = "";
        private int attempts = 3;
        /// <summary>
        /// The translated text is split at '@' into the part before and the part after the
        /// remaining-tries number. With two tries left, the text is descriptionMess[0] + "2" +
        /// descriptionMess[1].
        /// </summary>
        private string[] descriptionMess = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpOTPError_Description").Split('@');

        public OTPRequestExtensionPage(RequestJson0450 _requestJson0450)
        {
            requestJson450 = _requestJson0450;
            BindingContext = profileViewModel;
            InitializeComponent();

            settingUI();
            sendOTPAsync();

            Utilities.TraceAnalyticsPage("page_OTPREQUESTEXTENSION");
        }

        private void settingUI()
        {
            var phone = SavedEntityInstance.CurrentUserStatic.Telephone;
            // Masks the number to its first three and last three characters with five asterisks
            // between, so "3331234567" shows as "333*****567"; Substring throws if the number is
            // shorter than three characters.
            string subphone1 = phone.Substring(0, 3);
            string subphone2 = phone.Substring(phone.Length - 3);
            var hidePhone = subphone1 + "*****" + subphone2;

            descriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_ChangeUsernameOTP_DescriptionSentSMS") + " " + hidePhone;
            popUpSentMessDescriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description") + " " + hidePhone;
            // Prepares the error text with the starting count before any check is made.
            popUpOTPErrorDescription.Text = descriptionMess[0] + attempts.ToString() + descriptionMess[1];
        }

        private async Task sendOTPAsync()
        {
            profileViewModel.IsBusy = true;
            try
            {
                var resp = await profileViewModel.GetSendOTPResponse("");
                // The counter is reset only after the send returns, so a failed resend keeps the
                // current count.
                attempts = 3;
                operatioID = resp.data.operationId;
            }
            catch (Exception)
            {
                Utilities.ShowGenericError(this);
            }
            finally
            {
                // Runs on success and on error, so the loader never stays after a send.
                profileViewModel.removeLoader();
            }
        }

        async void confirmButton_Tapped(object sender, EventArgs e)
        {
            string pincode = "";

            // The code is the cell values joined in list order, with no separator.
            foreach (var pin in pinGroup.ListPinCellModel)
            {
                pincode += pin.CellValue;
            }


            profileViewModel.IsBusy = true;
            var result = await profileViewModel.GetVerifyOTPResponse(pincode, operatioID);
            // Only a verified code lets the extension request go out; otherwise no request is
            // sent.
            if (result.statusMessage == "OK")
            {
                Web0450Response responseRequest = await profileViewModel.SendRequest450(requestJson450);
                if (responseRequest.data != null)
                {
                    // Only the first entry of responseJson decides the outcome.
                    if (responseRequest.data.responseJson[0].result == "OK")
                    {
                        profileViewModel.removeLoader();
                        SentRequestOfferPage offersRequestPage = new SentRequestOfferPage(3);
                        Navigation.PushAsync(offersRequestPage);
                    }
                    else if (responseRequest.data.responseJson[0].code == "901")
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
                // On the last failed try the counter reaches zero, and the remaining-tries text is
                // replaced by a different title and description.
                attempts -= 1;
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

        private async void ShowPopUpSentMess()
        {
            OverlaySentMess.IsVisible = true;
            // Slides the frame from its off-screen offset back to its layout position over 500 ms.
            await FramePopUpSentMess.TranslateTo(0, 0, 500);
        }

        private async void HidePopupSentMess(object sender, EventArgs e)
        {
            // The overlay is hidden only after the 1000-unit slide down finishes, so the animation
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

        async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        async void ResendButton_Clicked(object sender, EventArgs e)
        {
            // Awaited so the sent-message popup appears only after the send has finished and the
            // loader is gone.
            await sendOTPAsync();
            ShowPopUpSentMess();
        }
    }
}
