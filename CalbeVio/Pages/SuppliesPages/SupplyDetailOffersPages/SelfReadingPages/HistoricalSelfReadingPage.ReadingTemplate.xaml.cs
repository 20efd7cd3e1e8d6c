/*
 * Builds, in code, the item view for historical self-readings: a header with reading type and
 * date, then one right-aligned value label per reading field, then a thin separator. Each value
 * label's visibility comes from a converter applied to the same path as its text. Every style,
 * color and converter lookup goes through FindTemplateResource, which prefers the page's own
 * resources and falls back to the application's.
 */
using CarouselView.FormsPlugin.Abstractions;
using CalbeVio.ViewModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.SuppliesPages.SupplyDetailOffersPages.SelfReadingPages
{
    public partial class HistoricalSelfReadingPage : BaseContentPage
    {
        /// <summary>
        /// Order here sets the left-to-right order of value labels after the header; each entry is
        /// used as both the text path and the visibility path.
        /// </summary>
        private static readonly string[] ReadingValuePaths =
        {
            "meter", "corrector", "eaf1", "eaf2", "eaf3", "erfm", "erf1", "erf2", "erf3", "potf1", "potf2", "potf3"
        };

        /// <summary>
        /// Each read returns a new DataTemplate whose factory calls CreateReadingView once per item
        /// view created.
        /// </summary>
        internal DataTemplate SelfReadingTemplate => new DataTemplate(CreateReadingView);

        private object CreateReadingView()
        {
            var typeSelfReading = new Label { StyleId = "typeSelfReading" };
            typeSelfReading.SetBinding(Label.TextProperty, "readingType");
            typeSelfReading.Style = (Style)FindTemplateResource("labelSmall");
            typeSelfReading.TextColor = (Color)FindTemplateResource("Purple");

            var dateLabel = new Label();
            // Formats a bound date as two-digit day and month followed by the four-digit year.
            dateLabel.SetBinding(Label.TextProperty, new Binding("date", stringFormat: "{0:dd/MM/yyyy}"));
            dateLabel.Style = (Style)FindTemplateResource("BodySmall");
            dateLabel.TextColor = (Color)FindTemplateResource("Gray");

            var headerLayout = new StackLayout { Spacing = 10 };
            headerLayout.Children.Add(typeSelfReading);
            headerLayout.Children.Add(dateLabel);

            var rowLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(20, 20, 20, 0)
            };
            rowLayout.Children.Add(headerLayout);

            // Fetched once and shared by every value label's visibility binding.
            var visibilityConverter = (IValueConverter)FindTemplateResource("nullVisibilityConverter");
            foreach (string path in ReadingValuePaths)
            {
                var valueLabel = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                valueLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(path, converter: visibilityConverter));
                valueLabel.SetBinding(Label.TextProperty, path);
                valueLabel.Style = (Style)FindTemplateResource("labelBig");
                valueLabel.TextColor = (Color)FindTemplateResource("Pink");
                rowLayout.Children.Add(valueLabel);
            }

            var separator = new BoxView
            {
                HeightRequest = 1,
                BackgroundColor = (Color)FindTemplateResource("GrayLight")
            };

            var itemLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 20
            };
            itemLayout.Children.Add(rowLayout);
            itemLayout.Children.Add(separator);
            return itemLayout;
        }

        private object FindTemplateResource(string key)
        {
            // The null check lets a page with no resource dictionary go straight to the
            // application lookup.
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return value;
            }
            // The indexer throws if the key exists in neither dictionary.
            return Application.Current.Resources[key];
        }
    }
}
