/*
 * Binding converter that returns a boxed bool, true only when the bound value is null and false
 * for anything else. ConvertBack throws NotSupportedException, so it only suits one-way bindings.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace CalbeVio.Converters
{
    public class NullInvisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool visibility = false;

            // Any non-null value counts as present, including an empty string, zero or false, so
            // each of them yields false.
            if (value == null)
            {
                visibility = true;
            }
            else
            {
                visibility = false;
            }

            return visibility;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
