/*
 * Caches the whole FormConfig table under the key "FormConfig" through CacheManager.
 */
namespace FT.TradingBL
{
    public static class NetNetFormManager
    {
        public static void CreateFormConfigCache()
        {
            CacheManager.CacheTable("FormConfig");
        }
    }
}
