/*
 * Shows the payment methods bound from a view model for one supply point, pre-checking any method
 * whose supplyID equals that point's id, and opens a page for adding a new bank account when
 * tapped.
 */
using System;
using CalbeVio.Helpers;
using CalbeVio.Models;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.Services;
using CalbeVio.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SettingsPages.MethodPaymentPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OptionsPaymentPage : BaseContentPage
    {
        MethodPaymentsViewModel viewModel = new MethodPaymentsViewModel();
        InfoPunto selectedSupply;
        public OptionsPaymentPage(InfoPunto SelectedSupply)
        {
            selectedSupply = SelectedSupply;
            // The binding context is set and checks are applied before InitializeComponent, so the
            // controls created by the XAML read the already-checked state.
            BindingContext = viewModel;
            checkCurrentMethod();
            InitializeComponent();
        }

        private void NewMethodPayment_Tapped(object sender, EventArgs e)
        {
            NewBankAccountPage page = new NewBankAccountPage();
            Navigation.PushAsync(page);
        }

        private void RadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {

        }

        private void checkCurrentMethod()
        {
            foreach (CellMethodPayment itemCell in viewModel.ListMethods)
            {
                // Matching cells are only set to true and never cleared, so several cells end
                // checked if more than one shares the supply id.
                if (itemCell.supplyID == selectedSupply.id) itemCell.isChecked = true;
            }
        }

        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
        }
    }
}
