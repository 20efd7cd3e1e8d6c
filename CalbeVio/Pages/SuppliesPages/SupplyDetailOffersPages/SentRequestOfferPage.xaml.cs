/*
 * Displays a page bound to a new BaseViewModel that logs an analytics page view when created and
 * lets the user either pop one page back or return to the root of the navigation stack.
 */
using System;
using System.Runtime.CompilerServices;
using CalbeVio.Utility;
using CalbeVio.ViewModel;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SentRequestOfferPage : BaseContentPage
    {
        public static class CallFrom
        {
            public const int OTPChangeUseGas = 3;
        }

        int counterPage;
        BaseViewModel ViewModel = new BaseViewModel();
        public SentRequestOfferPage(int CounterPage)
        {
            counterPage = CounterPage;
            // The binding context is set before InitializeComponent, so bindings declared in the
            // XAML resolve against the view model as soon as they are created.
            BindingContext = this.ViewModel;
            InitializeComponent();
            Utilities.TraceAnalyticsPage("page_SENTREQUESTOFFER");
        }

        private async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        async void continueButton_Clicked(System.Object sender, System.EventArgs e)
        {
            // Removes every page above the root, whereas backButton removes only this page.
            await Navigation.PopToRootAsync();
        }
    }    
}
