/*
 * Appends lines to one text log per day and sends alert mails. A lock makes writers in the process
 * take turns, so lines from concurrent requests don't interleave; a failed mail is itself logged
 * rather than thrown.
 */
using System;
using static System.Configuration.ConfigurationManager;
using System.IO;
using System.Net.Mail;
using FT.TradingBL;

namespace FT.GenericBL
{
    public static class ErrorLog
    {
        public static void WriteLog(string source, string method, string message)
        {
            // The log folder is the CONST_STR_LOG setting under the application base directory.
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigManager.CONST_STR_LOG);
            lock (typeof(ErrorLog))
            {
                Directory.CreateDirectory(folder);
                // A line looks like "14:03:07 DBHelper | SELECT ... | message"; the file name
                // switches to a new day's file at local midnight.
                File.AppendAllText(Path.Combine(folder, DateTime.Now.ToString("yyyyMMdd") + ".log"), DateTime.Now.ToString("HH:mm:ss") + " " + source + " | " + method + " | " + message + Environment.NewLine);
            }
        }

        public static void WriteLog(string source, string method, bool stackTrace, Exception exc)
        {
            // With stackTrace on, the full exception text, including type and stack, is logged;
            // otherwise only its message.
            WriteLog(source, method, stackTrace ? exc.ToString() : exc.Message);
        }

        public static void SendMail(string source, string method, string message)
        {
            try
            {
                using (SmtpClient client = new SmtpClient())
                {
                    // An SmtpClient made without arguments takes its host from the application's
                    // mail configuration; the subject is "source - method".
                    client.Send(AppSettings["MAIL_FROM"], AppSettings["MAIL_TO"], source + " - " + method, message);
                }
            }
            catch (Exception exc)
            {
                WriteLog("ErrorLog", "SendMail", exc.Message);
            }
        }
    }
}
