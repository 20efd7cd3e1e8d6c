/*
 * Builds the main page's views in code: a two-column grid of initiative cards, and padded stack
 * layouts that each hold a transparent advertising template with a tap handler. Cards and tap
 * recognizers take their data through bindings on the inherited binding context, so they show
 * values only once that context supplies Initiative1, Initiative2 or the tile's item. Converters
 * come from page resources first, then from the application's.
 */
using CalbeVio.Controls;
using Xamarin.Forms;

namespace CalbeVio.Pages
{
    public partial class MainContainerPage : BaseContentPage
    {
        private View LoadPlanningOffersTemplate()
        {
            Grid grid = new Grid();
            // Two star columns of equal weight split the width evenly, so each card gets half.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });

            var initiative1 = new InitiativeCard();
            Grid.SetColumn(initiative1, 0);
            // Visibility comes from the same Initiative1 value through the converter stored under
            // nullVisibilityConverter; if no resource has that key, the binding carries no
            // converter.
            initiative1.SetBinding(InitiativeCard.IsVisibleProperty,
                new Binding("Initiative1", converter: GetStaticResource("nullVisibilityConverter") as IValueConverter));
            initiative1.HorizontalOptions = LayoutOptions.Fill;
            initiative1.SetBinding(InitiativeCard.InitiativeProperty,
                new Binding("Initiative1"));
            // Both cards share InitiativeCard_Clicked, so the handler has to tell them apart by
            // sender.
            initiative1.ClickOnCard += InitiativeCard_Clicked;
            grid.Children.Add(initiative1);

            var initiative2 = new InitiativeCard();
            Grid.SetColumn(initiative2, 1);
            initiative2.SetBinding(InitiativeCard.IsVisibleProperty,
                new Binding("Initiative2", converter: GetStaticResource("nullVisibilityConverter") as IValueConverter));
            initiative2.HorizontalOptions = LayoutOptions.Fill;
            initiative2.SetBinding(InitiativeCard.InitiativeProperty,
                new Binding("Initiative2"));
            initiative2.ClickOnCard += InitiativeCard_Clicked;
            grid.Children.Add(initiative2);

            return grid;
        }

        private View LoadProfileTilesTemplate()
        {
            StackLayout stackLayout = new StackLayout();
            stackLayout.Padding = new Thickness(5, 0);

            var clickableCard = new TapGestureRecognizer();
            // An empty Binding passes the whole binding context as the parameter, so the tap
            // handler receives the item this tile is bound to.
            clickableCard.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding());
            clickableCard.Tapped += OfferCard_Tapped;
            // The recognizer sits on the layout, so taps anywhere in the padded area count.
            stackLayout.GestureRecognizers.Add(clickableCard);

            AdvertisingTemplate ad = new AdvertisingTemplate
            {
                BackgroundColor = Color.Transparent,
            };
            stackLayout.Children.Add(ad);

            return stackLayout;
        }

        /// <summary>
        /// Builds the same tree as LoadProfileTilesTemplate and wires the same tap handler.
        /// </summary>
        private View LoadOfferTilesTemplate()
        {
            StackLayout stackLayout = new StackLayout();
            stackLayout.Padding = new Thickness(5, 0);

            var clickableCard = new TapGestureRecognizer();
            clickableCard.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding());
            clickableCard.Tapped += OfferCard_Tapped;
            stackLayout.GestureRecognizers.Add(clickableCard);

            AdvertisingTemplate ad = new AdvertisingTemplate
            {
                BackgroundColor = Color.Transparent,
            };
            stackLayout.Children.Add(ad);

            return stackLayout;
        }

        private object GetStaticResource(string key)
        {
            // Page resources take precedence over application resources, and a key missing from
            // both yields null.
            if (this.Resources != null && this.Resources.TryGetValue(key, out object value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
