/*
 * Builds a tappable carousel card in code and loads the view's own XAML. LoadMidoriTemplate
 * returns a ContentView that wraps a rounded, gradient-bordered PancakeView around a reference
 * header and a vertical body of labels. Those labels bind to properties of the inherited
 * BindingContext: Reference, Subtitle, Title, ActivityInfo, Status, Consumption, Text and Cta. The
 * visibility of the body sections is bound to WidgetType through converters found by key, so one
 * card layout can serve several widget kinds. Styles, colors and converters are looked up first in
 * the view's Resources and then in Application.Current.Resources, and every key used must exist in
 * one of them.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Runtime.CompilerServices;
using Yummy = global::Xamarin.Forms.PancakeView;

[assembly: global::Xamarin.Forms.Xaml.XamlResourceIdAttribute("CalbeVio.Controls.CarouselMidoriView.xaml", "Controls/CarouselMidoriView.xaml", typeof(global::CalbeVio.Controls.CarouselMidoriView))]

namespace CalbeVio.Controls {
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Controls/CarouselMidoriView.xaml")]
    public partial class CarouselMidoriView : global::Xamarin.Forms.ContentView {
        
        /// <summary>
        /// If the loaded markup declares Resources on this view, FindStaticResource can only find
        /// them locally after this call has run.
        /// </summary>
        private void InitializeComponent() {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(CarouselMidoriView));
        }

        /// <summary>
        /// Each call builds a new, independent element tree; nothing is cached or shared between
        /// calls. The return type is object, so callers must cast the result to a View before using
        /// it as one.
        /// </summary>
        private object LoadMidoriTemplate() {
            var referenceLabel = new Label {
                Style = (Style)FindStaticResource("ButtonSmall"),
                TextColor = (Color)FindStaticResource("Purple"),
                FontSize = 12,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.Center
            };
            // The binding has no Source, so its path resolves against whatever BindingContext the
            // template root inherits.
            referenceLabel.SetBinding(Label.TextProperty, "Reference");

            var referenceFrame = new Frame {
                BackgroundColor = Color.FromHex("#DBD9E5"),
                HasShadow = false,
                Padding = new Thickness(20),
                Content = referenceLabel
            };

            var subtitleLabel = new Label {
                Style = (Style)FindStaticResource("labelSmall"),
                FontSize = 14,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = (Color)FindStaticResource("Purple"),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            subtitleLabel.SetBinding(Label.TextProperty, "Subtitle");

            var subtitleLayout = new StackLayout {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0),
                Children = { subtitleLabel }
            };
            // Unlike the title and activity sections, this one uses a differently keyed converter,
            // with only "onboarding" as its parameter; whether the subtitle shows depends entirely
            // on that converter's result.
            subtitleLayout.SetBinding(VisualElement.IsVisibleProperty, WidgetTypeBinding("notWidgetTypeVisibilityConverter", "onboarding"));

            var title = new Label {
                StyleId = "Title",
                Style = (Style)FindStaticResource("Display2"),
                FontSize = 28,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = (Color)FindStaticResource("Purple"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            title.SetBinding(Label.TextProperty, "Title");

            var titleLayout = new StackLayout {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 5, 0, 0),
                Children = { title }
            };
            // The parameter is one string with pipe separators, and the converter receives it
            // unchanged. It differs from the activity section's parameter only by "score".
            titleLayout.SetBinding(VisualElement.IsVisibleProperty, WidgetTypeBinding("widgetTypeVisibilityConverter", "onboarding|consumptionActivity|co2|score|alerts"));

            var activityLabel = new Label {
                Style = (Style)FindStaticResource("Display2"),
                FontSize = 15,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = (Color)FindStaticResource("Purple"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            activityLabel.SetBinding(Label.TextProperty, "ActivityInfo");

            var activityLayout = new StackLayout {
                Margin = new Thickness(0, 5, 0, 0),
                Children = { activityLabel }
            };
            activityLayout.SetBinding(VisualElement.IsVisibleProperty, WidgetTypeBinding("widgetTypeVisibilityConverter", "onboarding|consumptionActivity|co2|alerts"));

            // Text is neither set nor bound here. When none of the triggers below matches Status,
            // the label therefore shows nothing.
            var labelStatus = new Label {
                StyleId = "LabelStatus",
                Style = (Style)FindStaticResource("Headline1"),
                FontSize = 28,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.FromHex("#D9D9D9"),
                Margin = new Thickness(0, 5, 0, 0)
            };
            // Each trigger sets Text while the bound Status equals its value and releases the
            // setter when it stops matching. For example, when Status matches "1" the label shows
            // "▼".
            labelStatus.Triggers.Add(StatusTrigger("-1", "▲"));
            labelStatus.Triggers.Add(StatusTrigger("1", "▼"));
            labelStatus.Triggers.Add(StatusTrigger("2", "="));

            var labelConsumption = new Label {
                StyleId = "LabelConsumption",
                Style = (Style)FindStaticResource("Headline1"),
                FontSize = 28,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = (Color)FindStaticResource("Purple"),
                Margin = new Thickness(0, 5, 0, 0)
            };
            labelConsumption.SetBinding(Label.TextProperty, "Consumption");

            // Unlike the number beside it, the unit is fixed text and is not bound.
            var unitLabel = new Label {
                Style = (Style)FindStaticResource("Headline1"),
                Text = "kWh",
                FontSize = 28,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = (Color)FindStaticResource("Purple"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 5, 0, 0)
            };

            // Reads left to right as status symbol, bound consumption value, then "kWh", and shows
            // only when the converter accepts "consumption2G" for the current WidgetType.
            var consumptionLayout = new StackLayout {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = (Color)FindStaticResource("White"),
                Margin = new Thickness(0),
                Children = { labelStatus, labelConsumption, unitLabel }
            };
            consumptionLayout.SetBinding(VisualElement.IsVisibleProperty, WidgetTypeBinding("widgetTypeVisibilityConverter", "consumption2G"));

            var textLabel = new Label {
                Style = (Style)FindStaticResource("labelSmall"),
                FontSize = 14,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.FromHex("#0F0D19"),
                LineBreakMode = LineBreakMode.WordWrap,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 5, 0, 0),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            textLabel.SetBinding(Label.TextProperty, "Text");

            var ctaLabel = new Label {
                Style = (Style)FindStaticResource("BodySmallBold"),
                FontSize = 14,
                TextColor = Color.FromHex("#2E294E"),
                TextDecorations = TextDecorations.Underline,
                HorizontalTextAlignment = TextAlignment.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0, 10, 0, 15)
            };
            ctaLabel.SetBinding(Label.TextProperty, "Cta");

            // The order of Children sets the vertical order of the sections. Hidden sections take
            // no space, so the visible ones close up.
            var bodyLayout = new StackLayout {
                Margin = new Thickness(20, 5, 20, 5),
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { subtitleLayout, titleLayout, activityLayout, consumptionLayout, textLabel, ctaLabel }
            };

            // Attached to the inner card, so a tap on either the header frame or the body raises
            // Midori_Tapped.
            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += Midori_Tapped;

            var cardLayout = new StackLayout {
                BackgroundColor = (Color)FindStaticResource("White"),
                Children = { referenceFrame, bodyLayout }
            };
            cardLayout.GestureRecognizers.Add(tapGesture);

            // Draws a 10-unit ring whose color runs from the first stop at offset 0 to the second
            // at offset 1.
            var border = new Yummy.Border {
                Thickness = 10,
                GradientStops = new Yummy.GradientStopCollection {
                    new Yummy.GradientStop { Color = Color.FromHex("#FF1B6B"), Offset = 0f },
                    new Yummy.GradientStop { Color = Color.FromHex("#0061FF"), Offset = 1f }
                }
            };

            // Rounds all four corners by 20 and insets the card 20 units from the template root on
            // every side.
            var pancake = new Yummy.PancakeView {
                VerticalOptions = LayoutOptions.StartAndExpand,
                CornerRadius = new CornerRadius(20),
                Margin = new Thickness(20),
                Border = border,
                Content = cardLayout
            };

            var templateRoot = new ContentView { Content = pancake };

            // The name scope lives on the returned root, so FindByName on that root can reach the
            // three registered elements. Their names match the StyleId values set earlier, and no
            // other element in the tree is registered.
            var nameScope = new global::Xamarin.Forms.Internals.NameScope();
            global::Xamarin.Forms.Internals.NameScope.SetNameScope(templateRoot, nameScope);
            ((global::Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("Title", title);
            ((global::Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("LabelStatus", labelStatus);
            ((global::Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("LabelConsumption", labelConsumption);

            return templateRoot;
        }

        /// <summary>
        /// The cast throws InvalidCastException if the resource under converterKey is not an
        /// IValueConverter. Each call creates its own Binding on WidgetType.
        /// </summary>
        private Binding WidgetTypeBinding(string converterKey, string parameter) {
            return new Binding("WidgetType", converter: (IValueConverter)FindStaticResource(converterKey), converterParameter: parameter);
        }

        /// <summary>
        /// Static and free of instance state. Status values are compared as the given strings, and
        /// each call returns a new trigger because a trigger belongs to only one element.
        /// </summary>
        private static DataTrigger StatusTrigger(string status, string text) {
            var trigger = new DataTrigger(typeof(Label)) {
                Binding = new Binding("Status"),
                Value = status
            };
            trigger.Setters.Add(new Setter { Property = Label.TextProperty, Value = text });
            return trigger;
        }

        /// <summary>
        /// The view's own Resources take precedence, so a local entry overrides an application
        /// entry with the same key.
        /// </summary>
        private object FindStaticResource(string key) {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // The ResourceDictionary indexer throws KeyNotFoundException when the key is missing,
            // and this line also needs Application.Current to be set. Call sites that unbox the
            // result to Color throw InvalidCastException if the entry holds a different type.
            return Application.Current.Resources[key];
        }
    }
}
