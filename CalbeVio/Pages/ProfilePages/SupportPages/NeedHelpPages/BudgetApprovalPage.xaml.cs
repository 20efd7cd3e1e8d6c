/*
 * Shows the budget-approval help page, which logs a page view when created and lets the user go
 * back, phone a configured number or open a WhatsApp chat link. Both contact numbers are looked up
 * by key through ParameterHelper each time a button is tapped. Exceptions thrown by these lookups
 * and by the dialer are caught and ignored.
 */
namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Diagnostics.CodeAnalysis;
    using global::Xamarin.Forms;
    using global::Xamarin.Forms.Xaml;
    
    public partial class BudgetApprovalPage : BaseContentPage
    {
        
        public BudgetApprovalPage()
        {
            this.InitializeComponent();
            // The page view is logged once per construction, with null passed as the second
            // argument.
            CalbeVio.Utility.Utilities.TraceAnalyticsPage("page_BUDGETAPPROVAL", null);
        }
        
        private async void backButton(object sender, System.EventArgs e)
        {
            await Navigation.PopAsync();
        }
        
        private async void CallUs(object sender, System.EventArgs e)
        {
            try
            {
                string telephoneNumber = CalbeVio.Helpers.ParameterHelper.GetParameteryKey("fenrelio_phone_number");
                // Devices without a dialer raise FeatureNotSupportedException, which is caught by
                // the first handler below. Any other failure falls to the general catch.
                Xamarin.Essentials.PhoneDialer.Open(telephoneNumber);
            }
            catch (global::Xamarin.Essentials.FeatureNotSupportedException)
            {

            }
            catch (Exception)
            {
            }
        }
        
        private async void SendWhatsapp(object sender, System.EventArgs e)
        {
            try
            {
                string whatsappNumber = CalbeVio.Helpers.ParameterHelper.GetParameteryKey("fenrelio_whatsapp_number");
                // Only the parameter lookup runs inside the try. Building the Uri and opening it
                // are queued to the main thread and run later, after this method has left the try
                // block.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() => {
                    Device.OpenUri(new Uri($"https://wa.me/{whatsappNumber}"));
                });
            }
            catch (Exception)
            {
            }
        }
    }
}
