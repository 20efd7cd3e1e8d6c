/*
 * Support page that shows phone and WhatsApp numbers looked up by parameter key, logs a page view,
 * and sends taps to the dialer, WhatsApp or back navigation.
 */
using CalbeVio.Helpers;
using CalbeVio.Utility;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CadastalDataPage : BaseContentPage
    {
        public CadastalDataPage()
        {
            // This must run first, because the named labels exist only after InitializeComponent
            // builds the XAML.
            InitializeComponent();
            greeNumberLabel.Text = ParameterHelper.GetParameteryKey("fenrelio_phone_number");
             whatAppNumberLabel.Text    = ParameterHelper.GetParameteryKey("fenrelio_whatsapp_number");
             
            Utilities.TraceAnalyticsPage("page_CADASTRALDATAPAGE", null);
        }

        async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        void whatsapp_Tapped(object sender, EventArgs e)
        {
            // Nothing from this page is passed here, so the label text is only shown.
            Utilities.openWhatsApp();
        }

        void number_Tapped(object sender, EventArgs e)
        {
            Utilities.openDialer();
        }

    }
}
