using System;
using System.Globalization;
using Xamarin.Forms;

namespace CalbeVio.Converters
{
    /// <summary>
    /// Convertit une chaine de caractère en Style
    /// </summary>
    class ParamToStyleConverter : IValueConverter
    {
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <returns>The converted value.</returns>
        /// <param name="value">Value.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="culture">Culture.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value must be a string or null. Any other type makes this cast throw.
            var style = (string) value;
            if (!string.IsNullOrWhiteSpace(style))
            {
                return (Style)Xamarin.Forms.Application.Current.Resources[style];
            }
            else
            {
                // Null, empty or whitespace-only names fall back to the "undefined" style. That
                // key, and every name bound here, must exist in the application resources, or the
                // lookup throws.
                return (Style)Xamarin.Forms.Application.Current.Resources["undefined"];
            }
        }

        /// <summary>
        /// Converts a value back again.
        /// </summary>
        /// <returns>The converted value.</returns>
        /// <param name="value">Value.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="culture">Culture.</param>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
