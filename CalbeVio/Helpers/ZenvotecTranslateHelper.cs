/*
 * Looks up a key under the zenvotec object of the ZenvotecResources JSON. It returns ***key***
 * when the key is absent and ZENVOTEC ERROR on any exception, such as null resources or a missing
 * zenvotec section.
 */
using Newtonsoft.Json.Linq;
using System;

namespace CalbeVio.Helpers
{
    public static class ZenvotecTranslateHelper
    {
        public static string GetTranslateByKey(string text)
        {
            try
            {
                return JObject.Parse(SavedEntityInstance.ZenvotecResources.ToString())["zenvotec"][text]?.ToString() ?? "***" + text + "***";
            }
            catch (Exception ex)
            {
                return "ZENVOTEC ERROR";
            }
           
        }
    }
}
