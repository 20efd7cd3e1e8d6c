/*
 * Verifies the user with a one-time SMS code before sending a stored request of type
 * RequestJson0450. The constructor masks the phone number, fills the labels and starts
 * sendOTPAsync, which stores the operation id returned by the view model. The confirm handler
 * joins the pin cells into a code and checks it against that id. Only on "OK" does it send the
 * stored request; it then opens a success page, calls ShowErrorAlready on code "901", or shows a
 * generic error. Failed checks count down attempts, and each resend resets the count to 3.
 */
using System;
using CalbeVio.Controls;
using CalbeVio.Helpers;
using CalbeVio.Models;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.FenrelioApiService;
using CalbeVio.FenrelioApiService.Responses;
using CalbeVio.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Extensions;
using System.Threading.Tasks;
using CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.TechRequestPages.CheckVoltageLightPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OTPCheckVoltageLightPage : BaseContentPage
    {

        /// <summary>
        /// Held from the constructor and sent only after the code is verified.
        /// </summary>
        private RequestJson0450 requestJson450;
        private ProfileViewModel profileViewModel = new ProfileViewModel();
        /// <summary>
        /// Holds the operation id from the latest send. It is empty until the first send finishes
        /// and null if the response carries no id.
        /// </summary>
        private String operatioID = "";
        private int attempts = 3;

        /// <summary>
        /// The error text is built by placing the attempt count between the first two parts. For
        /// parts A and B with 3 attempts left, the text is "A3B". This assumes the translation
        /// holds at least one '@'.
        /// </summary>
        private String[] descriptionMess = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpOTPError_Description").Split('@');

        public OTPCheckVoltageLightPage(RequestJson0450 _requestJson0450)
        {
            requestJson450 = _requestJson0450;
            BindingContext = profileViewModel;
            InitializeComponent();
            settingUI();
            // Not awaited, so the page shows while the code is requested. A confirm tapped before
            // the response arrives sends the empty operatioID.
            sendOTPAsync();
            CalbeVio.Utility.Utilities.TraceAnalyticsPage("page_OTPCHECKVOLTAGELIGHT");
        }

        private void settingUI()
        {
            String fullPhone = SavedEntityInstance.CurrentUserStatic.Telephone;
            // Keeps the first and last three characters, so "612345678" becomes "612*****678". The
            // phone number needs at least three characters.
            String first = fullPhone.Substring(0, 3);
            String last = fullPhone.Substring(fullPhone.Length - 3);
            String hiddenTelephone = first + "*****" + last;
            descriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_ChangeUsernameOTP_DescriptionSentSMS") + " " + hiddenTelephone;
            popUpSentMessDescriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description") + " " + hiddenTelephone;
            popUpOTPErrorDescription.Text = descriptionMess[0] + attempts.ToString() + descriptionMess[1];
        }


        private async Task sendOTPAsync()
        {
            profileViewModel.IsBusy = true;

            SendOTPResponse resp = await profileViewModel.GetSendOTPResponse("");

            // Each newly sent code restores the full count.
            attempts = 3;
            operatioID = resp?.data?.operationId;

            profileViewModel.removeLoader();
        }

        private async void confirmButton_Tapped(object sender, EventArgs e)
        {
            String otp = "";
            // Cells are joined in list order, so cells 1, 2, 3, 4 give "1234".
            foreach (PinCellModel pincell in pinGroup.ListPinCellModel)
            {
                otp += pincell.CellValue;
            }

            profileViewModel.IsBusy = true;

            VerifyOTPResponse verifyOTPResponse = await profileViewModel.GetVerifyOTPResponse(otp, operatioID);

            // Only the exact string "OK" counts as a valid code.
            if (verifyOTPResponse.statusMessage == "OK")
            {

                Web0450Response web0450ResponseCodeSell = await profileViewModel.SendRequest450(requestJson450);

                if (web0450ResponseCodeSell != null)
                {
                    // Only the first entry of responseJson decides the outcome.
                    if (web0450ResponseCodeSell.data.responseJson[0].result == "OK")
                    {

                        profileViewModel.removeLoader();
                        SentRequestOfferPage successPage = new SentRequestOfferPage(3);
                        Navigation.PushAsync(successPage);

                    }
                    else if (web0450ResponseCodeSell.data.responseJson[0].code == "901")
                    {

                        ShowErrorAlready(sender, e);
                        profileViewModel.removeLoader();

                    }
                    else
                    {
                        profileViewModel.removeLoader();
                        CalbeVio.Utility.Utilities.ShowGenericError(this);
                    }
                }
                else
                {
                    profileViewModel.removeLoader();
                    CalbeVio.Utility.Utilities.ShowGenericError(this);
                }
            }
            else
            {
                // With 3 attempts, the first failure shows 2 in the message. At 0, the title and
                // description switch to the final texts.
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

                // The popup opens on every failure, including after the last attempt.
                ShowPopUpOTPError();
                
                profileViewModel.removeLoader();
            }
        }


        private async void ShowPopUpSentMess()
        {
            OverlaySentMess.IsVisible = true;
            // Slides the frame to its resting offset over 500 ms after the overlay is made
            // visible.
            await FramePopUpSentMess.TranslateTo(0, 0, 500);
        }

        private async void HidePopupSentMess(object sender, EventArgs e)
        {
            // Moves the frame 1000 units down before hiding the overlay, so it leaves the screen
            // first.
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
            // Awaited so operatioID and attempts are already updated when the sent-message popup
            // appears.
            await sendOTPAsync();
            ShowPopUpSentMess();
        }
    }
}
