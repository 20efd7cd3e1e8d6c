/*
 * XAML markup extension that returns the application resource stored under Key, or null when no
 * resource has that key.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Helpers
{
    [ContentProperty("Key")]
    public class StaticThemeResourceExtension : IMarkupExtension
    {
        public string Key { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return Application.Current.Resources.TryGetValue(Key, out var value) ? value : null;
        }
    }
}
