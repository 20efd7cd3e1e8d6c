/*
 * Help page that shows a phone number and a WhatsApp number looked up by key, records a page-view
 * event, and sends taps to the dialer, to WhatsApp or back to the previous page.
 */
using System;
using CalbeVio.Helpers;
using CalbeVio.Utility;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelfReadingPage : BaseContentPage {
        public SelfReadingPage() {
            InitializeComponent();

            // The labels only exist after InitializeComponent, so they are filled here and not
            // earlier.
            greeNumberLabel.Text = ParameterHelper.GetParameteryKey("fenrelio_phone_number");
            whatAppNumberLabel.Text = ParameterHelper.GetParameteryKey("fenrelio_whatsapp_number");

            Utilities.TraceAnalyticsPage("page_SELFREADING", null);
        }

        async void backButton(System.Object sender, System.EventArgs e) {
            // Returns to the page below this one on the navigation stack.
            await Navigation.PopAsync();
        }

        void whatsapp_Tapped(System.Object sender, System.EventArgs e) {
            Utilities.openWhatsApp();
        }
        
        void number_Tapped(System.Object sender, System.EventArgs e) {
            Utilities.openDialer();
        }
    }
}
