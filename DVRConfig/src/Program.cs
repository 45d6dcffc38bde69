using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("DVRConfig.Tests")]

namespace DVRConfig
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application. "/factory" on the command line shows the
        /// factory fields.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Form1.Factory = Array.Exists(args, a => a.Equals("/factory", StringComparison.OrdinalIgnoreCase));

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
