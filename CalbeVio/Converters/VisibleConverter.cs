/*
 * Turns a bound value into a visibility flag: null is hidden, strings need text, doubles must be
 * positive, booleans pass through, collections need items, and other objects are shown.
 */
using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace CalbeVio.Converters
{
	public class VisibleConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
		    var isVisible = false;
		    if (value != null)
		    {
		        switch (value)
		        {
		            case string s:
		                isVisible = !string.IsNullOrEmpty(s);
		                break;
                    case double d:
			            isVisible = d > 0;
		                break;
                    case bool b:
			            isVisible = b; 
		                break;
		            default:
			            isVisible = value is ICollection collection
				            ? collection.Count > 0
				            : true;
		                break;
		        } 
		    }

		    // Only a parameter parsing as true inverts the result; e.g. "True" with an empty list
		    // yields true, while unparsable parameters change nothing.
		    if (parameter != null && Boolean.TryParse(parameter.ToString(), out var localisInverted))
		    {
			    if (localisInverted)
			    {
				    isVisible = !isVisible;
			    }
		    }
		    
			return isVisible;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value;
		}
	}
}
