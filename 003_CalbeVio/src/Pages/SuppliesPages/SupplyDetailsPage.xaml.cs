/*
 * Shows a product's supply details page and opens promotion offers from it. Offers reach
 * OpenOfferPopupAsync through tapped cards or links, whose templates are built in code, or through
 * ApplyOfferAsync. OpenOfferPopupAsync may play a rewarded video first, then awaits an eligibility
 * check. It then either shows a login popup for a content-gate URL built from the result, or shows
 * an alert. While the check runs, its task is held in BackgroundTask, and the opened promotion,
 * its URL and whether an ad ran are kept in fields.
 */
using CalbeVio.Controls;
using CalbeVio.Localization;
using CalbeVio.Services;
using Sharpnado.Shades;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace CalbeVio.Pages
{    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupplyDetailsPage : BaseContentPage
    {
        private CarouselView offerCarouselView;
        private StackLayout carouselIndicators;
        private Page CurrentPage;
        private LoginPopup dialog;
        private Grid grid;
        /// <summary>
        /// Read from Preferences in the product constructor, falling back to the
        /// NARC_LIGHT_UPGRADE_PRICE constant when nothing is stored.
        /// </summary>
        private int NarcolepsyLightUpgradePrice;

        private Promotion openedPromo;
        private CustomProduct targetProduct;
        /// <summary>
        /// Set in OpenOfferPopupAsync to true for every ad status except Ignored.
        /// </summary>
        private bool wasAd;

        public SupplyDetailsPage()
        {
            InitializeComponent();

            DataSynchronizer.LogCustomEvent(FenrelioDataSynchronizer.EVENT_VIEW_SUPPLY_PAGE);
            // The page starts with no binding context and a loading indicator, and the toolbar
            // activity event is routed to ShowToolbarActivityIndicator.
            BindingContext = null;
            CurrentPage = Application.Current.MainPage;
            ShowLoadingIndicator();

            InitToolbarItems();
            OnShowToolbarActivityIndicatorEvent += OnShowToolbarActivityIndicator;
        }

        public SupplyDetailsPage(CustomProduct targetProduct)
        {
            InitializeComponent();

            NarcolepsyLightUpgradePrice = Preferences.Get(StringConstants.FENRELIO_EDITION_PRICE, StringConstants.NARC_LIGHT_UPGRADE_PRICE);

            this.targetProduct = targetProduct;
            // Overwrites the product's price with the value from the price handler before the
            // product becomes the binding context, so bindings see that price.
            this.targetProduct.productPrice = PriceHandlerInstance.getProductPrice(targetProduct);

            BindingContext = targetProduct;
            DataSynchronizer.LogCustomEvent(targetProduct.productName);
        }

        protected override bool OnBackButtonPressed()
        {
            // The release is started on the thread pool and not awaited, so navigation back
            // proceeds at once.
            _ = Task.Run(() => DataSynchronizer.MarketDao.ReleaseNarcolepticLights());
            return base.OnBackButtonPressed();
        }

        private ICommand OnTapped => new Command<Promotion>(e => ApplyOfferAsync(e));

        private void InitToolbarItems()
        {

        }

        public void CurrentPageShowToolbarActivityIndicator(object sender, bool isVisible)
        {
            ShowToolbarActivityIndicator(isVisible);
        }

        private void OnShowToolbarActivityIndicator(object sender, bool isVisible)
        {
            ShowToolbarActivityIndicator(isVisible);
        }

        private object GetStaticResource(string key)
        {
            // Looks in the page's resources first, then the application's, and returns null when
            // neither has the key.
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return value;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }

        private DataTemplate CreatePromoLinkTemplate()
        {
            return new DataTemplate(() =>
            {
                var layout = new StackLayout { Orientation = StackOrientation.Horizontal };

                var tap = new TapGestureRecognizer();
                // The bound item is set as the command parameter, but ShowPromoPopup reads the
                // promotion from the tapped element's BindingContext instead.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                tap.Tapped += ShowPromoPopup;
                layout.GestureRecognizers.Add(tap);

                var title = new Label
                {
                    Style = (Style)GetStaticResource("labelSmall")
                };
                title.SetBinding(Label.TextProperty, "title");
                title.TextColor = (Color)GetStaticResource("Purple");
                layout.Children.Add(title);

                var arrow = new IconSVG
                {
                    HeightRequest = 15,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                // The arrow's visibility depends on the item's discountDuration, passed through
                // the nullVisibilityConverter resource.
                arrow.SetBinding(IsVisibleProperty, new Binding("discountDuration", converter: (IValueConverter)GetStaticResource("nullVisibilityConverter")));
                arrow.SetValue(IconSVG.ResourceIdProperty, "right_arrow.svg");
                arrow.VerticalOptions = LayoutOptions.Center;
                arrow.WidthRequest = 15;
                layout.Children.Add(arrow);

                return layout;
            });
        }

        private DataTemplate CreateOfferCardTemplate()
        {
            return new DataTemplate(() =>
            {
                var card = new StackLayout();

                var tap = new TapGestureRecognizer();
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                tap.Tapped += OfferCard_Tapped;
                card.GestureRecognizers.Add(tap);

                // A single soft shade drawn 8 units below the card, with blur 20 and 30% opacity.
                var shade = new Shade
                {
                    BlurRadius = 20,
                    Opacity = 0.3,
                    Offset = new Point(0, 8)
                };

                var shadows = new Shadows();
                shadows.SetValue(Shadows.ShadesProperty, new List<Shade> { shade }.AsReadOnly());

                var offerButton = new OfferButtonTemplate();
                offerButton.SetBinding(OfferButtonTemplate.OfferProdProperty, new Binding("."));
                shadows.Content = offerButton;

                card.Children.Add(shadows);
                return card;
            });
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            // Spacing takes the page width minus a fixed 100 and splits it into three gaps; for a
            // width of 400 each gap is 100.
            Items.Spacing = (Width - 100) / 3;
        }

        private async void OfferCard_Tapped(object sender, EventArgs e)
        {
            if (sender is VisualElement target)
            {
                if (target.BindingContext is Promotion chosenPromo)
                {
                    if (chosenPromo != null)
                    {
                        await OpenOfferPopupAsync(chosenPromo).ConfigureAwait(false);
                    }
                }
            }
        }

        private async Task OpenOfferPopupAsync(Promotion chosenPromo)
        {
            // Promotions with an empty or whitespace URL are ignored, with no loading indicator or
            // alert.
            if (!string.IsNullOrWhiteSpace(chosenPromo.mrktintrfc_ofrcntnt_url))
            {
                openedPromo = chosenPromo;
                this.mrktintrfc_ofrcntnt_url = chosenPromo.mrktintrfc_ofrcntnt_url;

                ShowLoadingIndicator();
                var adStatus = await ShowRewardedVideoIfNeed();
                wasAd = adStatus != AdStatus.Ignored;
                var (eligibilityTask, eligibilityResults) = adStatus.AfterCheck();
                // The eligibility task is exposed through BackgroundTask while it is awaited and
                // reset to null once it finishes.
                BackgroundTask = eligibilityTask;

                EligibilityResult eligibilityResult = await BackgroundTask;
                BackgroundTask = null;
                // Goes to the login popup only when a result exists and has at least one of
                // advertiserId or contentId.
                if (eligibilityResult != null && !(eligibilityResult.advertiserId == null && eligibilityResult.contentId == null))
                {
                    // For "a/b" the '?' delimiter gives "a/b?zoom=1&fit_img=true", which is then
                    // escaped so its own ? and & stay inside the outer url parameter.
                    string data = Uri.EscapeDataString(ApplyZoom(mrktintrfc_ofrcntnt_url, mrktintrfc_ofrcntnt_url.Contains("?") ? "&" : "?"));
                    eligibilityResult.url = $"https://secure.contentgate.example/advertisers/{eligibilityResult.advertiserId}/contents/view?src=v2&content_id={eligibilityResult.contentId}&rsf_l8=1&rsf_ad=1&url={data}";
                    eligibilityResult.campaignTitle = chosenPromo.mrktintrfc_ofrcntnt_title;

                    await LoginPopup.CreateLoginPopup(eligibilityResult, async () => await UiLogicHandlerTask).ConfigureAwait(false);
                }
                else if (eligibilityResult != null && eligibilityResult.productNotFound)
                {
                    await AlertAsync(AppResources.product_not_found_title, AppResources.product_not_found_msg);
                }
                else
                {
                    await AlertAsync(GetString(FenrelioConstants.SORRY), GetString(FenrelioConstants.COULD_NOT_AUTHENTICATE));
                }

                // Reached after each of the three branches, so the indicator shown above is hidden
                // whatever the outcome.
                HideLoadingIndicator();
            }
        }

        /// <summary>
        /// The caller picks the delimiter, so "x?id=5" with "&amp;" becomes
        /// "x?id=5&amp;zoom=1&amp;fit_img=true".
        /// </summary>
        public static string ApplyZoom(String targetUrl, String firstDelimiter)
        {
            return targetUrl + firstDelimiter + "zoom=1&fit_img=true";
        }

        public async void ApplyOfferAsync(Promotion p)
        {
            // The conditions short-circuit left to right. The trial check runs only when
            // ShowLoginIfNeed returns true, and a true trial result stops the flow. It also stops
            // when a market-interface action is already running, when there is no network, when
            // GrantAccessIfAnyoneAsync returns true, or when there is no access token.
            if (!(ShowLoginIfNeed() && await TrialAccountCheckAsync().AsTask().ContinueWith(t => t.Result == true))
                && !DataSynchronizer.IsPageActionPerforming(FenrelioDataSynchronizer.IS_PAGE_ACTION_PERFORMING_MARKET_INTERFACE)
                && await NetworkAccessCheckAsync()
                && !await GrantAccessIfAnyoneAsync(false)
                && DataSynchronizer.CurrentUser.getCurrentUser().AccessToken != null)
            {
                if (p == null)
                {
                    ShowLoadingIndicator();
                    // Marks the market-interface action as running, the same flag checked above.
                    DataSynchronizer.SetPageActionPerforming(FenrelioDataSynchronizer.IS_PAGE_ACTION_PERFORMING_MARKET_INTERFACE);

                    Promotion promotion = await MarketInterfaceDataHandler.GetBundledSamplesEntity();
                    // The fetched bundle's URL is replaced by the content-box URL built with the
                    // user profile handler before the popup opens it.
                    promotion.mrktintrfc_ofrcntnt_url
                    = MarketInterfaceUtil.GetFinalUrlForContentBox(promotion, DataSynchronizer.PlazaUserProfileHandler);
                    await OpenOfferPopupAsync(promotion).ConfigureAwait(false);
                    return;
                }
            }
        }



        async void ShowPromoPopup(System.Object sender, System.EventArgs e)
        {
            if (sender is VisualElement target)
            {
                if (target.BindingContext is Promotion chosenPromo)
                {
                    // Every tapped promotion is passed straight on, and OpenOfferPopupAsync skips
                    // those without a URL.
                    await OpenOfferPopupAsync(chosenPromo).ConfigureAwait(false);
                }
            }
        }
    }
}
