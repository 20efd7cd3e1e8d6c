/*
 * Keeps the previous reading, supply and meter number given to the constructor and passes them
 * unchanged to the second self-reading step when the button is tapped, while the back handler pops
 * this page.
 */
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.Utility;
using CalbeVio.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendSelfReadingPage : BaseContentPage
    {
        private InfoPunto currentSupply;
        private string previousValue = "0";
        private string meterNumber = "0";

        private BaseViewModel viewModel = new BaseViewModel();

        public SendSelfReadingPage(string PreviousValue, InfoPunto CurrentSupply, string MeterNumber)
        {
            previousValue = PreviousValue;
            currentSupply = CurrentSupply;
            meterNumber = MeterNumber;
            // The view model is set before InitializeComponent, so bindings built from the XAML
            // see it from the start.
            BindingContext = viewModel;

            InitializeComponent();

            // Logs this page view under a fixed name with no extra data.
            Utilities.TraceAnalyticsPage("page_SENDSELFREADING", null);
        }

        private async void backButton(object sender, System.EventArgs e)
        {
            await Navigation.PopAsync();
        }
        
        private void Button_Clicked(object sender, System.EventArgs e)
        {
            // Every tap builds a new second-step page from the same stored values.
            SelfReadingPages.SendSelfReadingSecondStepPage p = new SelfReadingPages.SendSelfReadingSecondStepPage(previousValue, currentSupply, meterNumber);
            Navigation.PushAsync(p);
        }
    }
}
