using CalbeVio.Controls;
using CalbeVio.Services;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Microsoft.AppCenter.Crashes;
using Xamarin.CommunityToolkit.UI.Views;

namespace CalbeVio.Pages {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupplyDetailsPage : BaseContentPage {
        public SupplyDetailsPage() {
            InitializeComponent();
        }

        private object GetStaticResource(string key) {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

        private View CreateFilterOptionView() {
            var layout = new StackLayout { Orientation = StackOrientation.Horizontal };

            var titleLabel = new Label {
                Style = (Style)GetStaticResource("labelSmall"),
                TextColor = (Color)GetStaticResource("Purple")
            };
            titleLabel.SetBinding(Label.TextProperty, "title");
            layout.Children.Add(titleLabel);

            var radioButton = new RadioButton();
            radioButton.CheckedChanged += RadioButton_CheckedChanged;
            radioButton.ControlTemplate = (ControlTemplate)GetStaticResource("CustomRadioTemplate");
            radioButton.GroupName = "filters";
            radioButton.HorizontalOptions = LayoutOptions.EndAndExpand;
            radioButton.SetBinding(RadioButton.IsCheckedProperty, "isChecked", BindingMode.TwoWay);
            radioButton.SetBinding(RadioButton.ValueProperty, "title");
            layout.Children.Add(radioButton);

            return layout;
        }

        private View CreateFilterButtonView() {
            var filterButton = new ButtonFilter();
            filterButton.SetValue(Layout.PaddingProperty, new Thickness(0, 0, 10, 10));
            filterButton.SetBinding(ButtonFilter.TitleTextProperty, "title");
            filterButton.SetBinding(ButtonFilter.isSelectedProperty, "isSelected", BindingMode.TwoWay);

            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += TapGestureRecognizer_Tapped_5;
            filterButton.GestureRecognizers.Add(tapGesture);

            return filterButton;
        }
    }
}
