/*
 * XAML markup extension and helper for localized text. Keys starting with Lbl_ resolve against the
 * CMS labels for the current LangCode, and any other key goes to the Zenvotec resources.
 * GetValueFromKey runs the same path from code.
 */
using System;
using CalbeVio.Model;
using System.Linq;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;

namespace CalbeVio.Helpers
{
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // A null Text yields an empty string instead of a lookup.
            if (Text == null) 
                return "";
            // The prefix match is case-sensitive, so "lbl_x" goes to Zenvotec.
            if (Text.StartsWith("Lbl_"))
                return TranslateHelper.GetTranslateByKey(Text);
            return ZenvotecTranslateHelper.GetTranslateByKey(Text);
        }

        public static string GetValueFromKey(string key) => (string)new TranslateExtension { Text = key }.ProvideValue(null);
    }

    public static class TranslateHelper
    {      
        public enum TraceAnalyticsPage { page_TECHREQUESTS }

        public static string GetTranslateByKey(string text)
        {          
            // The name match ignores case, but lang must equal LangCode exactly. A miss or null
            // CMSLabels yields a marker such as ***en Lbl_Home***.
            return SavedEntityInstance.CMSLabels?.FirstOrDefault(x => x.name.ToLower() == text.ToLower() && x.lang == SavedEntityInstance.LangCode)?.LabelValue ?? "***" + SavedEntityInstance.LangCode + " " + text + "***";
        }
    }
}
