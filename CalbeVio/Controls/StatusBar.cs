/*
 * Defines an attached StatusBarStyle property that any BindableObject, such as a page, can carry
 * in XAML. It defaults to WhiteText, and this class only stores and returns the value through its
 * Get and Set helpers.
 */
using Xamarin.Forms;

namespace CalbeVio.Controls
{
    public static class StatusBar
    {
        public enum StatusBarStyles
        {
            WhiteText,
            DarkText,
            Hidden
        }

        public static readonly BindableProperty StatusBarStyleProperty = BindableProperty.CreateAttached("StatusBarStyle", typeof(StatusBarStyles), typeof(StatusBar), StatusBarStyles.WhiteText);

        public static StatusBarStyles GetStatusBarStyle(BindableObject view) => (StatusBarStyles)view.GetValue(StatusBarStyleProperty);

        public static void SetStatusBarStyle(BindableObject view, StatusBarStyles value) => view.SetValue(StatusBarStyleProperty, value);
    }
}
