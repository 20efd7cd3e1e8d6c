/*
 * Loads the user's promotions and lays them out in two sections of a profile page. The constructor
 * clears two shared saved-entity values, starts the asynchronous load and logs a page-view
 * analytics event. The loader gets promotions from the view model and keeps two kinds: active
 * primary offers, which get extra text from CMS entries matched by title, and the user's own
 * promos, which are merged by title into one entry with a use count and a summed discount. Tapping
 * an active promotion opens the bring-a-friend page for it, and so does a matching circle id
 * passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CalbeVio.Controls;
using CalbeVio.Helpers;
using CalbeVio.Model;
using CalbeVio.FenrelioApiService.Responses;
using CalbeVio.Utility;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromoPage : BaseContentPage
    {
        private ViewModels.ProfileViewModel viewModel = new ViewModels.ProfileViewModel();
        /// <summary>
        /// Optional circle id. When it equals an active promotion's circleId, that promotion's
        /// bring-a-friend page is pushed while the list is still being built.
        /// </summary>
        private string _idCircle;

        public PromoPage(string idCircle = null)
        {
            if(idCircle != null)
            {
                _idCircle = idCircle;
            }
            
            InitializeComponent();
            BindingContext = viewModel;
            // These static values are reset every time the page is constructed, before any
            // promotion data is loaded.
            SavedEntityInstance.Fenrelio_AssetId = "";
            SavedEntityInstance.Fenrelio_PodPdr = "";

            // getSupplyPromo is async void, so the constructor returns before the data arrives.
            // The lists and section visibility are only set once the response completes.
            getSupplyPromo();
            Utilities.TraceAnalyticsPage("page_PROMOS");
        }

        async void backButton(object sender, System.EventArgs e)
        {
            await Navigation.PopAsync();
        }

        // request_cell tapped
        public async void CellRequest_Tapped(object sender, EventArgs e)
        {
            // The tap's Parameter is read with "as", so a parameter that is not a PromotionView
            // reaches BringFriendPage as null.
            BringFriend.BringFriendPage bringFriendPage = new BringFriend.BringFriendPage(((TappedEventArgs)e).Parameter as PromotionView);
            await Navigation.PushAsync(bringFriendPage);
        }

        public async void getSupplyPromo()
        {
            viewModel.IsBusy = true;

            // Both view lists are replaced before the await, so each load starts empty and never
            // appends to an earlier result.
            viewModel.MyPromotionsView = new List<PromotionView>();
            viewModel.ActivePromotionsView = new List<PromotionView>();
            var response = await viewModel.getUserPromo();

            if (response != null)
            {
                viewModel.Promotions = response.promotions;

                // A promotion is active here only if it is active and primary is exactly "1". Own
                // promos need primary "0", null or empty, so an inactive "1" or any other primary
                // value falls into neither list.
                viewModel.ActivePromotions = (
                    from x in viewModel.Promotions
                    where x.active == true && x.primary == "1"
                    select x)
                    .ToList();

                viewModel.MyPromotions = (
                    from x in viewModel.Promotions
                    where x.primary == "0" || String.IsNullOrEmpty(x.primary)
                    select x)
                    .ToList();

                PromotionView promotion = new PromotionView();
                
                foreach (var item in viewModel.ActivePromotions)
                {
                    // The CMS entry is matched by exact title. With no match, the ?. operators
                    // leave all three description fields null.
                    var promoDetails = (
                    from x in SavedEntityInstance.CMSPromos
                    where x.PromoTitle == item.title
                    select x)
                    .FirstOrDefault();

                    var promotionView = new PromotionView
                    {
                        title = item.title,
                        code = item.code,
                        myPromo = false,
                        active = item.active,
                        discountDuration = item.discountDuration,
                        discountType = item.discountType,
                        discountValue = item.discountValue,
                        primary = item.primary,
                        validityEnd = item.validityEnd,
                        validityStart = item.validityStart,
                        countUser = 0,
                        totalDiscount = 0,
                        circleId = item.circleId,
                        description = promoDetails?.PromoShortDescription,
                        longDescription = promoDetails?.PromoLongDescription,
                        termsAndConditionsLink = promoDetails?.PromoTermsAndConditionsLink
                    };

                    viewModel.ActivePromotionsView.Add(promotionView);

                    // The push is not awaited, so the loop keeps going. With two matching
                    // promotions, two pages are pushed.
                    if (_idCircle != null && _idCircle == promotionView.circleId)
                    {
                        promotion = promotionView;
                        Navigation.PushAsync(new BringFriend.BringFriendPage(promotion));
                    }

                }

                foreach (var item in viewModel.MyPromotions)
                {
                    var promotionView = new PromotionView();
                    // Own promos are grouped by title, and only the first occurrence's code, dates
                    // and description are kept. For example, three items titled X with values "5",
                    // "5,5" and "abc" give countUser 3 and totalDiscount 10.5. "abc" is counted
                    // but logged as unparsable.
                    if(viewModel.MyPromotionsView.Where(x => (x.title == item.title)).ToList().Count == 0)
                    {
                        promotionView.title = item.title;
                        promotionView.myPromo = true;
                        promotionView.code = item.code;
                        promotionView.active = item.active;
                        promotionView.discountDuration = item.discountDuration;
                        promotionView.discountType = item.discountType;
                        promotionView.discountValue = item.discountValue;
                        promotionView.primary = item.primary;
                        promotionView.validityEnd = item.validityEnd;
                        promotionView.validityStart = item.validityStart;
                        promotionView.countUser += 1;
                        promotionView.description = item.description;

                        try
                        {
                            // The comma is turned into a dot and the value is parsed with the
                            // invariant culture, so "12,50" becomes 12.5. Only FormatException is
                            // caught here.
                            var resultDouble = double.Parse(item.discountValue.Replace(",", "."), CultureInfo.InvariantCulture);
                            promotionView.totalDiscount = resultDouble;
                            Console.WriteLine(resultDouble);
                        }
                        catch (FormatException)
                        {
                            Console.WriteLine($"Unable to parse '{item.discountValue}'");
                        }

                        viewModel.MyPromotionsView.Add(promotionView);
                    }

                    else
                    {
                        var existingPromotion = viewModel.MyPromotionsView.Where(x => (x.title == item.title)).ToList();

                        if (existingPromotion.Count > 0)
                        {
                            existingPromotion.First().countUser += 1;
                            try
                            {
                                var resultDouble = double.Parse(item.discountValue.Replace(",", "."), CultureInfo.InvariantCulture);
                                existingPromotion.First().totalDiscount += resultDouble;
                                Console.WriteLine(resultDouble);
                            }
                            catch (FormatException)
                            {
                                Console.WriteLine($"Unable to parse '{item.discountValue}'");
                            }
                        }
                    }
                }

                // The loader is removed on both the success and the null-response paths.
                viewModel.removeLoader();

                // An empty own list hides the earned-discounts label and frame. An empty active
                // list hides listMyPromo and its label, which show the active promotions. If both
                // are empty, the nothing-to-show stack is shown.
                if (viewModel.MyPromotionsView.Count == 0)
                {
                    lblScontiGuadagnati.IsVisible = false;
                    frameScontiGuadagnati.IsVisible = false;
                }
                if (viewModel.ActivePromotionsView.Count == 0)
                {
                    lblListMyPromo.IsVisible = false;
                    listMyPromo.IsVisible = false;
                    
                }
                if (viewModel.MyPromotionsView.Count == 0 && viewModel.ActivePromotionsView.Count == 0)
                {
                    stackNothingRequests.IsVisible = true;
                }

                // Active promotions feed the ListView directly, and own promos are rendered as a
                // bindable layout inside the stack.
                listMyPromo.ItemsSource = viewModel.ActivePromotionsView;
                BindableLayout.SetItemsSource(stackMyPromotionsView, viewModel.MyPromotionsView);
            }
            else
            {
                viewModel.removeLoader();
                // With no response, only the empty-state stack is shown. The other sections keep
                // their XAML defaults and get no item sources.
                stackNothingRequests.IsVisible = true;
            }
        }
    }
}
