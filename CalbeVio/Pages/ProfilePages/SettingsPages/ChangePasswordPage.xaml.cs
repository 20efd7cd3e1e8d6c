/*
 * Lets the user change their password on a settings page, checking the entries locally before
 * anything is sent. The save handler runs three validators, which show or hide error labels. If
 * all pass, it calls the profile view model and then stores the new password's MD5 hash, which
 * later checks of the current password compare against. A text-changed handler enables the save
 * button only once all three fields have text. An overlay popup slides in on success and slides
 * out when dismissed.
 */
using CalbeVio.Helpers;
using CalbeVio.Utility;
using CalbeVio.ViewModels;
using System;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SettingsPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasswordPage : BaseContentPage
    {
        ProfileViewModel profileViewModel = new ProfileViewModel();

        /// <summary>
        /// ChangePasswordPage constructor
        /// </summary>
        public ChangePasswordPage()
        {
            // The view model is bound before the XAML is built, so its bindings resolve against
            // this instance from the start.
            BindingContext = profileViewModel;
            InitializeComponent();
            Utilities.TraceAnalyticsPage("page_CHANGEPASSWORD", null);
        }

        /// <summary>
        /// save_button_tapped Event Handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public async void save_button_tapped(object sender, EventArgs e)
        {
            // The && chain stops at the first failure, so if the current password is wrong, the
            // new and confirm fields are not checked and their error states stay as they were.
            if (verify_Current_Password() && verify_NewPassword_Password() && verify_ConfirmNewPassword_Password() && NewPassword.GetEntryText() == ConfirmNewPassoword.GetEntryText())
            {
                profileViewModel.IsBusy = true;
                // IsBusy is set just above so the loader shows while this awaited call runs; both
                // result branches then call removeLoader.
                var resp = await profileViewModel.changePassword(CurrentPassword.GetEntryText(), NewPassword.GetEntryText());
                if (resp)
                {
                    // Stores the hash of the new password so the next verify_Current_Password call
                    // matches against it rather than the old one.
                    Settings.LastPwdMD5 = GetMd5.CreateMD5(NewPassword.GetEntryText());
                    profileViewModel.removeLoader();
                    ShowInfoModal();
                }
                else
                {
                    Utilities.ShowGenericError(this);
                    profileViewModel.removeLoader();
                }
            }
        }

        public bool verify_Current_Password()
        {
            // Only the MD5 of the typed text is compared with the stored hash; the plain current
            // password is not stored.
            if (GetMd5.CreateMD5(CurrentPassword.GetEntryText()) != Settings.LastPwdMD5)
            {
                CurrentPasswordLabelError.IsVisible = true;
                return false;
            }
            else
            {
                CurrentPasswordLabelError.IsVisible = false;
                return true;
            }
        }

        public bool verify_NewPassword_Password()
        {
            if (CheckPassword(NewPassword.GetEntryText()))
            {
                NewPassword.entryStatus = Controls.EntryTemplate.Status.Success;
                NewPasswordLabelError.IsVisible = false;
                return true;
            }
            else
            {
                NewPassword.entryStatus = Controls.EntryTemplate.Status.Error;
                NewPasswordLabelError.IsVisible = true;
                return false;
            }
        }

        public bool verify_ConfirmNewPassword_Password()
        {
            // Confirm passes only if it meets the same strength rule and exactly equals the new
            // password.
            if (CheckPassword(ConfirmNewPassoword.GetEntryText()) && ConfirmNewPassoword.GetEntryText() == NewPassword.GetEntryText())
            {
                ConfirmNewPassoword.entryStatus = Controls.EntryTemplate.Status.Success;
                ConfirmNewPasswordLabelError.IsVisible = false;
                return true;
            }
            else
            {
                ConfirmNewPassoword.entryStatus = Controls.EntryTemplate.Status.Error;
                ConfirmNewPasswordLabelError.IsVisible = true;
                return false;
            }
        }

        public bool CheckPassword(string password)
        {
            Regex rxUpper = new Regex("[A-Z]");
            Regex rxNumber = new Regex("[0-9]");

            // Needs at least 8 characters, one uppercase A–Z and one digit. For example,
            // "Abcdefg1" passes, while "abcdefg1" fails for lack of an uppercase letter.
            if (password.Length >= 8 && rxUpper.Matches(password).Count >= 1 && rxNumber.Matches(password).Count >= 1)
                return true;
            return false;
        }

        public void EnableSaveButton(object sender, EventArgs e)
        {
            string currentPwdEntryText = CurrentPassword.GetEntryText();
            string newPwdEntryText = NewPassword.GetEntryText();
            string confirmNewPwdEntryText = ConfirmNewPassoword.GetEntryText();

            // The button is enabled only when all three fields are non-empty; the strength and
            // match checks run at save time.
            if (currentPwdEntryText.Length > 0 && newPwdEntryText.Length > 0 && confirmNewPwdEntryText.Length > 0)
            {
                SaveButton.IsEnabled = true;
                SaveButton.Style = (Style)Application.Current.Resources["GradientButton"];
            }
            else
            {
                SaveButton.IsEnabled = false;
                SaveButton.Style = (Style)Application.Current.Resources["GrayButton"];
            }
        }


        /// <summary>
        /// ShowInfoModal
        /// </summary>
        async void ShowInfoModal()
        {
            //View Modal
            InfoOverlay.IsVisible = true;
            // Slides the popup frame to its layout position over 500 ms after the overlay becomes
            // visible.
            await FramePopUp.TranslateTo(0, 0, 500);
        }

        /// <summary>
        /// HideInfoPopup
        /// </summary>
        async void HideInfoPopup(object sender, EventArgs e)
        {
            //Hide Modal
            await FramePopUp.TranslateTo(0, 1000, 500);
            // The overlay is hidden only after the frame has slid 1000 units down, so the exit
            // animation stays visible.
            InfoOverlay.IsVisible = false;
        }

        /// <summary>
        /// Back button event Handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

    }
}
