/*
 * Renders each list item as a tappable rounded card with the item as its title and a right-arrow
 * icon. Tapping a card sends the item to the page's element_Tapped handler. Colours and styles are
 * looked up first in the page's own resources and then in the application's.
 */
using CalbeVio.Controls;
using Xamarin.Forms;

namespace CalbeVio.Pages.Midori
{
    public partial class MidoriPage
    {
        DataTemplate CreateWidgetItemTemplate()
        {
            // The factory runs once for each cell the list creates, so every cell gets its own
            // gesture recognizer, layouts and label, and none are shared between rows.
            return new DataTemplate(() =>
            {
                var tapGesture = new TapGestureRecognizer();
                // Binding to "." makes the bound item itself the CommandParameter, so the Tapped
                // handler can read which item was tapped from the event arguments' Parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                tapGesture.Tapped += element_Tapped;

                var outerLayout = new StackLayout
                {
                    Padding = new Thickness(0, 10)
                };
                // The recognizer sits on the outer layout and not on the frame, so taps in the
                // 10-unit vertical padding around the card also count.
                outerLayout.GestureRecognizers.Add(tapGesture);

                var cardFrame = new Frame
                {
                    Padding = new Thickness(20, 25),
                    HasShadow = false,
                    BackgroundColor = (Color)FindResourceValue("White"),
                    BorderColor = (Color)FindResourceValue("GrayLight"),
                    CornerRadius = 8f
                };

                var contentLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Fill
                };

                var titleLabel = new Label
                {
                    Style = (Style)FindResourceValue("labelBig"),
                    TextColor = (Color)FindResourceValue("Purple"),
                    Margin = new Thickness(0, 0, 16, 0),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // The label's text comes from the item itself rather than from one of its
                // properties.
                titleLabel.SetBinding(Label.TextProperty, new Binding("."));
                contentLayout.Children.Add(titleLabel);

                var arrowIcon = new IconSVG
                {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Center,
                    HeightRequest = 16,
                    WidthRequest = 24
                };
                // The icon resource is set directly rather than bound, so every card shows the
                // same arrow.
                arrowIcon.SetValue(IconSVG.ResourceIdProperty, "arrowRight.svg");
                contentLayout.Children.Add(arrowIcon);

                cardFrame.Content = contentLayout;
                outerLayout.Children.Add(cardFrame);

                return new ViewCell { View = outerLayout };
            });
        }

        /// <summary>
        /// A key defined on the page takes precedence over the application's entry with the same
        /// key. A key found in neither dictionary makes the application indexer throw.
        /// </summary>
        object FindResourceValue(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            return Application.Current.Resources[key];
        }
    }
}
