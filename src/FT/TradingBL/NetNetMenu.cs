/*
 * Caches the whole MenuMaster table under the key "MenuMaster" through CacheManager.
 */
namespace FT.TradingBL
{
    public static class NetNetMenu
    {
        public static void CreateMenuCache()
        {
            CacheManager.CacheTable("MenuMaster");
        }
    }
}
