/*
 * A XAML-compiled view that exposes two bindable properties, both two-way by default: a true/false
 * selection flag and a title string. Each change to the title is copied straight into the Title
 * element, which InitializeComponent builds from the XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ButtonFilter : ContentView
    {
        /// <summary>
        /// Starts as false. The TwoWay default mode sends values set on the view back to a bound
        /// source.
        /// </summary>
        public static readonly BindableProperty isSelectedProperty = BindableProperty.Create(nameof(isSelected), typeof(bool), typeof(ButtonFilter), default(bool), BindingMode.TwoWay, propertyChanged: isSelectedPropertyChanged);
        public bool isSelected
        {
            get { return (bool)GetValue(isSelectedProperty); }
            set { SetValue(isSelectedProperty, value); }
        }

        private static void isSelectedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (ButtonFilter)bindable;
            control.isSelected = (bool)newValue;
        }

        public static readonly BindableProperty TitleTextProperty = BindableProperty.Create(nameof(TitleText), typeof(string), typeof(ButtonFilter), default(string), BindingMode.TwoWay, propertyChanged: TitleTextPropertyChanged);
        public string TitleText
        {
            // Returns null until a title is set, because the default value is null.
            get { return GetValue(TitleTextProperty)?.ToString(); }
            set { SetValue(TitleTextProperty, value); }
        }

        private static void TitleTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (ButtonFilter)bindable;
            // Writes the new title straight into the Title element. A null value leaves its text
            // null.
            control.Title.Text = newValue?.ToString();
        }

        public ButtonFilter()
        {
            // Builds the XAML tree, including Title, which TitleTextPropertyChanged dereferences.
            InitializeComponent();
        }
    }
}
