/*
 * Starts the setup UI by checking whether the BridaNix instance is already installed, then decides
 * what to show. If it is installed and the first argument is /q (in any case), the app exits at
 * once. Otherwise it runs either the already-installed form or the intro form.
 */
using System;
using System.Windows.Forms;

namespace SetupSqlExpress
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            bool showingIntro = true;
            try
            {
                // Any exception from the check is swallowed, so a failed probe leaves showingIntro
                // true and leads to the intro form.
                if (SQLExpressInstance.isExpressInstalled())
                {
                    showingIntro = false;
                }
            }
            catch { }
            FormHolder fh = new FormHolder();
            if (!showingIntro && args.Length >= 1 && args[0].ToLowerInvariant() == "/q")
            {
                // update available with quiet pref
                Application.Exit();
            }
            else if (!showingIntro)
            {
                Application.Run(fh.alreadyInstalledForm);
            }
            else
            {
                Application.Run(fh.introForm);
            }
        }
    }
}
