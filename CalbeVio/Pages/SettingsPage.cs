/*
 * Settings screen that loads its XAML layout, records an analytics page view on construction, and
 * routes each event handler to a navigation action. Tap handlers push a newly built settings
 * sub-page onto the navigation stack, the back handler pops the current page, and the last handler
 * hands off to a platform service that opens the device's own settings for the app.
 */
using Xamarin.Forms;
using System;
using CalbeVio.Controls;
using CalbeVio.Pages.ProfilePages.SettingsPages;
using CalbeVio.Models;
using CalbeVio.Helpers;
using Xamarin.Forms.Xaml;
using CalbeVio.Utility;

namespace CalbeVio.Pages
{
    public partial class SettingsPage : BaseContentPage
    {
        public SettingsPage()
        {
            // Builds the XAML-defined layout, which has to exist before any handler can be raised
            // by its elements.
            InitializeComponent();

            // Logs one page view each time a SettingsPage is constructed, not each time it becomes
            // visible again.
            Utilities.TraceAnalyticsPage("page_SETTINGS");
        }

        async void backButton(object sender, System.EventArgs e)
        {
            // Removes this page from the top of the stack, returning to whichever page pushed it.
            await Navigation.PopAsync();
        }


        void PersonalData_Tapped(object sender, System.EventArgs e)
        {
            PersonalDataPage personalDataPage = new PersonalDataPage();
            // A fresh page instance is built on every tap, so no entered state carries over
            // between visits.
            Navigation.PushAsync(personalDataPage);
        }

        void PaymentsMethods_Tapped(object sender, System.EventArgs e)
        {
            MethodPaymentPage personalDataPage = new MethodPaymentPage();
            Navigation.PushAsync(personalDataPage);
        }

        void ChangePassword_Tapped(object sender, System.EventArgs e)
        {
            ChangePasswordPage page = new ChangePasswordPage();
            Navigation.PushAsync(page);
        }

        void ChangeUsername_Tapped(object sender, System.EventArgs e)
        {
            ChangeUsernamePage page = new ChangeUsernamePage();
            Navigation.PushAsync(page);
        }

        void OpenAuthorizationPage(object sender, EventArgs e)
        {
            // Looks up the platform-specific IAppSettingsHelper registered with DependencyService
            // and asks it to open the app's settings screen.
            DependencyService.Get<Helpers.IAppSettingsHelper>().OpenAppSettings();
        }
    }
}
