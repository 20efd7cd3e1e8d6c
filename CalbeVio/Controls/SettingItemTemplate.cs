/*
 * Wraps a single Label in a StackLayout. The bindable TitleText copies each new value into that
 * label through its propertyChanged callback, so setting TitleText from XAML or a binding updates
 * the shown text.
 */
using Xamarin.Forms;

namespace CalbeVio.Controls
{
    public class SettingItemTemplate : StackLayout
    {
        public static readonly BindableProperty TitleTextProperty = BindableProperty.Create(nameof(TitleText), typeof(string), typeof(SettingItemTemplate), null,
            propertyChanged: (bindable, oldValue, newValue) => ((SettingItemTemplate)bindable).title.Text = (string)newValue);

        readonly Label title = new Label();

        public SettingItemTemplate()
        {
            Children.Add(title);
        }

        public string TitleText
        {
            get { return (string)GetValue(TitleTextProperty); }
            set { SetValue(TitleTextProperty, value); }
        }
    }
}
