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
            CacheTable("TemplateMaster", "SELECT * FROM TemplateMaster");
        }

        public static void ReadEDISErrorCode()
        {
            CacheTable("EDISErrorCode", "SELECT * FROM EDISErrorCode");
        }

        public static void ReadPledgeErrorCode()
        {
            CacheTable("PledgeErrorCode", "SELECT * FROM PledgeErrorCode");
        }

        public static void CreateAndCacheAPIRepsosneDict()
        {
            HttpRuntime.Cache.Insert("APIResponseDict", ReadDictionary("SELECT sCode, sMessage FROM APIResponse"));
        }

        public static void CacheTable(string key, string sql, params NpgsqlParameter[] parameters)
        {
            DataSet ds = DBHelper.GetDataSet(sql, parameters);
            if (ds != null)
            {
                HttpRuntime.Cache.Insert(key, ds);
            }
        }

        public static Dictionary<string, string> ReadDictionary(string sql)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            DataSet ds = DBHelper.GetDataSet(sql);
            if (ds != null)
            {
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    dict[Convert.ToString(row[0])] = Convert.ToString(row[1]);
                }
            }
            return dict;
        }
    }
}
