/*
 * Holds a log file path as a shared static, null until something assigns it.
 */
namespace FT.TradingBL
{
    public static class PGConfigManager
    {
        public static string PG_LOGFILE_PATH;
    }
}
