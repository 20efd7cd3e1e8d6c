/*
 * Sets up the payment-method page by emptying the shared saved-methods list, binding a new profile
 * view model, filling a warning alert from CMS content and logging a page-view event.
 */
using CalbeVio.ViewModels;
using CalbeVio.Controls;
using Xamarin.Forms;
using CalbeVio.Utility;
using CalbeVio.Helpers;

namespace CalbeVio.Pages
{
    public partial class MethodPaymentPage : BaseContentPage
    {
        public ProfileViewModel profileViewModel = new ProfileViewModel();
        public MethodPaymentPage()
        {
            SavedEntityInstance.listSavedMethodPayments.Clear();
            // Setting the binding context before InitializeComponent lets the XAML bindings
            // resolve against profileViewModel as they are created.
            BindingContext = profileViewModel;
            InitializeComponent();

            // The same CMS entry supplies both the alert's warning text here and its link on the
            // next line.
            AlertMethodPayment.setStatusAlert(AlertTemplate.AlertStatus.Warning, Utilities.getCMSLink("SSO_Settings_MethodPaymentsAlert").Text);
            AlertMethodPayment.Url = Utilities.getCMSLink("SSO_Settings_MethodPaymentsAlert").Url;

            Utilities.TraceAnalyticsPage("page_METHODPAYMENT");
        }
    }

}
