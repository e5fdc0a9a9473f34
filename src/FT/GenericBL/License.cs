/*
 * Checks the licence at start-up. LoadConfigParam must run first, because it copies the products
 * list, expiry and key from configuration into the statics that VerifyLicense reads. VerifyLicense
 * checks an RSA SHA-256 signature over "products|expiry" against the embedded public key, then
 * checks the expiry. Every failure goes through Refuse, which sets GenericMethods.StartUpFlag to 1
 * and logs; nothing is thrown, so callers must read the flag.
 */
using System;
using static System.Configuration.ConfigurationManager;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace FT.GenericBL
{
    public static class License
    {
        private const string PUBLIC_KEY = "<RSAKeyValue><Modulus>0jYl3GHMq4neS8Jx990YEB0Dq1JgA88kDnlE/EBAru3vEPy/vQAYgepKpUDMlo2tPE7idADvdRBaxt3N+oSMdP5ooRHQ1QjHfC1iWwQzrRe6awiVW4z4loG5MEx0BT8T6xm11iSJO4zLBl9f/vc9lW4EYOL3JSXY9DEH7xlHhgnQiv+hXIx3FZRH5eMshdJ4CWso6YFYTt++rtoh2+hpI2ozNMJV97ViKgTOX+7KfrNIL5olhzCVNXgPEVZIt17nVOVtYlqOd2qBclsd0/zAz64RFpb0V4E5KZHMYtUjFc8m1GgMIQjzyMXUX/V2qNbS9bFwkhH7HXA9RgvecJGEoQ==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        public static string LICENSE_EXPIRY_DATE;
        public static string LICENSE_KEY;

        public static void LoadConfigParam()
        {
            GenericConfigManager.PRODUCTS_ALLOWED_STRING = AppSettings["PRODUCTS_ALLOWED"];
            LICENSE_EXPIRY_DATE = AppSettings["LICENSE_EXPIRY_DATE"];
            LICENSE_KEY = AppSettings["LICENSE_KEY"];
            // Null and empty count alike. The statics are still assigned, so a later VerifyLicense
            // fails in FromBase64String and ends in its catch.
            if (new[] { GenericConfigManager.PRODUCTS_ALLOWED_STRING, LICENSE_EXPIRY_DATE, LICENSE_KEY }.Any(string.IsNullOrEmpty))
            {
                Refuse("LoadConfigParam", "Licence parameter missing");
            }
        }

        public static void VerifyLicense()
        {
            try
            {
                RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
                rsa.FromXmlString(PUBLIC_KEY);
                // The signed text is the products string and the expiry joined by "|", so "EQ,FO"
                // with expiry E gives "EQ,FO|E" in UTF-8; changing either part breaks the
                // signature.
                if (!rsa.VerifyData(Encoding.UTF8.GetBytes(GenericConfigManager.PRODUCTS_ALLOWED_STRING + "|" + LICENSE_EXPIRY_DATE), "SHA256", Convert.FromBase64String(LICENSE_KEY)))
                {
                    Refuse("VerifyLicense", "Licence key does not verify");
                }
                else if (DateTime.Parse(LICENSE_EXPIRY_DATE, CultureInfo.InvariantCulture) < DateTime.Today)
                {
                    Refuse("VerifyLicense", "Licence expired");
                }
            }
            catch (Exception exc)
            {
                // Bad Base64, an unparseable date or an unusable key all land here and are logged
                // with the exception message.
                Refuse("VerifyLicense", exc.Message);
            }
        }

        private static void Refuse(string method, string message)
        {
            GenericMethods.StartUpFlag = 1;
            ErrorLog.WriteLog("License", method, message);
        }
    }
}
