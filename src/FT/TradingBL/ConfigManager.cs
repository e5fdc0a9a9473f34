/*
 * Reads folder and file paths from appSettings once, when the class is first used; a key that is
 * absent leaves null. CONST_STR_LOG names the folder ErrorLog writes to. NokiaStyles is filled
 * from the XML file that NOKIA_STYLEXML_FILEPATH names.
 */
using static System.Configuration.ConfigurationManager;
using System.Data;

namespace FT.TradingBL
{
    public static class ConfigManager
    {
        public static string JS_FOLDER_PATH = AppSettings["JS_FOLDER_PATH"],
            NETNET_IMAGES_FOLDER_PATH = AppSettings["NETNET_IMAGES_FOLDER_PATH"],
            SL_IMAGES_FOLDER_PATH = AppSettings["SL_IMAGES_FOLDER_PATH"],
            AJAX_FOLDER_PATH = AppSettings["AJAX_FOLDER_PATH"],
            SWF_FOLDER_PATH = AppSettings["SWF_FOLDER_PATH"],
            CSS_NETNET_FOLDER_PATH = AppSettings["CSS_NETNET_FOLDER_PATH"],
            CSS_HINDI_FOLDER_PATH = AppSettings["CSS_HINDI_FOLDER_PATH"],
            CSS_SL_FOLDER_PATH = AppSettings["CSS_SL_FOLDER_PATH"],
            CSS_IWIN_FOLDER_PATH = AppSettings["CSS_IWIN_FOLDER_PATH"],
            FILES_FOLDER_PATH = AppSettings["FILES_FOLDER_PATH"],
            FILES_HI_FOLDER_PATH = AppSettings["FILES_HI_FOLDER_PATH"],
            CONST_STR_LOG = AppSettings["CONST_STR_LOG"],
            NOKIA_STYLEXML_FILEPATH = AppSettings["NOKIA_STYLEXML_FILEPATH"];
        public static DataSet NokiaStyles;

        public static void PopulateNokiaStyles()
        {
            // A new DataSet is assigned before the read, so other readers see it empty in the
            // meantime; a failed ReadXml leaves it empty or partial while the exception
            // propagates.
            NokiaStyles = new DataSet();
            NokiaStyles.ReadXml(NOKIA_STYLEXML_FILEPATH);
        }
    }
}
