/*
 * Shows the Midori activation page over a profile view model, logs a page-view analytics event
 * when built, and on back sends a banner refresh message before resetting navigation to the main
 * container.
 */
using CalbeVio.Controls;
using CalbeVio.Helpers;
using CalbeVio.Models;
using CalbeVio.Services;
using CalbeVio.Utility;
using CalbeVio.ViewModels;
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.Midori
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class MidoriActivatedPage : BaseContentPage
    {

        ProfileViewModel viewModel = new ProfileViewModel();

        #region CONSTRUCTOR
        public MidoriActivatedPage()
        {
            // Binding context is set before InitializeComponent, so XAML bindings resolve against
            // the profile view model from the start.
            BindingContext = viewModel;
            InitializeComponent();
            Utilities.TraceAnalyticsPage("page_MIDORI_ATTIVAZIONE");

        }
        #endregion

        #region EVENTS
        private async void backButton(Object sender, EventArgs e)
        {
            MessagingCenter.Send<App>((App)Application.Current, "RefreshMidoriBanner");
            // The whole navigation stack is replaced rather than popped, so the user cannot
            // navigate back into this page.
            Application.Current.MainPage = new NavigationPage(new MainContainerPage());
        }
        #endregion
    }
}
