// Stand-in for CarouselView.FormsPlugin: the pages are its items, made from ItemTemplate into an inner StackLayout.
using System.Collections;
using Xamarin.Forms;

namespace CarouselView.FormsPlugin.Abstractions
{
    public enum CarouselViewOrientation { Horizontal, Vertical }

    public class CarouselViewControl : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(CarouselViewControl),
            propertyChanged: (b, o, n) => BindableLayout.SetItemsSource(((CarouselViewControl)b).Content, (IEnumerable)n));
        public static readonly BindableProperty ShowIndicatorsProperty = BindableProperty.Create(nameof(ShowIndicators), typeof(bool), typeof(CarouselViewControl), false);

        public CarouselViewControl()
        {
            // Every item from ItemTemplate is stacked in this StackLayout at once, whereas the
            // plugin shows one page at a time and swipes between them.
            Content = new StackLayout();
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => BindableLayout.GetItemTemplate(Content);
            set => BindableLayout.SetItemTemplate(Content, value);
        }

        public bool ShowIndicators
        {
            get => (bool)GetValue(ShowIndicatorsProperty);
            set => SetValue(ShowIndicatorsProperty, value);
        }

        public CarouselViewOrientation Orientation { get; set; }
        public int InterPageSpacing { get; set; }
        public int Position { get; set; }
        public Color CurrentPageIndicatorTintColor { get; set; }
    }
}
