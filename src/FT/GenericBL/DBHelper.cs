/*
 * Runs parameterized PostgreSQL statements, each on a connection that is opened and disposed for
 * that one call. Both public methods go through Run. Run catches any exception, logs it with the
 * SQL text in the method field, and reports failure as false, so callers never see a database
 * exception.
 */
using System;
using static System.Configuration.ConfigurationManager;
using System.Data;
using Npgsql;

namespace FT.GenericBL
{
    public static class DBHelper
    {
        /// <summary>
        /// Read once, on first use of the class; a missing "FT" entry fails type initialization
        /// instead of a single call.
        /// </summary>
        private static readonly string ConnectionString = ConnectionStrings["FT"].ConnectionString;

        public static DataSet GetDataSet(string sql, params NpgsqlParameter[] parameters)
        {
            DataSet ds = new DataSet();
            // On failure the caller gets null, not a partly filled DataSet.
            return Run(sql, parameters, cmd => new NpgsqlDataAdapter(cmd).Fill(ds)) ? ds : null;
        }

        public static void ExecuteNonQuery(string sql, params NpgsqlParameter[] parameters)
        {
            Run(sql, parameters, cmd => cmd.ExecuteNonQuery());
        }

        private static bool Run(string sql, NpgsqlParameter[] parameters, Action<NpgsqlCommand> action)
        {
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(ConnectionString))
                using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
                {
                    cmd.Parameters.AddRange(parameters);
                    conn.Open();
                    action(cmd);
                    return true;
                }
            }
            catch (Exception exc)
            {
                ErrorLog.WriteLog("DBHelper", sql, GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, exc);
                return false;
            }
        }
    }
}
