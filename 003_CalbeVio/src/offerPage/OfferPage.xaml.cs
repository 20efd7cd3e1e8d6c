/*
 * Sets up an offer page with no navigation bar and binds it to an OfferViewModel built from the
 * product id, optional category list and points model. The cost-sharing alert shows only when the
 * cost is not shared.
 */
using System.Collections.Generic;
using CalbeVio.Models;
using CalbeVio.Controls;
using CalbeVio.Behaviours;
using CalbeVio.ViewModels;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OfferPage : BaseContentPage
    {
        public OfferPage(string productId, List<CategoryModel> arrayPV, VarPointsModel varPointImg, bool isCostShared)
        {
            InitializeComponent();

            // On iOS only, both pop-up frames get their visibility from the view model's
            // IsPremiumPopUpVisible. Other platforms get no such binding.
            if (Device.RuntimePlatform == Device.iOS)
            {
                FramePopUpDetailsSupply.SetBinding(IsVisibleProperty, new Binding("IsPremiumPopUpVisible"));
                FramePopUpDeactiveSupply.SetBinding(IsVisibleProperty, new Binding("IsPremiumPopUpVisible"));
            }

            NavigationPage.SetHasNavigationBar(this, false);

            // A null list goes to the view model as null, because calling ToArray on it would
            // throw.
            if (arrayPV is null)
            {
                BindingContext = new OfferViewModel(this, productId, null, varPointImg);
            }
            else
            {
                BindingContext = new OfferViewModel(this, productId, arrayPV.ToArray(), varPointImg);
            }

            if (isCostShared)
            {
                AlertCostSharing.IsVisible = false;
            }
            else
            {
                AlertCostSharing.IsVisible = true;
            }
        }

        /// <summary>
        /// Sends the back event, raised with CustomEventArgs, through the page's own
        /// OnBackButtonPressed handling.
        /// </summary>
        void OnBackPressed(object sender, CustomEventArgs e) => OnBackButtonPressed();
    }
}
