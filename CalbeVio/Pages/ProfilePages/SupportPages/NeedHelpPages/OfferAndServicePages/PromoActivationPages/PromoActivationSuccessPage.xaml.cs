/*
 * Confirmation page that logs one analytics page view when it is built and, when closed, resets
 * the app to a new main container page.
 */
using CalbeVio.Utility;
using CalbeVio.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.OfferAndServicePages.PromoActivationPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromoActivationSuccessPage : BaseContentPage
    {
        PromoActivationViewModel ViewModel;

        public PromoActivationSuccessPage()
        {
            InitializeComponent();
            BindingContext = ViewModel = new PromoActivationViewModel();
            Utilities.TraceAnalyticsPage("page_PROMOPS_ACTIVATED", null);
        }

        //BTN CLOSE
        void closeButton(object sender, EventArgs e)
        {
            // Replacing MainPage drops the whole navigation stack, so the back button cannot
            // return to this page or to the pages before it.
            Application.Current.MainPage = new NavigationPage(new MainContainerPage(null, null));
        }
    }
}
