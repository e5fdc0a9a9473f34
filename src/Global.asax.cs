/*
 * Handles the web application's lifecycle events. At startup it loads configuration, checks the
 * license and builds menu, message and form caches only while the shared StartUpFlag is 0. On the
 * first request after that, it rewrites relative resource paths into absolute URLs, and it gives
 * SOAP requests read-only session state. Unhandled errors are mailed and logged, and a failure on
 * the EDIS failure page is redirected to the gateway response page with a status and message. At
 * shutdown it reads the runtime's private shutdown reason and writes it to the Windows event log
 * and the error log.
 */
using Microsoft.SqlServer.Server;
using System;
using System.Web;
using System.Web.Configuration;
using System.Data;
using FT;
using FT.TradingBL;
using System.Web.UI;
using System.Security.Principal;
using System.Diagnostics;
using System.Web.Compilation;
using System.Reflection;
using System.Net.Sockets;
using FT.GenericBL;

namespace ASP
{
    [System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    public class global_asax : System.Web.HttpApplication
    {

        private void Application_Start(object sender, EventArgs e)
        {
            // Code that runs on application startup
            System.Web.Http.GlobalConfiguration.Configure(WebApiConfig.Register);


            // Configuration parameters are loaded before StartUpFlag is read; license verification
            // runs only while GenericMethods.StartUpFlag is still 0.
            License.LoadConfigParam();
            if (GenericMethods.StartUpFlag == 0)
            {
                License.VerifyLicense();
            }
            // Copies the flag into CommonMethods so that the cache builds below and
            // Application_BeginRequest all gate on the same value.
            CommonMethods.StartUpFlag = GenericMethods.StartUpFlag;
            if (CommonMethods.StartUpFlag == 0)
            {
                NetNetMenu.CreateMenuCache();
            }
            if (CommonMethods.StartUpFlag == 0)
            {
                MsgManager.LoadMsgMaster(GenericConfigManager.PRODUCTS_ALLOWED_STRING);
            }            
            if (CommonMethods.StartUpFlag == 0)
            {
                NetNetFormManager.CreateFormConfigCache();
            }
            // These cache loads and cleanups run whatever StartUpFlag holds, unlike the three
            // guarded builds above.
            CacheManager.PopulateTemplateMaster();
            CacheManager.ReadEDISErrorCode();
            CacheManager.CreateAndCacheAPIResponseDict();
            CommonMethods.UpdateProductTypeNameFromDB();
            GenericMethods.WAEDISCleanUP();
            GenericMethods.WAPledgeCleanUP();
            CacheManager.ReadPledgeErrorCode();
        }  

        private void Application_End(object sender, EventArgs e)
        {            
            //  Code that runs on application shutdown
            HttpRuntime runtime = (HttpRuntime)typeof(System.Web.HttpRuntime).InvokeMember("_theRuntime", BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.GetField, null, null, null);

            if (runtime == null)
                return;

            // Private instance fields of the runtime hold the shutdown reason and the stack at
            // which shutdown began.
            string shutDownMessage = (string)runtime.GetType().InvokeMember("_shutDownMessage", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField, null, runtime, null);            
            string shutDownStack = (string)runtime.GetType().InvokeMember("_shutDownStack", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetField, null, runtime, null);

            // Writes an Error entry under the ".NET Runtime" source, then writes the same values
            // to the application's own error log.
            EventLog log = new EventLog();
            log.Source = ".NET Runtime";
            log.WriteEntry(string.Format("\r\n\r\n_shutDownMessage={0}\r\n\r\n_shutDownStack={1}", shutDownMessage, shutDownStack), EventLogEntryType.Error);
            ErrorLog.WriteLog("Global.asax", "Application End", "shutDownMessage = " + shutDownMessage + " , shutDownStack = " + shutDownStack);
        }

        protected void Application_BeginRequest(object sender, EventArgs e)
        {
            // Locking on the CommonMethods type makes only one concurrent request run UpdateVars.
            // Clearing isUpdateVar inside the lock makes the rewrite happen once, even when
            // UpdateVars failed and set StartUpFlag to 1.
            lock (typeof(CommonMethods))
            {
                if ((CommonMethods.StartUpFlag == 0) && CommonMethods.isUpdateVar)
                {
                    UpdateVars();
                    CommonMethods.isUpdateVar = false;
                }
            }

            // A request carrying a SOAPAction header gets read-only session state, so ASP.NET does
            // not take the exclusive session write lock for it.
            if (Request.Headers["SOAPAction"] != null)
            {
                HttpContext.Current.SetSessionStateBehavior(System.Web.SessionState.SessionStateBehavior.ReadOnly);
            }

            // The binary SOAP content type gets the same read-only session treatment.
            if (Convert.ToString(Request.Headers["Content-Type"]) == @"application/soap+msbin1")
            {
                HttpContext.Current.SetSessionStateBehavior(System.Web.SessionState.SessionStateBehavior.ReadOnly);
            }
        }

        void Application_Error(object sender, EventArgs e)
        {
            Exception exc = Server.GetLastError();

            // Errors whose message mentions ProcessSendData.aspx send the client to the
            // application error page with Type=PG.
            if (exc.Message.Contains("ProcessSendData.aspx")) // redirect without showing page cannot be found error to client
            {
                Response.Redirect("../ApplicationError.aspx?Type=PG");
            }
            
            ErrorLog.SendMail("Global Application Error", "Application Error", exc.ToString());
            ErrorLog.WriteLog("Global Application Error", "Application Error", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, exc);

            // returns error code and message to EDIS request
            try
            {
                // Only the first row of the EDIS details is used. Its sFailureUrl is compared with
                // the request URL minus its query string, so "page.aspx?a=1" compares as
                // "page.aspx".
                DataSet ds = GenericMethods.GetEDISDetails("");
                string sFailureUrl = string.Empty;

                if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    sFailureUrl = Convert.ToString(ds.Tables[0].Rows[0]["sFailureUrl"]);
                    if (sFailureUrl == Request.Url.ToString().Split('?')[0])
                    {
                        // The status defaults to the current response code. An HttpException
                        // replaces it with its own code, for example 404.
                        string status = Response.StatusCode.ToString();
                        if (exc is HttpException)
                        {
                            var httpEx = (HttpException)exc;
                            status = httpEx.GetHttpCode().ToString();
                        }

                        ErrorLog.WriteLog("Global.asax", "EDIS Request Parameters= ", Convert.ToString(Request.QueryString));
                        ErrorLog.WriteLog("Global.asax", "EDIS HTTP Status: " + status + " EDIS exc.Message= ", Convert.ToString(exc.Message));
                        ErrorLog.WriteLog("Global.asax", "EDIS Request.Url= ", Convert.ToString(Request.Url));
                        ErrorLog.WriteLog("Global.asax", "EDIS Request.UrlReferrer= ", Convert.ToString(Request.UrlReferrer));

                        string qParam = Convert.ToString(Request.QueryString);
                        // The original query string is forwarded with status and expError
                        // appended, and the message is URL-encoded so it cannot break the query.
                        qParam += "&status=" + status + "&expError=" + HttpUtility.UrlEncode(exc.Message);
                        string url = "EDISGatewayResponse.aspx?" + qParam;
                        Response.Redirect(url);
                    }
                }
            }
            catch (Exception Ex)
            {
                // Failures while building the EDIS redirect are only logged; the original error
                // has already been mailed and logged above.
                ErrorLog.WriteLog("Global Application Error", "Application Error", Ex.Message.ToString());
            }
        }
       

        void Session_Start(object sender, EventArgs e)
        {
        }

        void Session_End(object sender, EventArgs e)
        {
            // Records each session end in the error log.
            ErrorLog.WriteLog("Global.asax", "Session End", "Session End Event Fired");
        }

        /// <summary>
        /// Turns relative resource paths in ConfigManager into absolute ones using the scheme and
        /// host of the current request. It needs a live request, which is why
        /// Application_BeginRequest calls it.
        /// </summary>
        private void UpdateVars()
        {
            try
            {       
                GenericConfigManager.IsAdminUser = false;

                string HttpUrl = HttpRequestManager.HttpReqObj().Url.ToString();
                if (HttpUrl.Substring(1, 5) == "https")
                {
                    HttpUrl = HttpUrl.Substring(0, HttpUrl.IndexOf("/", 9));
                }
                else
                {
                    HttpUrl = HttpUrl.Substring(0, HttpUrl.IndexOf("/", 8));
                }

                if (ConfigManager.JS_FOLDER_PATH.Substring(0, 4) != "http")
                {
                    ConfigManager.JS_FOLDER_PATH = HttpUrl + ConfigManager.JS_FOLDER_PATH;
                }
                if (ConfigManager.NETNET_IMAGES_FOLDER_PATH.Substring(0, 4) != "http")
                {
                    ConfigManager.NETNET_IMAGES_FOLDER_PATH = HttpUrl + ConfigManager.NETNET_IMAGES_FOLDER_PATH;
                }
                if (ConfigManager.SL_IMAGES_FOLDER_PATH.Substring(0, 4) != "http")
                {
                    ConfigManager.SL_IMAGES_FOLDER_PATH = HttpUrl + ConfigManager.SL_IMAGES_FOLDER_PATH;
                }
                if (ConfigManager.AJAX_FOLDER_PATH.Substring(0, 4) != "http")
                {
                    ConfigManager.AJAX_FOLDER_PATH = HttpUrl + ConfigManager.AJAX_FOLDER_PATH;
                }
                if (ConfigManager.SWF_FOLDER_PATH.Substring(0, 4) != "http")
                {
                    ConfigManager.SWF_FOLDER_PATH = HttpUrl + ConfigManager.SWF_FOLDER_PATH;
                }
                if (ConfigManager.CSS_NETNET_FOLDER_PATH.Substring(0, 4) != "http")
                {
                    ConfigManager.CSS_NETNET_FOLDER_PATH = HttpUrl + ConfigManager.CSS_NETNET_FOLDER_PATH;
                }
                if (ConfigManager.CSS_HINDI_FOLDER_PATH.Substring(0, 4) != "http")
                {
                    ConfigManager.CSS_HINDI_FOLDER_PATH = HttpUrl + ConfigManager.CSS_HINDI_FOLDER_PATH;
                }
                if (ConfigManager.CSS_SL_FOLDER_PATH.Substring(0, 4) != "http")
                {
                    ConfigManager.CSS_SL_FOLDER_PATH = HttpUrl + ConfigManager.CSS_SL_FOLDER_PATH;
                }
                if (ConfigManager.CSS_IWIN_FOLDER_PATH.Substring(0, 4) != "http")
                {
                    ConfigManager.CSS_IWIN_FOLDER_PATH = HttpUrl + ConfigManager.CSS_IWIN_FOLDER_PATH;
                }
                if (ConfigManager.FILES_FOLDER_PATH.Substring(0, 4) != "http")
                {
                    ConfigManager.FILES_FOLDER_PATH = HttpUrl + ConfigManager.FILES_FOLDER_PATH;
                }
                if (ConfigManager.FILES_HI_FOLDER_PATH.Substring(0, 4) != "http")
                {
                    ConfigManager.FILES_HI_FOLDER_PATH = HttpUrl + ConfigManager.FILES_HI_FOLDER_PATH;
                }
                // For a non-URL log setting, the PG log path is that folder plus a backslash if
                // one is missing, plus "PG": "D:\Logs" becomes "D:\Logs\PG".
                if (ConfigManager.CONST_STR_LOG.Substring(0, 4) != "http")
                {
                    PGConfigManager.PG_LOGFILE_PATH = ConfigManager.CONST_STR_LOG;
                    if (!PGConfigManager.PG_LOGFILE_PATH.EndsWith("\\"))
                    {
                        PGConfigManager.PG_LOGFILE_PATH += "\\";
                    }
                    PGConfigManager.PG_LOGFILE_PATH += "PG";
                }
                if (ConfigManager.NOKIA_STYLEXML_FILEPATH.Substring(0, 4) != "http")
                {
                    // The style XML setting is mapped to a physical file path and stored before
                    // PopulateNokiaStyles is called.
                    ConfigManager.NOKIA_STYLEXML_FILEPATH = Server.MapPath(ConfigManager.NOKIA_STYLEXML_FILEPATH);
                    ConfigManager.PopulateNokiaStyles();
                }
                               
            }
            catch (Exception exc)
            {
                // Any failure sets StartUpFlag to 1. This stops Application_BeginRequest from
                // calling UpdateVars again, and the paths stay as far as they had been rewritten.
                CommonMethods.StartUpFlag = 1;
                ErrorLog.WriteLog("Global.asax", "UpdateVars", GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, exc);
            }
        }
    }
}
