/*
 * A page with two tap handlers: one pushes a new LogonPage onto this page's navigation stack, and
 * the other opens a fixed web address in the system's preferred browser.
 */
namespace CalbeVio.Pages
{
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccessPage : BaseContentPage
    {
        public AccessPage()
        {
            this.InitializeComponent();
        }

        private async void GoToLogin(object sender, EventArgs eventArgs)
        {
            var page = new LogonPage();
            this.Navigation.PushAsync(page);
        }

        private async void activeSupplyButtonTapped(object sender, EventArgs e)
        {
            var activeSupplyUrl = "https://www.supply-portal.example";

            try
            {
                // Any exception from opening the browser is caught and discarded, so the tap
                // leaves the page as it was.
                await Xamarin.Essentials.Browser.OpenAsync(activeSupplyUrl, Xamarin.Essentials.BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception)
            {
            }
        }
    }
}
