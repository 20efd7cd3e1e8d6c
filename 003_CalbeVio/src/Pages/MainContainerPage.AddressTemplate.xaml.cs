/*
 * Builds the card template for one address in a list, plus a helper that resolves styles and
 * colours by key. Each card shows a single label that joins the address's street, number and city,
 * followed by two stacked lists of the address's gas and light supplies. The supply lists are
 * drawn by the gas and light supply templates defined alongside this one.
 */
using System;
using Fenrelio.CrossUtilities.Analytics;

using Xamarin.Forms;
using CalbeVio.ViewModels;
using CalbeVio.Models;
using CalbeVio.Helpers;

namespace CalbeVio.Pages
{
    public partial class MainContainerPage : BaseContentPage
    {
        private DataTemplate CreateAddressTemplate()
        {
            // The factory runs once per item, so each address gets its own views, and their
            // bindings resolve against that item's Address binding context.
            return new DataTemplate(() =>
            {
                var card = new Frame
                {
                    Padding = new Thickness(20d, 30d),
                    BackgroundColor = (Color)FindResource("Secondary"),
                    CornerRadius = 8f,
                    HasShadow = false
                };

                var content = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Spacing = 10d
                };

                var addressLabel = new Label
                {
                    Style = (Style)FindResource("labelSmall"),
                    TextColor = (Color)FindResource("Purple")
                };

                // Bound spans joined by literal separators: Street "Main", Number "12", City
                // "Lisbon" gives "Main 12, Lisbon".
                var addressText = new FormattedString();

                var streetSpan = new Span();
                streetSpan.SetBinding(Span.TextProperty, nameof(Address.Street));
                addressText.Spans.Add(streetSpan);
                addressText.Spans.Add(new Span { Text = " " });

                var numberSpan = new Span();
                numberSpan.SetBinding(Span.TextProperty, nameof(Address.Number));
                addressText.Spans.Add(numberSpan);
                addressText.Spans.Add(new Span { Text = ", " });

                var citySpan = new Span();
                citySpan.SetBinding(Span.TextProperty, nameof(Address.City));
                addressText.Spans.Add(citySpan);

                addressLabel.FormattedText = addressText;
                content.Children.Add(addressLabel);

                var supplies = new StackLayout
                {
                    Spacing = 16d
                };

                var gasSupplies = new StackLayout();
                // The ItemsSource is bound to the item's collection, so each supply row inherits a
                // single supply as its binding context.
                gasSupplies.SetBinding(BindableLayout.ItemsSourceProperty, nameof(Address.GasSupplies));
                BindableLayout.SetItemTemplate(gasSupplies, CreateGasSupplyTemplate());
                supplies.Children.Add(gasSupplies);

                var lightSupplies = new StackLayout();
                lightSupplies.SetBinding(BindableLayout.ItemsSourceProperty, nameof(Address.LightSupplies));
                BindableLayout.SetItemTemplate(lightSupplies, CreateLightSupplyTemplate());
                supplies.Children.Add(lightSupplies);

                content.Children.Add(supplies);
                card.Content = content;

                return card;
            });
        }

        /// <summary>
        /// Looks in the page's own resources first and falls back to the application's resources,
        /// where the indexer throws if the key is absent.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            return Application.Current.Resources[key];
        }
    }
}
