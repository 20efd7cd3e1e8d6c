/*
 * Runs a password-recovery screen. The typed email is first checked locally against a pattern,
 * then sent to the view model for a reset check. The number of users in the response picks the
 * next step: more than one opens a username-choice page, exactly one stores its account id and
 * opens the OTP page, and none marks the email field as an error. A help popup is shown and hidden
 * by sliding its frame on and off screen.
 */
using CalbeVio.Controls;
using System;
using System.Text.RegularExpressions;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.Utility;
using CalbeVio.Pages.LoginPages.RecoveryPasswordPages;
using CalbeVio.Models;
using Plugin.Connectivity;
using CalbeVio.Helpers;
using CalbeVio.FenrelioApiService.Responses;

namespace CalbeVio.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RecoveryPasswordPage : BaseContentPage
    {
        RecoveryPasswordViewModel ViewModel = new RecoveryPasswordViewModel(null);

        public RecoveryPasswordPage()
        {
            // The binding context is assigned before InitializeComponent, so bindings declared in
            // the XAML resolve against this view model as they are created.
            BindingContext = ViewModel;
            InitializeComponent();
            Utilities.TraceAnalyticsPage("page_RECOVERYPASSWORD", null);
        }

        private async void ShowInfoModal(object sender, EventArgs e)
        {
            InfoOverlay.IsVisible = true;
            HelpPopupTemplate.IsVisible = true;

            // The overlay is made visible first so the frame can be seen sliding into place over
            // 200 ms.
            await FramePopUp.TranslateTo(0, 0, 200);
        }
        private async void HideInfoPopup(object sender, EventArgs e)
        {
            // The frame slides 2000 units down out of view before the popup is hidden, so the
            // close animation stays visible.
            await FramePopUp.TranslateTo(0, 2000, 200);
            HelpPopupTemplate.IsVisible = false;
            InfoOverlay.IsVisible = false;
        }

        private async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        async void GetPassword(Object sender, System.EventArgs e)
        {
            if (checkEmail())
            {
                // The loader set here is cleared with removeLoader on each branch below, whether a
                // response arrived or the call returned null.
                ViewModel.IsBusy = true;

                CheckResetPasswordResponse generatePasswordResponse = await ViewModel.sendCheckResetPassword(EmailText.GetEntryText());
                if (null != generatePasswordResponse)
                {
                    // Several accounts match this email, so the user must choose one before the
                    // flow goes on.
                    if (generatePasswordResponse.users.Count > 1)
                    {
                        RecoveryPasswordWithUsernamePage passwordWithUsernamePage = new RecoveryPasswordWithUsernamePage(generatePasswordResponse.users);
                        await Navigation.PushAsync(passwordWithUsernamePage);
                    }
                    else if (generatePasswordResponse.users.Count > 0)
                    {
                        // The account id is saved in shared state before the OTP page opens for
                        // this single matching user.
                        SavedEntityInstance.Fenrelio_AccountId = generatePasswordResponse.users[0].accountId;

                        OTPRecoveryPasswordPage otpPage = new OTPRecoveryPasswordPage(null, null, null, generatePasswordResponse.users[0]);
                        await Navigation.PushAsync(otpPage);
                    }
                    else
                    {
                        ViewModel.removeLoader();
                        EmailText.entryStatus = EntryTemplate.Status.Error;
                        emailErrorLabel.IsVisible = true;
                        emailErrorLabel.Text = TranslateHelper.GetTranslateByKey("Lbl_RecoveryPasswordPage_EmailErrorLabel");
                    }

                    ViewModel.removeLoader();
                }
                else
                {
                    ViewModel.removeLoader();
                    Utilities.ShowGenericError(this);
                }
            }
        }

        bool checkEmail()
        {
            Regex emailReg = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,})+)$");

            if (!string.IsNullOrWhiteSpace(EmailText.GetEntryText()))
            {
                if (emailReg.IsMatch(EmailText.GetEntryText()))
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
            else
            {
                // Blank input returns false without setting an error status or showing the label,
                // so the field keeps whatever status it had before.
                return false;
            }
        }

        /// <summary>
        /// Closing the alert leaves this page the same way the back button does.
        /// </summary>
        public async void CloseAlertModal(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
    }
}
