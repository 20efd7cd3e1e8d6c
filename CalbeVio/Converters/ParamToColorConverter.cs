/*
 * Converts a bound string into a Color by using it as a key into the application's resource
 * dictionary. Null, empty or whitespace input falls back to the resource named Transparent.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace CalbeVio.Converters
{
    class ParamToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value must be a string or null, and the looked-up resource must hold a
            // Color, otherwise the cast throws.
            string hex = (string)value;

            if (!string.IsNullOrWhiteSpace(hex))
            {
                return ((Color)Application.Current.Resources[hex]);
            }
            else
            {
                return ((Color)Application.Current.Resources["Transparent"]);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }

}
