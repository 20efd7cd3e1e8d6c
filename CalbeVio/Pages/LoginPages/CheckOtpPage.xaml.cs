/*
 * Runs the one-time-code step of login. The constructor masks the phone number into the page
 * labels and starts a 60-second countdown before resending is offered. On confirm, the pin cell
 * digits are joined and verified against the operation id from the stored login response, or from
 * the latest successful resend. A verified code stores the token and loads balance, another
 * dataset and promotions into SavedEntityInstance, then saves the credentials and replaces the
 * main page. A rejected code uses up one of three attempts shown in an error popup, and null or
 * non-OK responses show the shared connection-error popup.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using CalbeVio.Controls;
using CalbeVio.Helpers;
using CalbeVio.Models;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.LoginPages
{
    public partial class CheckOtpPage : BaseContentPage
    {
        #region private members
        LoginViewModel ViewModel = new LoginViewModel();
        /// <summary>
        /// Taken from the MFA login response, and null when loginMFAResponse is null. Each
        /// successful resend replaces it, so verification uses the id of the latest code sent.
        /// </summary>
        string operatioID = SavedEntityInstance.FenrelioAPIResponse.loginMFAResponse?.data.responseJson[0].operationId;   //save operationID here from response after login

        /// <summary>
        /// Tries left for the current code: lowered on each rejected code and reset to 3 when a new
        /// code is sent.
        /// </summary>
        int attempts = 3;
        /// <summary>
        /// The translation is split on '@' into the text before and after the attempt count.
        /// Indexes 0 and 1 are read later, so the text needs at least one '@'.
        /// </summary>
        readonly string[] descriptionMess = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpOTPError_Description").Split('@');
        readonly string username;
        readonly string password;
        readonly string phoneNumber;
        #endregion

        #region constructor and public methods
        public CheckOtpPage(string username, string password, string phoneNumber)
        {
            this.username = username;
            this.password = password;
            this.phoneNumber = phoneNumber;

            BindingContext = ViewModel;
            InitializeComponent();
            // settingUI writes to named XAML elements, so it has to run after InitializeComponent.
            settingUI();
            startTimerSecondsLeft();

            Utility.Utilities.TraceAnalyticsPage("page_CHECK_OTP");
        }
        #endregion

        #region private methods
        private void settingUI()
        {
            // Keeps the first and last three characters around five asterisks, e.g. "0123456789"
            // becomes "012*****789". A number shorter than three characters makes Substring throw.
            var s = phoneNumber;
            var start = s.Substring(0, 3);
            var end = s.Substring(s.Length - 3);
            var formattedPhoneNumber = start + "*****" + end;

            descriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_ChangeUsernameOTP_DescriptionSentSMS") + " " + formattedPhoneNumber;
            popUpSentMessDescriptionLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description") + " " + formattedPhoneNumber;
            popUpOTPErrorDescription.Text = descriptionMess[0] + attempts.ToString() + descriptionMess[1];
        }

        private void startTimerSecondsLeft()
        {
            ViewModel.IsResendOtpLabelVisible = false;

            // The timer callback captures this local, so each call runs its own countdown. A
            // resend before the previous countdown ends leaves two timers writing the same label.
            int SecondsLeft = 60;
            // Fires every second until the callback returns false. The first tick shows 59, and on
            // the tick that reaches 0 the label is cleared and the resend option shown, so 59 to 1
            // are displayed.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                SecondsLeft--;
                ViewModel.ResendOtpLabelText = string.Format(TranslateHelper.GetTranslateByKey("Lbl_Profile_Settings_ChangeUsernameOTP_SecondsLeft"), SecondsLeft);
                if (SecondsLeft <= 0)
                {
                    ViewModel.ResendOtpLabelText = string.Empty; //timer finish
                    ViewModel.IsResendOtpLabelVisible = true;
                    return false;
                }
                return true;
            });
        }

        /// <summary>
        /// Send OTP and set popup after sending
        /// </summary>
        private async Task sendOTPAsync()
        {
            ViewModel.IsBusy = true;
            var response = await ViewModel.GetSendOTP_PUBLIC_Response(phoneNumber);
            // Only HTTP 200 counts as sent. Otherwise the old operation id and attempt count stay
            // as they are and the connection popup appears.
            if (response != null && response.statusCode == (int)System.Net.HttpStatusCode.OK)
            {
                // A fresh code gets the full three attempts again.
                attempts = 3;
                operatioID = response.data.operationId;
                ViewModel.removeLoader();
                ShowPopUpSentMess();
                startTimerSecondsLeft();
            }
            else
			{
                ViewModel.removeLoader();
                ShowNoInternetPopup();
            }
        }
        #endregion

        #region event handlers
        private async void confirmButton_Tapped(object sender, EventArgs e)
        {
            // Cell values are joined in list order, so the list order must match the on-screen
            // digit order.
            string otp = "";
            foreach (PinCellModel model in pinGroup.ListPinCellModel)
            {
                otp += model.CellValue;
            }

            ViewModel.IsBusy = true;
            var response = await ViewModel.GetVerifyOTP_PUBLIC_Response(otp, operatioID, true);
            // Verification success is judged by statusMessage, while the later calls check
            // statusCode.
            if (response != null && response.statusMessage == "OK")
            {
                if (response.token != null)
                {
                    SavedEntityInstance.Fenrelio_LOGIN_APIToken = response.token.access_token;
                }

                //Request for Web_0060 - Fetch current balance of user
                var resultweb0060 = await ViewModel.GetWeb0060Data();
                // If the balance request fails, login stops here with the connection popup even
                // though the token was already stored above.
                if (resultweb0060 != null && (resultweb0060.statusCode == (int)System.Net.HttpStatusCode.OK))
                {
                    SavedEntityInstance.FenrelioAPIResponse.Web0060_Response = resultweb0060;
                    foreach (var jsonitem in resultweb0060.data.responseJson)
                    {
                        foreach (var loyaltyItem in jsonitem.infoType.loyalty)
                        {
                            Console.WriteLine("WEB_0060 RESPONSE LOGON PAGE");
                            Console.WriteLine("Account ID: " + jsonitem.accountId);
                            Console.WriteLine($"Points Balance: {loyaltyItem.pointsBalance}");
                            Console.WriteLine($"Last Modified Date: {loyaltyItem.lastModifiedDate}");
                            Console.WriteLine("ID: " + loyaltyItem.id);
                            Console.WriteLine();
                        }
                    }
                }
                else
				{
                    ViewModel.removeLoader();
                    ShowNoInternetPopup();
                    return;
				}

                // Update Current User
                if (SavedEntityInstance.FenrelioAPIResponse.Web0060_Response != null)
                {
                    SavedEntityInstance.CurrentUserStatic = ViewModel.GetCurrentUser(resultweb0060);
                }

                // Stored without a null check, unlike the promotions result below.
                SavedEntityInstance.FenrelioAPIResponse.Web0055_Response = await ViewModel.GetWeb0055Data();

                var result = await ViewModel.getUserPromo();
                if (result != null)
                {
                    SavedEntityInstance.FenrelioAPIResponse.UserPromoResponse = result;
                }


                ViewModel.UserInitialSetting();

                ViewModel.removeLoader();

                // Credentials are saved only once every request above has finished.
                Settings.LastLogin = username;
                Settings.LastPwdMD5 = password;

                // Replacing MainPage discards the whole navigation stack, so back navigation
                // cannot return to this page.
                Application.Current.MainPage = new NavigationPage(new MainContainerPage(null, SplashPage.DeepLinkURI));
            }
            else if (response == null)
            {
                ViewModel.removeLoader();
                ShowNoInternetPopup();
            }
            else
            {
                // Starting from 3, the first wrong code shows 2 in the error text and the second
                // shows 1. The third reaches 0, swaps in the final title and message, and disables
                // the continue button.
                attempts--;
                if (attempts > 0)
                {
                    popUpOTPErrorDescription.Text = descriptionMess[0] + attempts.ToString() + descriptionMess[1];
                }
                else
                {
                    popUpOTPErrorDescription.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Description2");
                    popUpOTPErrorTitle.Text = TranslateHelper.GetTranslateByKey("Lbl_Offer_OfferOTPPage_PopUpSentMess_Title2");
                    ViewModel.IsContinueButtonEnabled = false;
                }
                ShowPopUpOTPError();
                ViewModel.removeLoader();
            }
        }

        public async void ShowNoInternetPopup()
        {
            InfoOverlay.IsVisible = true;
            AlertPopupTemplate.IsVisible = true;
            // Slides the popup frame to its resting position over 500 ms. HideNoInternetPopup
            // moves it 2000 units down before hiding it.
            await FramePopUp.TranslateTo(0, 0, 500);
        }

        public async void HideNoInternetPopup(object sender, EventArgs e)
        {
            // Also hides HelpPopupTemplate, which the show method never touches.
            await FramePopUp.TranslateTo(0, 2000, 200);
            HelpPopupTemplate.IsVisible = false;
            AlertPopupTemplate.IsVisible = false;
            InfoOverlay.IsVisible = false;
        }

        private async void ShowPopUpSentMess()
        {
            OverlaySentMess.IsVisible = true;
            await FramePopUpSentMess.TranslateTo(0, 0, 500);
        }

        private async void HidePopupSentMess(object sender, EventArgs e)
        {
            // Slides the frame down before hiding the overlay, so the animation stays visible
            // while it runs.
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

        public async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        private async void ResendButton_Clicked(object sender, EventArgs e)
        {
            // Resending resets the attempt count and restarts the countdown only when the send
            // succeeds.
            await sendOTPAsync();
        }

        private void pinGroup_OnTextChangedHandler(object sender, EventArgs e)
        {
            // Continue is enabled only when no cell is null or empty.
            ViewModel.IsContinueButtonEnabled = !pinGroup.ListPinCellModel.Any(x => string.IsNullOrEmpty(x.CellValue));
        }

        #endregion

    }
}
