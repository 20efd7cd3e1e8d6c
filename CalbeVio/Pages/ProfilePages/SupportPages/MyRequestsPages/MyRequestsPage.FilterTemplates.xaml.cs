/*
 * Builds, in code, the item templates for the request filter lists and defines the data objects
 * those items bind to. Each template creates fresh views per item: a horizontal row with a label
 * and a grouped radio button bound to "title" and "isChecked", or a filter button bound to "title"
 * and "isSelected" that reacts to taps. Styles and colors are looked up in the page's resources
 * first, then the application's. PeriodFilter and Filter raise PropertyChanged only when their
 * flag actually changes value.
 */
using Xamarin.Forms;

namespace CalbeVio.Pages.ProfilePages.SupportPages.MyRequestsPages
{
    public partial class MyRequestsPage : BaseContentPage
    {
        /// <summary>
        /// A new DataTemplate is returned on every get; the list invokes CreatePeriodFilterItem
        /// once per item it realizes.
        /// </summary>
        public DataTemplate PeriodFilterTemplate => new DataTemplate(CreatePeriodFilterItem);

        public DataTemplate FilterButtonTemplate => new DataTemplate(CreateFilterButtonItem);

        private object CreatePeriodFilterItem()
        {
            var layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };

            var titleLabel = new Label
            {
                Style = FindStaticResource("labelSmall") as Style
            };
            // The pattern match leaves the style's color in place when the key is missing or isn't
            // a Color; a set TextColor overrides the style.
            if (FindStaticResource("Purple") is Color purple)
            {
                titleLabel.TextColor = purple;
            }
            titleLabel.SetBinding(Label.TextProperty, "title");
            layout.Children.Add(titleLabel);

            // Every row shares GroupName "filters", so checking one row unchecks the others.
            var radioButton = new RadioButton
            {
                GroupName = "filters",
                HorizontalOptions = LayoutOptions.EndAndExpand,
                ControlTemplate = FindStaticResource("CustomRadioTemplate") as ControlTemplate
            };
            radioButton.SetBinding(RadioButton.ValueProperty, "title");
            // TwoWay writes the user's choice back to the bound isChecked, and
            // RadioButton_CheckedChanged also fires when the bound value changes the button.
            radioButton.SetBinding(RadioButton.IsCheckedProperty, "isChecked", BindingMode.TwoWay);
            radioButton.CheckedChanged += RadioButton_CheckedChanged;
            layout.Children.Add(radioButton);

            return layout;
        }

        private object CreateFilterButtonItem()
        {
            var filterButton = new CalbeVio.Controls.ButtonFilter
            {
                Padding = new Thickness(0, 0, 10, 10)
            };
            filterButton.SetBinding(CalbeVio.Controls.ButtonFilter.TitleTextProperty, "title");
            // TwoWay lets the button push its selected state back into the bound
            // Filter.isSelected.
            filterButton.SetBinding(CalbeVio.Controls.ButtonFilter.isSelectedProperty, "isSelected", BindingMode.TwoWay);

            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += tapOnFilterButton;
            filterButton.GestureRecognizers.Add(tapGesture);

            return filterButton;
        }

        /// <summary>
        /// Returns null when neither the page nor the application defines the key; callers cast
        /// with "as", so they get null rather than an exception.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }
    }

    public class PeriodFilter
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string title { get; set; }
        /// <summary>
        /// Writing _isChecked directly bypasses the change check and raises no event.
        /// </summary>
        public bool _isChecked { get; set; }

        public bool isChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                if (_isChecked != value)
                {
                    _isChecked = value;
                    NotifyPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Called from the setter with no argument, CallerMemberName supplies "isChecked", the
        /// calling property's name.
        /// </summary>
        protected virtual void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "isChecked")
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }

    public class Filter : System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public string value { get; set; }
        public string title { get; set; }
        private bool _isSelected;
        public bool isSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    NotifyPropertyChanged();
                }
            }
        }

        protected virtual void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "isSelected")
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
