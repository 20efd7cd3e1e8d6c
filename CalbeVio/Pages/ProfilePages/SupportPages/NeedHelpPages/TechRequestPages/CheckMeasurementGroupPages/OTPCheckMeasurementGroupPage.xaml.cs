/*
 * Asks the user for an SMS one-time code, then submits the RequestJson0450 passed to the
 * constructor. The constructor shows the masked phone number and starts sending a code, which
 * stores an operation id. Confirming joins the PIN cells and verifies them against that id. A
 * verified code sends the request, and the result decides between a success page, the already-sent
 * error and a generic error. A failed code lowers the attempt count shown in the error popup, and
 * a resend asks for a new code and restores three attempts.
 */
using System;
using CalbeVio.Helpers;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.FenrelioApiService;
using CalbeVio.FenrelioApiService.Responses;
using CalbeVio.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using Plugin.Connectivity;
using CalbeVio.Utility;
using CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.TechRequestPages.CheckMeasurementGroupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OTPCheckMeasurementGroupPage : BaseContentPage
    {
        #region variable and constructor
        /// <summary>
        /// The page binds to this instance, and it makes every OTP and request call and drives the
        /// busy loader.
        /// </summary>
        ProfileViewModel profileViewModel = new ProfileViewModel();
        RequestJson0450 requestJson450;
        /// <summary>
        /// Each successful send overwrites this; if no send has succeeded, verification gets the
        /// empty string.
        /// </summary>
        private string operatioID = "";
        /// <summary>
        /// Lowered on each rejected code and set back to 3 by each successful send.
        /// </summary>
        private int attempts = 3;
        /// <summary>
        /// The text is split on '@' and the attempt count goes between the first two pieces: "A@B"
        /// with 3 attempts gives "A3B".
        /// </summary>
        string[] descriptionMess = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpOTPError_Description").Split('@');

        public OTPCheckMeasurementGroupPage(RequestJson0450 _requestJson0450)
        {
            requestJson450 = _requestJson0450;
            BindingContext = profileViewModel;
            InitializeComponent();
            settingUI();
            // This is not awaited, so the constructor returns while the send runs; failures are
            // caught inside the method.
            sendOTPAsync();
            Utilities.TraceAnalyticsPage("page_OTPCHECKMEASUREMENTGROUP", null);
        }
        #endregion

        #region logic
        private void settingUI()
        {
            string telephone = SavedEntityInstance.CurrentUserStatic.Telephone;

            // The first and last three characters are kept around five fixed stars, so
            // "3201234567" becomes "320*****567"; Substring throws if the number has fewer than
            // three characters.
            string part1 = telephone.Substring(0, 3);
            string part2 = telephone.Substring(telephone.Length - 3);

            var telephoneEdited = part1 + "*****" + part2;

            descriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_ChangeUsernameOTP_DescriptionSentSMS") + " " + telephoneEdited;
            popUpSentMessDescriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description") + " " + telephoneEdited;
            popUpOTPErrorDescription.Text = descriptionMess[0] + attempts.ToString() + descriptionMess[1];
        }
        private async Task sendOTPAsync()
        {
            profileViewModel.IsBusy = true;
            SendOTPResponse sendOTPResponse;

            try
            {
                sendOTPResponse = await profileViewModel.GetSendOTPResponse("");

                // A fresh code restores the full three tries.
                attempts = 3;
                operatioID = sendOTPResponse.data.operationId;
            }
            catch (Exception)
            {
                // A failed send leaves operatioID at its previous value.
                Utilities.ShowGenericError(this);
            }
            finally
            {
                // In finally, so the loader clears whether the send succeeded or failed.
                profileViewModel.removeLoader();
            }
        }
        #endregion

        #region event
        async void confirmButton_Tapped(object sender, EventArgs e)
        {
            string pin = "";
            // The cells' values are concatenated in list order to form the code.
            foreach (var item in pinGroup.ListPinCellModel)
            {
                pin += item.CellValue;
            }

            profileViewModel.IsBusy = true;
            VerifyOTPResponse verifyOTPResponse = await profileViewModel.GetVerifyOTPResponse(pin, operatioID);
            // Only the exact status "OK" counts as verified; any other status takes the wrong-code
            // path.
            if (verifyOTPResponse.statusMessage == "OK")
            {
                Web0450Response web0450Response = await profileViewModel.SendRequest450(requestJson450);
                if (web0450Response != null)
                {
                    // Only the first entry of responseJson decides the outcome.
                    if (web0450Response.data.responseJson[0].result == "OK")
                    {
                        profileViewModel.removeLoader();

                        SentRequestOfferPage sentRequestOfferPage = new SentRequestOfferPage(3);

                        Navigation.PushAsync(sentRequestOfferPage);
                    }
                    else if (web0450Response.data.responseJson[0].code == "901")
                    {
                        // Code "901" is handed to ShowErrorAlready with the tap's own sender and
                        // arguments.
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
                // At zero the popup switches to the final title and text; later failures keep
                // lowering the count and keep that final text.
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
        #region OTP Popups
        private async void ShowPopUpSentMess()
        {
            // The overlay is shown before the frame slides to offset 0 over 500 ms, so the
            // animation is visible.
            OverlaySentMess.IsVisible = true;
            await FramePopUpSentMess.TranslateTo(0.0, 0.0, 500);
        }
        async void HidePopupSentMess(object sender, EventArgs e)
        {
            // The frame slides 1000 units down first, and the overlay is hidden only after the
            // animation finishes.
            await FramePopUpSentMess.TranslateTo(0.0, 1000, 500);
            OverlaySentMess.IsVisible = false;
        }
        private async void ShowPopUpOTPError()
        {
            OverlayOTPError.IsVisible = true;
            await FramePopUpOTPError.TranslateTo(0.0, 0.0, 500);
        }
        async void HidePopupOTPError(object sender, EventArgs e)
        {
            await FramePopUpOTPError.TranslateTo(0.0, 1000, 500);
            OverlayOTPError.IsVisible = false;
        }
        #endregion

        async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
        async void ResendButton_Clicked(object sender, EventArgs e)
        {
            await sendOTPAsync();
            // The sent popup appears even if the send failed, because sendOTPAsync catches its own
            // errors.
            ShowPopUpSentMess();
        }
        #endregion
    }
}
