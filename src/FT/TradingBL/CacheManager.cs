/*
 * Loads database tables into the ASP.NET application cache, keyed by table name, and reads
 * two-column queries into dictionaries. CacheTable replaces an entry only when the query succeeds,
 * so a failed reload keeps the previous copy. ReadDictionary turns a failed query into an empty
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using FT.GenericBL;
using Npgsql;

namespace FT.TradingBL
{
    public static class CacheManager
    {
        public static void PopulateTemplateMaster()
        {
            CacheTable("TemplateMaster");
        }

        public static void ReadEDISErrorCode()
        {
            CacheTable("EDISErrorCode");
        }

        public static void ReadPledgeErrorCode()
        {
            CacheTable("PledgeErrorCode");
        }

        public static void CreateAndCacheAPIResponseDict()
        {
            // Unlike CacheTable, this stores the dictionary even when the query failed and left it
            // empty.
            HttpRuntime.Cache.Insert("APIResponseDict", ReadDictionary("SELECT sCode, sMessage FROM APIResponse"));
        }

        public static void CacheTable(string table, string where = "", params NpgsqlParameter[] parameters)
        {
            // The table name and clause are pasted into the SQL, so where must begin with a space,
            // as in " WHERE ..."; values go through parameters.
            DataSet ds = DBHelper.GetDataSet("SELECT * FROM " + table + where, parameters);
            if (ds != null)
            {
                HttpRuntime.Cache.Insert(table, ds);
            }
        }

        public static Dictionary<string, string> ReadDictionary(string sql)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            foreach (DataRow row in DBHelper.GetDataSet(sql)?.Tables[0].Select() ?? new DataRow[0])
            {
                // Keys and values come from the first two columns; a repeated key keeps its last
                // value, and a database null becomes "".
                dict[Convert.ToString(row[0])] = Convert.ToString(row[1]);
            }
            return dict;
        }
    }
}
