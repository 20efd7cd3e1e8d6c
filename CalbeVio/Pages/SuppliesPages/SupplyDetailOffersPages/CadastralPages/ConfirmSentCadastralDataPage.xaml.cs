/*
 * Shows a confirmation page bound to a plain view model; its continue button unwinds the
 * navigation stack so the user returns counterPage pages back.
 */
using CalbeVio.ViewModel;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages.CadastralPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmSentCadastralDataPage : BaseContentPage
    {
        /// <summary>
        /// Number of pages to leave on continue, counting this one.
        /// </summary>
        private int counterPage = 2;
        private BaseViewModel viewModel = new BaseViewModel();
        public ConfirmSentCadastralDataPage()
        {
            BindingContext = viewModel;
            InitializeComponent();
        }

        private async void continueButton_Clicked(object sender, EventArgs e)
        {
            for (int i = 1; i < counterPage; i++)
            {
                // Each pass removes the page just beneath this one; with counterPage 2 and stack
                // A, B, C, this, C is removed, then PopAsync shows B.
                Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
            }
            await Navigation.PopAsync();
        }
    }
}
