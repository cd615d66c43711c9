/*
 * Installer found by install tools through RunInstaller(true); the designer part registers a
 * LocalSystem service with automatic start. After install, the service's key under HKLM Services
 * gets a Description value and an empty Parameters subkey, and that subkey is removed before
 * uninstall.
 */
using System;
using System.Configuration.Install;
using System.ServiceProcess;

namespace SeldeLin
{
    [System.ComponentModel.RunInstallerAttribute(true)]
    public partial class ProjectInstaller : Installer
    {
        public ProjectInstaller()
        {
            InitializeComponent();
        }

        private void serviceInstaller1_AfterInstall(object sender, InstallEventArgs e)
        {
            try
            {
                // Opened writable; if the key is missing, OpenSubKey returns null and the
                // resulting exception is swallowed, leaving the install itself unaffected.
                var serviceKey = Microsoft.Win32.Registry.LocalMachine
                    .OpenSubKey(@"System\CurrentControlSet\Services\" + serviceInstaller1.ServiceName, true);
                serviceKey.SetValue("Description", @"Serves web pages for EvbeDex products.");
                serviceKey.CreateSubKey("Parameters");
                serviceKey.Close();
            }
            catch (Exception ex)
            {
            }
        }

        private void serviceInstaller1_BeforeUninstall(object sender, InstallEventArgs e)
        {
            try
            {
                var serviceKey = Microsoft.Win32.Registry.LocalMachine
                    .OpenSubKey(@"System\CurrentControlSet\Services\" + serviceInstaller1.ServiceName, true);
                serviceKey.DeleteSubKey("Parameters");
                serviceKey.Close();
            }
            catch (Exception ex)
            {
            }
        }

        private void serviceInstaller1_BeforeInstall(object sender, InstallEventArgs e)
        {
        }
    }
}
