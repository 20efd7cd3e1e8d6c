/*
 * A StackLayout-based control with two bindable properties, label text and icon. When the icon
 * value changes, its callback copies the new string into the ResourceId of the TopicIcon element
 * created by InitializeComponent, so setting or binding Icon is what changes the shown image.
 */
using Xamarin.Forms;

namespace CalbeVio.Controls
{
    public partial class TopicBoxTemplate : StackLayout
    {
        /// <summary>
        /// Default is null, and two-way binding lets changes flow back to a bound source.
        /// </summary>
        public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(
            propertyName: "LabelText", returnType: typeof(string), declaringType: typeof(TopicBoxTemplate), defaultValue: null, BindingMode.TwoWay, propertyChanged: LabelTextPropertyChanged);

        public static readonly BindableProperty iconProperty = BindableProperty.Create(
            propertyName: "Icon", returnType: typeof(string), declaringType: typeof(TopicBoxTemplate), defaultValue: null, BindingMode.OneWay, propertyChanged: iconPropertyChanged);

        /// <summary>
        /// InitializeComponent creates TopicIcon, which the icon callback uses.
        /// </summary>
        public TopicBoxTemplate()
        {
            InitializeComponent();


        }
        static void LabelTextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((TopicBoxTemplate)bindable).LabelText = (string)newValue;
        }
        public object LabelText
        {
            get { return (string)GetValue(LabelTextProperty); }
            set { SetValue(LabelTextProperty, value); }
        }

        /// <summary>
        /// Copies the new value into TopicIcon.ResourceId; a null icon is passed through as null.
        /// </summary>
        static void iconPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {

            var page = (TopicBoxTemplate)bindable;
            page.Icon = (string)newValue;
            page.TopicIcon.ResourceId = page.Icon;
        }

        public string Icon
        {
            get { return (string)GetValue(iconProperty); }
            set { SetValue(iconProperty, value); }
        }
    }
}
