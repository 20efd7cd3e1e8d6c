/*
 * Runs a Xamarin.Forms page where the user types a new password twice. The constructor creates the
 * view model and starts its asynchronous initialization, which sets the binding context only once
 * it completes. Text changes switch the submit button between an enabled gradient style and a
 * disabled gray style. On submit, the first entry is checked against the view model's pattern and
 * then against the second entry. Only a full match slides up the alert popup, which shares one
 * overlay and frame with the help popup.
 */
using System;
using System.Text.RegularExpressions;
using CalbeVio.Controls;
using CalbeVio.Helpers;
using CalbeVio.Utility;
using CalbeVio.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewPasswordPage : BaseContentPage
    {
        NewPasswordViewModel ViewModel;

        public NewPasswordPage()
        {
            InitializeComponent();
            ViewModel = new NewPasswordViewModel();
            // InitialLoading is not awaited, so the constructor returns before Initialize finishes
            // and BindingContext stays unset until then.
            InitialLoading();
            Utilities.TraceAnalyticsPage("page_NEWPASSWORD");
        }

        async void InitialLoading()
        {
            await ViewModel.Initialize();
            BindingContext = ViewModel;
        }

        async void ShowInfoModal(object sender, EventArgs e)
        {
            InfoOverlay.IsVisible = true;
            HelpPopupTemplate.IsVisible = true;
            await FramePopUp.TranslateTo(0, 0, 200);
        }

        async void HideInfoPopup(object sender, EventArgs e)
        {

            // Slides the frame 2000 units down over 200 ms before hiding anything, so the exit
            // animation is visible; both templates are hidden because either one may have been
            // shown.
            await FramePopUp.TranslateTo(0, 2000, 200);
            HelpPopupTemplate.IsVisible = false;
            AlertPopupTemplate.IsVisible = false;
            InfoOverlay.IsVisible = false;
        }

        async void CloseModal(object sender, EventArgs e)
        {
            await Navigation.PopModalAsync();
        }

        async void ConfirmPassword(object sender, EventArgs e)
        {
            // The pattern is read from the view model on each tap; unless the pattern is anchored,
            // Match succeeds when it is found anywhere in the text.
            Regex oRegex = new Regex(ViewModel.PasswordRegex);
            var isValidPassword = oRegex.Match(NewPassword.GetEntryText()).Success;
            if (!isValidPassword)
            {
                NewPassword.entryStatus = EntryTemplate.Status.Error;
                NewPassword.entryMessage = TranslateHelper.GetTranslateByKey("Lbl_CreateNewPassword_Wrong_Password");
            }
            else if (NewPassword.GetEntryText().Equals(ConfirmNewPassword.GetEntryText()))
            {
                // Reached only when the pattern matches and the confirm text is equal by
                // case-sensitive ordinal comparison, so "Abc1" and "abc1" fall through to the
                // mismatch branch.
                NewPassword.entryStatus = EntryTemplate.Status.Success;
                NewPassword.entryMessage = string.Empty;
                ConfirmNewPassword.entryStatus = EntryTemplate.Status.Success;
                ConfirmNewPassword.entryMessage = string.Empty;
                InfoOverlay.IsVisible = true;
                AlertPopupTemplate.IsVisible = true;
                await FramePopUp.TranslateTo(0, 0, 200);
            }
            else
            {
                // A mismatch marks both entries as errors but shows its message only under the
                // confirm entry.
                NewPassword.entryStatus = EntryTemplate.Status.Error;
                ConfirmNewPassword.entryStatus = EntryTemplate.Status.Error;
                ConfirmNewPassword.entryMessage = TranslateHelper.GetTranslateByKey("Lbl_CreateNewPassword_Confirm_Password_Not_match");
            }
        }

        public void EnableConfirmPasswordButton(object sender, EventArgs e)
        {
            var newPassword = NewPassword.GetEntryText();
            var confirmNewPassword = ConfirmNewPassword.GetEntryText();

            // Both entries need at least one character, and null counts the same as empty: for
            // example, "abc" with "" leaves the button disabled and gray.
            if ((newPassword != null) && (newPassword.Length > 0) &&
                (confirmNewPassword != null) && (confirmNewPassword.Length > 0))
            {
                GetNewPasswordButton.IsEnabled = true;
                GetNewPasswordButton.Style = (Style)Application.Current.Resources["GradientButton"];
            }
            else
            {
                GetNewPasswordButton.IsEnabled = false;
                GetNewPasswordButton.Style = (Style)Application.Current.Resources["GrayButton"];
            }
        }
    }
}
