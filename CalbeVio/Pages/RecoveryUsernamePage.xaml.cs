/*
 * Lets a user recover their username by entering an email, a tax code and a phone number. All
 * three are checked on the page before a digital-signature popup slides in. Confirming that popup
 * sends the three values through the shared view model, which is also the page's binding context.
 * An "OK" result stores the returned account id and opens an OTP page with the same three values;
 * other outcomes show a generic error.
 */
using System;
using CalbeVio.Controls;
using CalbeVio.Helpers;
using CalbeVio.FenrelioApiService;
using CalbeVio.FenrelioApiService.Responses;
using CalbeVio.Utility;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecoveryUsernamePage : BaseContentPage
    {
        /// <summary>
        /// One instance serves as the binding context and as the sender of the recovery request, so
        /// setting IsBusy on it drives the page's bound loader.
        /// </summary>
        private readonly LoginViewModel loginViewModel = new LoginViewModel();

        public RecoveryUsernamePage()
        {
            InitializeComponent();
            BindingContext = loginViewModel;

            Utilities.TraceAnalyticsPage("page_RECOVERYUSERNAME");
        }

        async void ShowInfoModal(object sender, EventArgs e)
        {
            InfoOverlay.IsVisible = true;
            HelpPopupTemplate.IsVisible = true;
            await FramePopUp.TranslateTo(0, 0, 200);

        }

        /// <summary>
        /// The frame slides down out of view first, and only after the animation ends are the popup
        /// and overlay hidden, so the slide stays visible.
        /// </summary>
        async void HideInfoPopup(object sender, EventArgs e)
        {
            await FramePopUp.TranslateTo(0, 2000, 200);
            HelpPopupTemplate.IsVisible = false;
            InfoOverlay.IsVisible = false;
        }

        async void HidePopupDigitalSignature(object sender, EventArgs e)
        {
            await FramePopUpDigitalSignature.TranslateTo(0, 1000, 500);
            OverlayDigitalSignature.IsVisible = false;
        }

        async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        /// <summary>
        /// The non-short-circuit &amp; makes all three checks run even when one fails, so every
        /// invalid field shows its error label at once.
        /// </summary>
        async void GetUsername(object sender, EventArgs e)
        {
            var checkValidEmail = checkEmail();
            var checkValidFiscalCode = checkFiscalCode();
            var checkValidPhoneNumber = checkNumberPhone();

            if(checkValidEmail & checkValidFiscalCode & checkValidPhoneNumber)
            {
                OverlayDigitalSignature.IsVisible = true;
                await FramePopUpDigitalSignature.TranslateTo(0, 0, 500);
            }
        }

        /// <summary>
        /// IsBusy is set before the request, and each of the three outcomes calls removeLoader to
        /// clear it.
        /// </summary>
        async void GoToPinPage(object sender, EventArgs e)
        {
            loginViewModel.IsBusy = true;
            var response = await loginViewModel.sendEmailRecoveryUsername(EmailText.GetEntryText(), TaxCodeText.GetEntryText(), PhoneNumberText.GetEntryText());

            if (response != null)
            {
                
                if (response.data.responseJson[0].result == "OK")
                {
                    // The account id is kept in the static SavedEntityInstance before moving on,
                    // so it is available to later steps of the flow.
                    SavedEntityInstance.Fenrelio_AccountId = response.data.responseJson[0].accountId;
                    loginViewModel.removeLoader();
                    var newPage = new Pages.LoginPages.RecoveryUsernamePages.OTPRecoveryUsernamePage(EmailText.GetEntryText(), PhoneNumberText.GetEntryText(), TaxCodeText.GetEntryText());
                    await Navigation.PushAsync(newPage);
                }
                else
                {
                    Utilities.ShowGenericError(this);
                    loginViewModel.removeLoader();
                }
            }
            else
            {
                Utilities.ShowGenericError(this);
                loginViewModel.removeLoader();
            }
        }

        bool checkEmail()
        {
            var email_regex = new System.Text.RegularExpressions.Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");

            // A blank entry returns false without setting the error status or showing the label.
            if (string.IsNullOrWhiteSpace(EmailText.GetEntryText()))
            {
                return false;
            }
            if (email_regex.IsMatch(EmailText.GetEntryText()))
            {
                EmailText.entryStatus = EntryTemplate.Status.Success;
                emailErrorLabel.IsVisible = false;
                return true;
            }
            else
            {
                EmailText.entryStatus = EntryTemplate.Status.Error;
                emailErrorLabel.IsVisible = true;
                return false;
            }
        }

        bool checkFiscalCode()
        {
            // Only an exact length of 16 characters passes, and the content itself is not checked.
            if (TaxCodeText.GetEntryText().Length == 16)
            {
                TaxCodeText.entryStatus = EntryTemplate.Status.Success;
                fiscalCodeErrorLabel.IsVisible = false;
                return true;
            }
            else
            {
                TaxCodeText.entryStatus = EntryTemplate.Status.Error;
                fiscalCodeErrorLabel.IsVisible = true;
                return false;
            }
        }

        bool checkNumberPhone()
        {
            // Only an exact length of 10 characters passes, so an 11-character number fails.
            if (PhoneNumberText.GetEntryText().Length == 10)
            {
                PhoneNumberText.entryStatus = EntryTemplate.Status.Success;
                phoneNumberErrorLabel.IsVisible = false;
                return true;
            }
            else
            {
                PhoneNumberText.entryStatus = EntryTemplate.Status.Error;
                phoneNumberErrorLabel.IsVisible = true;
                return false;
            }
        }

        public async void CloseAlertModal(object sender, EventArgs e)
        {
            HideInfoPopup(sender, e);
        }
    }


}
