/*
 * Filters the support data held in SavedEntityInstance by type, parent key or key. Each method
 * returns a new list of every exact, case-sensitive match, empty when none match.
 */
using CalbeVio.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace CalbeVio.Helpers
{
    public class SupportDataHelper
    {
        public static List<CMS_SupportData> GetDataByType(string type)
        {
            // Equals is called on each item's field, so an item whose compared field is null
            // throws.
            return SavedEntityInstance.CMSSupportData.Where(x => x.SupportType.Equals(type)).ToList();
        }

        public static List<CMS_SupportData> GetDataByParentKey(string parent)
        {
            return SavedEntityInstance.CMSSupportData.Where(x => x.SupportParentKey.Equals(parent)).ToList();
        }

        public static List<CMS_SupportData> GetDataByKey(string key)
        {
            return SavedEntityInstance.CMSSupportData.Where(x => x.SupportKey.Equals(key)).ToList();
        }
    }
}
