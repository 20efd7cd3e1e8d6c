/*
 * Second step of a username change: the page binds to its own profile view model, enables Continue
 * only while the new-username entry holds text, slides an info popup in and out, and passes the
 * entered name on to the OTP page.
 */
using CalbeVio.Utility;
using CalbeVio.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SettingsPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangeUsernamePageSecondStep : BaseContentPage
    {
        ProfileViewModel profileViewModel = new ProfileViewModel();

        public ChangeUsernamePageSecondStep()
        {
            // Set before InitializeComponent so bindings declared in the XAML resolve against this
            // view model.
            this.BindingContext = profileViewModel;
            InitializeComponent();
            Utilities.TraceAnalyticsPage("page_CHANGEUSERNAMESECONDSTEP");
        }

        public void EnableContinueButton (object sender, EventArgs e)
        {
            // Any non-empty text, even whitespace, enables the button; clearing the entry restores
            // the gray, disabled state.
            if (NewUsername.GetEntryText().Length > 0)
            {
                ContinueButton.IsEnabled = true;
                ContinueButton.Style = (Style)Application.Current.Resources["GradientButton"];
            }
            else
            {
                ContinueButton.IsEnabled = false;
                ContinueButton.Style = (Style)Application.Current.Resources["GrayButton"];
            }
        }

        private async void ShowInfoModal(object sender, EventArgs e)
        {   
            InfoOverlay.IsVisible = true;
            // The overlay becomes visible first so the 500 ms slide back to the frame's layout
            // position is seen.
            await FramePopUp.TranslateTo(0, 0, 500);
        }

        private async void HideInfoPopup(object sender, EventArgs e)
        {
            // The overlay is hidden only after the 1000-unit slide down finishes.
            await FramePopUp.TranslateTo(0, 1000, 500);
            InfoOverlay.IsVisible = false;
        }

        private async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        private async void GoNextPage(object sender, EventArgs e)
        {
            ChangeUsernameOTPPage c = new ChangeUsernameOTPPage(NewUsername.GetEntryText());
            Navigation.PushAsync(c);
        }
    }
}
