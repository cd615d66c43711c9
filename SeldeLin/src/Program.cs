/*
 * Entry point that makes sure the runtime's Temporary ASP.NET Files folder exists. It then either
 * runs CalriFen under the service control manager or, given a /shell argument, hosts it in a
 * window.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.ServiceProcess;

namespace SeldeLin
{
    internal static class Program
    {
        /// <summary>
        ///     The main entry point for the application.
        /// </summary>
        private static void Main(string[] args)
        {
            try
            {
                var TempASPNETLocation = Path.Combine(RuntimeEnvironment.GetRuntimeDirectory(), "Temporary ASP.NET Files");

                if (Directory.Exists(TempASPNETLocation) == false)
                {
                    Directory.CreateDirectory(TempASPNETLocation);
                }
            }
            catch (Exception ex)
            {
            }

            if (args.Length > 0)
            {
                // Compared case-insensitively through ToLower; any other first argument falls
                // through to service mode.
                if (args[0].ToLower() == "/shell")
                {
                    System.Windows.Forms.Application.Run(new ShellForm());
                    return;
                }
            }
            ServiceBase.Run(new CalriFen());
        }
    }
}
