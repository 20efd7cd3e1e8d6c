/*
 * Xamarin.Forms page code-behind deriving from BaseContentPage; all it adds is building the view
 * declared in its paired XAML markup.
 */
using CalbeVio.CustomController;
using CalbeVio.CustomService;
using CalbeVio.Helpers;
using CalbeVio.ModelsAPI;

using CalbeVio.Pages.BillsPage;
using CalbeVio.Pages.HomePage;
using CalbeVio.Pages.ProfileModal;
using CalbeVio.Pages.ProfilePages.SupportProfilePages;
using CalbeVio.Pages.TransactionControllerPage;
using CalbeVio.ViewModel;
using CalbeVio.ViewModels.SupplyDetailPage;
using Xamarin.Forms;

namespace CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages
{
    public partial class AccountBalancePage : BaseContentPage
    {
        public AccountBalancePage()
        {
            // Loads the XAML-defined layout; named elements stay null until this call returns.
            InitializeComponent();
        }
    }
}
