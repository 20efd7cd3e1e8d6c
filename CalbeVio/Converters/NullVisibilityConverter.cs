/*
 * Binding converter that returns a boxed bool, true for any non-null bound value and false for
 * null; the opposite of NullInvisibilityConverter. ConvertBack throws, so bindings must be
 * one-way.
 */
using System;
using System.Globalization;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CalbeVio.Converters
{
    public class NullVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool visibility = false;
            // Empty strings, zero and false are still non-null, so they give true.
            if (value == null)
            {
                visibility = false;
            }
            else
            {
                visibility = true;
            }

            return visibility;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
