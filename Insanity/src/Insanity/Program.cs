using System;
using System.Windows.Forms;

namespace Insanity
{
    static class Program
    {
        /// <summary>
        /// True only when the program was started with a seed and a code that
        /// lannoLio.Security.IsAuthorisedUser accepts: it unlocks passwords and paths in the dialogs.
        /// </summary>
        public static bool MasterOfDisasterHasStartedInsanity { get; private set; }

        /// <summary>
        /// The main entry point for the application: Insanity.exe [seed code]
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            MasterOfDisasterHasStartedInsanity = args.Length >= 2 && lannoLio.Security.IsAuthorisedUser(args[0], args[1]);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
