// Stand-in for the maker's StackLtd library (not available): the error log. Appends to
// error.log in the user's local application data folder; never throws.
using System;
using System.IO;

namespace StackLtd.Framework
{
    public static class ApplicationLog
    {
        private static readonly object sync = new object();

        public static void WriteError(Exception ex)
        {
            WriteError(ex == null ? "(null exception)" : ex.ToString());
        }

        public static void WriteError(string message, params object[] args)
        {
            try
            {
                WriteError(args == null || args.Length == 0 ? message : string.Format(message, args));
            }
            catch (FormatException)
            {
                WriteError(message);
            }
        }

        public static void WriteError(string message)
        {
            try
            {
                string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Valemark Systems", "DVRConfig");
                lock (sync)
                {
                    Directory.CreateDirectory(dir);
                    File.AppendAllText(Path.Combine(dir, "error.log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + message + Environment.NewLine);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
