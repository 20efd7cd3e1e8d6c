/*
 * Lets the user pick one supply from the view model's list and continue to the code page once a
 * supply is chosen. The constructor creates the view model, binds it, logs the page view and
 * starts loading the supplies. Radio-button changes and row taps both store the chosen cell and
 * raise the IsSupplySelected change.
 */
using System;
using CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages;
using CalbeVio.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.OfferAndServicePages.PromoActivationPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromoActivationPage : BaseContentPage
    {
        /// <summary>
        /// This one instance is both the binding context and the argument to the next page, so the
        /// selection made here carries over.
        /// </summary>
        PromoActivationViewModel ViewModel;
        public PromoActivationPage()
        {
            InitializeComponent();
            BindingContext = ViewModel = new PromoActivationViewModel();
            Utility.Utilities.TraceAnalyticsPage("page_PROMOPS");
            // Supplies load once, at construction; OnAppearing does not reload them.
            this.ViewModel.GetListSupplies();
        }

        async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
        private void RadioButton_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            // The radio button's Value must hold a CellListSupply, or this cast throws.
            var _cell = (CellListSupply)((RadioButton)sender).Value;
            this.ViewModel.SupplySelected = _cell;
            this.ViewModel.SetPropertyChanged("IsSupplySelected");
        }
        private void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            var _cell = (CellListSupply)((TappedEventArgs)e).Parameter;
            // A row tap sets the cell's isChecked flag, which the radio-button handler does not
            // do.
            _cell.isChecked = true;
            this.ViewModel.SupplySelected = _cell;
            this.ViewModel.SetPropertyChanged("IsSupplySelected");
        }

        async void SendButton_Clicked(object sender, EventArgs e)
        {
            // With no supply selected, the button does nothing.
            if(this.ViewModel.SupplySelected != null)
                await Navigation.PushAsync(new PromoActivationCodePage(this.ViewModel));
        }
    }
}
