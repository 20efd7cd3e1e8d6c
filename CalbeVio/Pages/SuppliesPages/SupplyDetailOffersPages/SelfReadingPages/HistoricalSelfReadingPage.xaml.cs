/*
 * Shows historical self-readings bound to a new SelfReadingViewModel, records an analytics page
 * view when built, and leaves the page when the back button handler runs.
 */
namespace CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages.SelfReadingPages
{
    using CalbeVio.ViewModels;
    using CalbeVio.Utility;
    using Xamarin.Forms.Xaml;
    using System;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoricalSelfReadingPage : BaseContentPage
    {
        #region Init
        private SelfReadingViewModel viewModelSelfReading = new SelfReadingViewModel();

        public HistoricalSelfReadingPage()
        {
            // Set before InitializeComponent, so bindings declared in the XAML find this view
            // model as soon as they are created.
            BindingContext = viewModelSelfReading;
            InitializeComponent();

            Utilities.TraceAnalyticsPage("page_HISTORICALSELFREADING");
        }
        #endregion

        #region button
        async void backButton(System.Object sender, System.EventArgs e)
        {
            // Removes this page from the navigation stack, returning to the page that pushed it.
            await Navigation.PopAsync();
        }
        #endregion
    }
}
