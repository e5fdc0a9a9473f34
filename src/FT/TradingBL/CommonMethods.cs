/*
 * Shared process-wide state; this StartUpFlag is a separate field from GenericMethods.StartUpFlag,
 * which is the one License sets.
 */
using System.Collections.Generic;

namespace FT.TradingBL
{
    public static class CommonMethods
    {
        public static int StartUpFlag;
        public static bool isUpdateVar = true;
        public static Dictionary<string, string> ProductTypeName;

        public static void UpdateProductTypeNameFromDB()
        {
            // Replaces the whole map; if the query fails, the map becomes empty instead of keeping
            // the old entries.
            ProductTypeName = CacheManager.ReadDictionary("SELECT sCode, sName FROM ProductType");
        }
    }
}
