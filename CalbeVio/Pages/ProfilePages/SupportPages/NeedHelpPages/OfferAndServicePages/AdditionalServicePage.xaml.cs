/*
 * Lists the available value-added services from a private ProfileViewModel, minus one excluded
 * name, and logs a page view; tapping a card opens an OfferPage for that service.
 */
using System;
using System.Linq;
using CalbeVio.Model;
using CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages;
using CalbeVio.Utility;
using CalbeVio.ViewModels;
using CalbeVio.Controls;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.OfferAndServicePages {
    public partial class AdditionalServicePage : BaseContentPage {
        #region Construction + Vase Life Cycle

        private ProfileViewModel profileViewModel = new ProfileViewModel();
        public AdditionalServicePage ()
        {
            BindingContext = profileViewModel;
            InitializeComponent ();

            // The computed list is filtered before assignment, so the entry named by that literal
            // never reaches the bound list.
            profileViewModel.ListAvailableVAS = profileViewModel.CalculateAvailableVAS().Where(item => item.name != "Fenrelio00051").ToList();

            Utilities.TraceAnalyticsPage("page_ADDITIONALSERVICE");
        }
        
        private async void backButton(object sender, System.EventArgs e)=>await Navigation.PopAsync();
        private void OfferCard_Tapped(object sender, System.EventArgs e){
            // The cast throws unless the tap came with TappedEventArgs, and a parameter that isn't
            // a CMS_Vas arrives as null.
            var page = new OfferPage(((TappedEventArgs)e).Parameter as CMS_Vas);
            Navigation.PushAsync(page);
        }

        #endregion
    }
}
