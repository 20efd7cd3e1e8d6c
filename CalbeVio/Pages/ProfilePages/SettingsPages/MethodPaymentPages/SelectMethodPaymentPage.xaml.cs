/*
 * XAML page built on BaseContentPage whose code-behind does nothing but load its compiled markup
 * when constructed.
 */
using CalbeVio.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SettingsPages.MethodPaymentPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectMethodPaymentPage : BaseContentPage
    {
        public SelectMethodPaymentPage()
        {
            // Builds the elements declared in the XAML; they cannot be used until this call has
            // run.
            InitializeComponent();
        }
    }
}
