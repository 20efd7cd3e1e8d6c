/*
 * Maps a boolean binding value to one of two colors held in bindable properties, so those colors
 * can themselves be bound in XAML. Because ProvideValue returns the instance itself, the converter
 * can be declared inline in markup as well as in resources. Null or any non-boolean value falls
 * back to the application resource keyed "White".
 */
using System;
using System.Globalization;
using System.IO;
using System.Resources;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Converter
{
    public class EnabledColorConverter : BindableObject, IValueConverter, IMarkupExtension
    {
        public static readonly BindableProperty ColorEnabledProperty =
            BindableProperty.Create(nameof(ColorEnabled), typeof(Color), typeof(EnabledColorConverter), default);

        public static readonly BindableProperty ColorDisabledProperty =
            BindableProperty.Create(nameof(ColorDisabled), typeof(Color), typeof(EnabledColorConverter), default);

        public Color ColorEnabled
        {
            get => (Color)GetValue(ColorEnabledProperty);
            set => SetValue(ColorEnabledProperty, value);
        }

        public Color ColorDisabled
        {
            get => (Color)GetValue(ColorDisabledProperty);
            set => SetValue(ColorDisabledProperty, value);
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool boolValue)
            {
                return boolValue ? ColorEnabled : ColorDisabled;
            }
            else
            {
                // Throws if that resource is absent or holds something other than a Color.
                return (Color) Application.Current.Resources["White"];
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns the color unchanged instead of recovering a boolean.
            return value;
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
