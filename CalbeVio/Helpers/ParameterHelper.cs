/*
 * Returns the value of the first loaded parameter whose key matches exactly, or null.
 */
using CalbeVio.Models;
using System.Linq;

namespace CalbeVio.Helpers
{
    public class ParameterHelper
    {
        public static string GetParameteryKey(string key)
        {
            return SavedEntityInstance.Parameters?.FirstOrDefault(x => x.ParameterKey == key.ToString())?.ParameterValue;
        }
    }
}
