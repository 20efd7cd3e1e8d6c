/*
 * Shows the last stored login as the current username, records a page view, and lets the user go
 * back or push the second change step.
 */
using System;

using Xamarin.Forms;
using CalbeVio.ViewModels;
using CalbeVio.Helpers;

namespace CalbeVio.Pages.ProfilePages.SettingsPages
{
    public partial class ChangeUsernamePage : BaseContentPage
    {
        /// <summary>
        /// Each page instance gets its own view model, used as the binding context.
        /// </summary>
        ProfileViewModel profileViewModel = new ProfileViewModel();

        public ChangeUsernamePage()
        {
            BindingContext = profileViewModel;
            InitializeComponent();
            // usernameLabel only exists after InitializeComponent, so this line must follow it.
            usernameLabel.Text = CalbeVio.Helpers.Settings.LastLogin;
            Utility.Utilities.TraceAnalyticsPage("page_CHANGEUSERNAME", null);
        }

        async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        void GoNextPage(System.Object sender, System.EventArgs e)
        {
            var finalRegisterPage = new ChangeUsernamePageSecondStep();
            Navigation.PushAsync(finalRegisterPage);
        }
    }
}
