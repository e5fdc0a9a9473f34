using System;
using System.Data;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using FT.GenericBL;
using FT.TradingBL;
using Xunit;

namespace Tests
{
    public class JobTests
    {
        private static readonly string Here = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Four levels up from the test binaries, then into src, where the served site writes its
        /// logs.
        /// </summary>
        private static readonly string App = Path.Combine(Here, "../../../../src");
        private static readonly HttpClient Client = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });

        static JobTests()
        {
            // Read before HttpRuntime points Mono at web settings
            RuntimeHelpers.RunClassConstructor(typeof(ConfigManager).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(DBHelper).TypeHandle);
        }

        private static HttpResponseMessage Get(string url)
        {
            return Client.GetAsync("http://127.0.0.1:8080" + url).Result;
        }

        private static string Log(string folder)
        {
            // Reads today's file under a Logs subfolder, using the same yyyyMMdd name that
            // ErrorLog uses.
            return File.ReadAllText(folder + "/Logs/" + DateTime.Now.ToString("yyyyMMdd") + ".log");
        }

        [Fact]
        public void StartRegistersWebApiRoute()
        {
            // Web API's own "No HTTP resource" reply for an unknown controller shows that the api
            // route is registered.
            Assert.Contains("No HTTP resource", Get("/api/anything").Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void StartRefusesMissingLicence()
        {
            // Any request starts the application; the site's configuration lacks the licence
            // settings, so LoadConfigParam refuses.
            Get("/api/x");
            Assert.Contains("Licence parameter missing", Log(App));
        }

        [Fact]
        public void StartLoadsTablesAndDeletesPendingRequests()
        {
            Get("/api/x");
            // The cross join gives one row per pair of EDIS and pledge rows, so "DONEDONE" holds
            // only if each table has a single row left and its status is DONE; a surviving PENDING
            // row would add another comma-separated pair.
            Assert.Equal("DONEDONE", DBHelper.GetDataSet("SELECT string_agg(e.sStatus || p.sStatus, ',') FROM EDISRequest e, PledgeRequest p").Tables[0].Rows[0][0]);
            Assert.DoesNotContain("DBHelper", Log(App));
        }

        [Fact]
        public void CachesBehindLicenceHoldAllowedProductsOnly()
        {
            NetNetMenu.CreateMenuCache();
            MsgManager.LoadMsgMaster("EQ,FO");
            NetNetFormManager.CreateFormConfigCache();
            Assert.NotNull(HttpRuntime.Cache["MenuMaster"]);
            Assert.NotNull(HttpRuntime.Cache["FormConfig"]);
            // Expects the test data to hold exactly two MsgMaster rows for EQ and FO.
            Assert.Equal(2, ((DataSet)HttpRuntime.Cache["MsgMaster"]).Tables[0].Rows.Count);
        }

        [Fact]
        public void ForgedLicenceKeyIsRefused()
        {
            GenericConfigManager.PRODUCTS_ALLOWED_STRING = "EQ";
            License.LICENSE_EXPIRY_DATE = "2099-01-01";
            // Signed with a freshly generated key pair, so it cannot match the embedded public key
            // even though the signed text matches.
            License.LICENSE_KEY = Convert.ToBase64String(new RSACryptoServiceProvider(2048).SignData(Encoding.UTF8.GetBytes("EQ|2099-01-01"), "SHA256"));
            License.VerifyLicense();
            Assert.Equal(1, GenericMethods.StartUpFlag);
            Assert.Contains("does not verify", Log(Here));
        }

        [Fact]
        public void ApplicationErrorMailsLogsAndRedirects()
        {
            Assert.Equal(302, (int)Get("/EDISFailure.aspx").StatusCode);
            // The error mail is dropped into run/mail/new. The log holds the full exception text,
            // including the type name, which is written only when the stack-trace setting is on.
            Assert.Contains(Directory.GetFiles(App + "/../run/mail/new"), file => File.ReadAllText(file).Contains("'/EDISFailure.aspx' does not"));
            Assert.Contains("HttpException (0x80004005): The file '/EDISFailure.aspx'", Log(App));
            Assert.Equal("/ApplicationError.aspx?Type=PG", Get("/ProcessSendData.aspx").Headers.Location.OriginalString);
            string edis = Get("/EDISFailure.aspx?ref=7").Headers.Location.OriginalString;
            // The reference and status are passed on, and the message is form-encoded, so spaces
            // become "+".
            Assert.StartsWith("/EDISGatewayResponse.aspx?ref=7&status=404&expError=The+file", edis);
            // The response page shows the message HTML-encoded, with the apostrophe written as
            // &#39;.
            Assert.Contains("404</p><p>Error: The file &#39;/EDISFailure.aspx&#39;", Get(edis).Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void SessionEndIsLogged()
        {
            // No request triggers session end, so the handler is invoked by reflection with a null
            // sender and null arguments; since it runs in-process, it logs under Here.
            typeof(ASP.global_asax).GetMethod("Session_End", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new ASP.global_asax(), new object[] { null, null });
            Assert.Contains("Session End Event Fired", Log(Here));
        }
    }
}
