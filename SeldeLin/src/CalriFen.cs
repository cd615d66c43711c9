/*
 * Hosts a CassiniDev web server as a Windows service, configured from Settings.json beside the
 * assembly. DoStart loads settings, arms a file watcher on that file and starts the server, while
 * DoStop disarms the watcher and stops the server. A write to the file only stamps
 * ScheduledRestart. A background thread polling every 100 ms later stops the server, reloads the
 * settings and starts it again, or only reloads when not started. Start and stop both lock the
 * static LockerObject, and the Started flag tells the restart thread whether a server should be
 * running.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;
using CassiniDev;
using Common.Logging;
using Common.Logging.Simple;

namespace SeldeLin
{
    public partial class CalriFen : ServiceBase
    {
        /// <summary>
        /// Static, so every instance shares one lock for starting and stopping the server.
        /// </summary>
        public static object LockerObject = new object();

        /// <summary>
        /// Assigned in StartWebServer before listening begins and reset to null after a successful
        /// StopServer call.
        /// </summary>
        public CassiniDevServer Server;
        public FileSystemWatcher ServerSettingsWatcher;

        /// <summary>
        /// Set by DoStart and cleared by DoStop; the restart thread restarts the server only while
        /// this is true and otherwise just reloads Settings.
        /// </summary>
        public bool Started = false;
        public AppSettings Settings = new AppSettings();
        /// <summary>
        /// UTC time after which the restart thread acts; null means nothing is pending.
        /// </summary>
        public DateTime? ScheduledRestart = null;

        public CalriFen()
        {
            // Runs for the life of the process; as a background thread it does not keep the
            // process alive once the service or form ends.
            new Thread(RestartThread) {IsBackground = true, Name = "RestartThread"}.Start();

            InitializeComponent();

            // Separate instance used only to read the name; it overrides the "CalriFen" set in
            // InitializeComponent.
            var tmpSettings = new AppSettings();
            tmpSettings.Load();
            ServiceName = tmpSettings.Data.ServiceName;

            // Watches only Settings.json in the assembly's folder, and raises no events until
            // DoStart sets EnableRaisingEvents.
            ServerSettingsWatcher = new FileSystemWatcher(
                Path.GetDirectoryName(Assembly.GetAssembly(typeof(CalriFen)).Location), "Settings.json");
            ServerSettingsWatcher.Changed += OnSettingsFileChanged;
        }

        private void RestartThread()
        {
            while (true)
            {
                // With this 100 ms poll and the 50 ms delay set on each change, a restart begins
                // roughly 50 to 150 ms after the last change event.
                Thread.Sleep(100);
                if (ScheduledRestart.HasValue)
                {
                    if ((DateTime) ScheduledRestart < DateTime.UtcNow)
                    {
                        try
                        {
                            if (Started)
                            {
                                // StopWebServer checks Enabled from the settings loaded earlier,
                                // while StartWebServer below checks the freshly loaded value.
                                StopWebServer();
                                Thread.Sleep(100);
                                Settings.Load();
                                StartWebServer(Settings.Data.ApplicationPath, Settings.Data.BoundIpAddress,
                                    Settings.Data.BoundPort, Settings.Data.VirtualPath);
                            }
                            else
                            {
                                Settings.Load();
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                        // Cleared after the attempt whether it succeeded or threw, so a failed
                        // reload is not retried until the file changes again.
                        ScheduledRestart = null;
                    }
                }
            }
        }

        protected override void OnStart(string[] args)
        {
            DoStart();
        }

        public void DoStart()
        {
            // Set before anything can fail, so a later settings change still triggers a restart
            // attempt even if this first start threw.
            Started = true;

            try
            {
                Settings.Load();
                ServerSettingsWatcher.IncludeSubdirectories = false;
                // Only last-write changes are reported; renaming or deleting the file schedules no
                // restart.
                ServerSettingsWatcher.NotifyFilter = NotifyFilters.LastWrite;
                ServerSettingsWatcher.EnableRaisingEvents = true;

                StartWebServer(Settings.Data.ApplicationPath, Settings.Data.BoundIpAddress, Settings.Data.BoundPort,
                    Settings.Data.VirtualPath);
            }
            catch (Exception err)
            {
                // Errors go to the Windows event log under the source CalriFen instead of
                // propagating, so OnStart still returns normally.
                EventLog.WriteEntry("CalriFen", err.ToString(), EventLogEntryType.Error);
            }
        }


        protected override void OnStop()
        {
            DoStop();
        }

        public void DoStop()
        {
            Started = false;
            try
            {
                // The watcher is disabled first so no change event schedules a restart during
                // shutdown.
                ServerSettingsWatcher.EnableRaisingEvents = false;
                StopWebServer();
            }
            catch (Exception err)
            {
                EventLog.WriteEntry("CalriFen", err.ToString(), EventLogEntryType.Error);
            }
        }

        public void OnSettingsFileChanged(object sender, FileSystemEventArgs e)
        {
            // Only records a time; the reload happens on the restart thread. Repeated events
            // within the window just push the time forward, so a burst of writes leads to one
            // reload.
            ScheduledRestart = DateTime.UtcNow.AddMilliseconds(50);
        }

        public void StartWebServer(string AppDir, string BoundIP, int Port, string VirtualDir)
        {
            try
            {
                // Makes sure the runtime's Temporary ASP.NET Files folder exists before hosting;
                // any failure here is ignored and startup continues.
                var TempASPNETLocation = Path.Combine(RuntimeEnvironment.GetRuntimeDirectory(), "Temporary ASP.NET Files");


                if (Directory.Exists(TempASPNETLocation) == false)
                {
                    Directory.CreateDirectory(TempASPNETLocation);
                }
            }
            catch (Exception ex)
            {
            }

            lock (LockerObject)
            {
                // When Enabled is false in the current settings, nothing is started and no error
                // is raised.
                if (Settings.Data.Enabled == false)
                {
                    return;
                }
                // These checks throw to the caller: DoStart logs the exception and the restart
                // thread discards it.
                if ((AppDir.Length == 0) || (false == Directory.Exists(AppDir)))
                {
                    throw new Exception("Invalid Application Directory");
                }

                if (Port <= 0)
                {
                    throw new Exception("Invalid Port");
                }

                if ((VirtualDir.Length == 0) || (false == VirtualDir.StartsWith("/")))
                {
                    throw new Exception("Invalid Virtual Root");
                }

                try
                {
                    // Common.Logging output goes to the console with timestamps, showing only
                    // warnings and above.
                    LogManager.Adapter = new ConsoleOutLoggerFactoryAdapter(new NameValueCollection
                    {
                        {"showDateTime", "true"},
                        {"level", "Warn"}
                    });

                    Server = new CassiniDevServer();
                    // An empty bound address listens on all interfaces; the settings setter has
                    // already turned unparsable text into empty.
                    if (String.IsNullOrEmpty(BoundIP))
                    {
                        Server.StartServer(AppDir, IPAddress.Any, Port, VirtualDir, null);
                    }
                    else
                    {
                        Server.StartServer(AppDir, IPAddress.Parse(BoundIP), Port, VirtualDir, null);
                    }
                }
                catch (Exception e)
                {
                    // Any start failure is rethrown with the address and port, and the inner
                    // exception text is appended.
                    throw new Exception($"EvbeDex Web Server failed to start listening on {BoundIP}:{Port}.\r\nPossible conflict with another Web Server on the same port.\r\n{e}");
                }
            }
        }

        public void StopWebServer()
        {
            lock (LockerObject)
            {
                // Returns without stopping anything when Enabled is false in the current Settings.
                if (Settings.Data.Enabled == false)
                {
                    return;
                }
                try
                {
                    // If StopServer throws, the exception is swallowed and Server keeps its old
                    // value.
                    if (Server != null)
                    {
                        Server.StopServer();
                        Server = null;
                    }
                }
                catch
                {
                }
            }
        }
    }
}
