/*
 * Fixed queries over EDIS settings and over pending EDIS and pledge requests, all through
 * DBHelper, so a failure gives a null DataSet or is only logged. License sets StartUpFlag to 1
 * when a check fails.
 */
using System.Data;
using Npgsql;

namespace FT.GenericBL
{
    public static class GenericMethods
    {
        public static int StartUpFlag;

        public static DataSet GetEDISDetails(string key)
        {
            return DBHelper.GetDataSet("SELECT * FROM EDISSettings WHERE sKey = @key", new NpgsqlParameter("key", key));
        }

        public static void WAEDISCleanUP()
        {
            DBHelper.ExecuteNonQuery("DELETE FROM EDISRequest WHERE sStatus = @status", new NpgsqlParameter("status", "PENDING"));
        }

        public static void WAPledgeCleanUP()
        {
            DBHelper.ExecuteNonQuery("DELETE FROM PledgeRequest WHERE sStatus = @status", new NpgsqlParameter("status", "PENDING"));
        }
    }
}
