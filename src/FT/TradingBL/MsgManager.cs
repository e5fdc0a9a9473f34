/*
 * Caches only the message rows whose sProduct is in a comma-separated list.
 */
using Npgsql;

namespace FT.TradingBL
{
    public static class MsgManager
    {
        public static void LoadMsgMaster(string products)
        {
            // "EQ,FO" binds as the array {"EQ","FO"} for ANY; the parts are not trimmed, so "EQ,
            // FO" matches " FO".
            CacheManager.CacheTable("MsgMaster", " WHERE sProduct = ANY(@products)", new NpgsqlParameter("products", products.Split(',')));
        }
    }
}
