/*
 * Verifies a one-time code sent by SMS before submitting a stored information request. The
 * constructor keeps the request, binds the profile view model, shows a masked phone number and
 * starts sending the code without awaiting it. The send stores an operation id, and the confirm
 * handler later passes that id with the entered digits to verification. On success the request is
 * posted and the page moves on. On failure an attempt counter shown in a slide-up popup goes down,
 * and a resend sets it back to three.
 */
using System;
using System.Threading.Tasks;
using CalbeVio.Helpers;
using CalbeVio.Models;
using CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages;
using CalbeVio.Services;
using CalbeVio.Utility;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.FenrelioApiService.Responses;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.FenrelioApiService.Requests;

namespace CalbeVio.Pages.ProfilePages.SettingsPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OTPRequestInfoPage : BaseContentPage
    {
        ProfileViewModel profileViewModel = new ProfileViewModel();
        private string operatioID = "";
        private int attempts = 3;
        private RequestJson0525 requestJSONInfo;
        /// <summary>
        /// The translated text is split on '@', and indices 0 and 1 are used with the remaining
        /// attempt count placed between them, so the text needs at least one '@'.
        /// </summary>
        string[] descriptionMess = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpOTPError_Description").Split('@');
        public OTPRequestInfoPage(RequestJson0525 RequestJSONInfo)
        {
            requestJSONInfo = RequestJSONInfo;

            BindingContext = profileViewModel;
            InitializeComponent();
            settingUI();
            // This call is not awaited, so the page finishes building while the code is still
            // being sent.
            sendOTPAsync();
            Utilities.TraceAnalyticsPage("page_OTPREQUESTINFO", null);

        }

        private void settingUI()
        {
            // The phone number needs at least three characters for these substrings. For example,
            // "5551234567" is shown as "555*****567".
            var numberTelephone = SavedEntityInstance.CurrentUserStatic.Telephone;
            var firstDigits = numberTelephone.Substring(0, 3);
            var lastDigits = numberTelephone.Substring(numberTelephone.Length - 3, 3);
            var tellephoneHide = firstDigits + "*****" + lastDigits;

            descriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_ChangeUsernameOTP_DescriptionSentSMS") + " " + tellephoneHide;
            popUpSentMessDescriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description") + " " + tellephoneHide;
            popUpOTPErrorDescription.Text = descriptionMess[0] + attempts.ToString() + descriptionMess[1];
        }

        async Task sendOTPAsync()
        {
            profileViewModel.IsBusy = true;
            SendOTPResponse responsePost = await profileViewModel.GetSendOTPResponse("");

            // Each send, including a resend, gives three fresh attempts.
            attempts = 3;
            // Without response data, the previous operation id is kept; before any success it is
            // the empty string.
            if (responsePost?.data != null)
                operatioID = responsePost.data.operationId;

            profileViewModel.removeLoader();
        }


        async void confirmButton_Tapped(object sender, EventArgs e) // when press Continue Button
        {
            var otpPinNumber = "";
            // The entered code is the cell values joined in list order.
            foreach (var item in pinGroup.ListPinCellModel)
            {
                otpPinNumber = otpPinNumber + item.CellValue;
            }

            profileViewModel.IsBusy = true;
            var responseVerify = await profileViewModel.GetVerifyOTPResponse(otpPinNumber, operatioID); //Verify OTP Pin with Server

            // Only an exact "OK" status counts as verified, and any other status uses up one
            // attempt.
            if (responseVerify.statusMessage == "OK")
            {
                var web0525Request = await profileViewModel.requestInformation(requestJSONInfo);

                if(web0525Request.data != null)
                {
                    // Only the first entry of responseJson decides between success and the generic
                    // error.
                    if (web0525Request.data.responseJson[0].result == "OK")
                    {
                        profileViewModel.removeLoader();
                        var sentRequest = new SentRequestOfferPage(3);
                        Navigation.PushAsync(sentRequest);
                        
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
                // For example, three attempts become two after a wrong code, and the popup shows
                // 2. At zero or below, it shows the final title and message instead.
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
                profileViewModel.removeLoader();

            }
        }


        async void ShowPopUpSentMess()
        {

            OverlaySentMess.IsVisible = true;

            // Slides the popup frame back to its resting position over 500 ms.
            await FramePopUpSentMess.TranslateTo(0, 0, 500);
        }

        async void HidePopupSentMess(object sender, EventArgs e)
        {

            // The overlay is hidden only after the frame has slid 1000 units down, so the
            // slide-out animation stays visible.
            await FramePopUpSentMess.TranslateTo(0, 1000, 500);

            OverlaySentMess.IsVisible = false;
        }

        async void ShowPopUpOTPError()
        {

            OverlayOTPError.IsVisible = true;

            await FramePopUpOTPError.TranslateTo(0, 0, 500);
        }

        async void HidePopupOTPError(object sender, EventArgs e)
        {

            await FramePopUpOTPError.TranslateTo(0, 1000, 500);

            OverlayOTPError.IsVisible = false;
        }


        private async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();

        }

        async void ResendButton_Clicked(object sender, EventArgs e)
        {
            // The send is awaited here, so the sent-message popup appears only after the new code
            // request finishes.
            await sendOTPAsync();
            ShowPopUpSentMess();
           
        }

    }
}
