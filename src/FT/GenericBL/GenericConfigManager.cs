/*
 * Shared static settings: License.LoadConfigParam fills the allowed-products string, and the
 * stack-trace flag is read once from configuration, with a missing key meaning false.
 */
using System;
using static System.Configuration.ConfigurationManager;

namespace FT.GenericBL
{
    public static class GenericConfigManager
    {
        public static string PRODUCTS_ALLOWED_STRING;
        public static bool EXCEPTION_STACKTRACE_STATUS = Convert.ToBoolean(AppSettings["EXCEPTION_STACKTRACE_STATUS"]);
        public static bool IsAdminUser;
    }
}
