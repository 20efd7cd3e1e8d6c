/*
 * XAML markup extension that returns the result of TranslateHelper.GetTranslateByKey for its Key.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Helpers
{
    [ContentProperty("Key")]
    public class StaticTranslateExtension : IMarkupExtension
    {
        public string Key { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return TranslateHelper.GetTranslateByKey(Key);
        }
    }
}
