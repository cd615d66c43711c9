using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MySqlConnector;

namespace Site.Tests
{
    /// <summary>
    /// The program as a user starts it: a copy of the built site (so that it starts with no settings
    /// file and leaves the working tree alone) served by a copy of SeldeLin, run as
    /// "xvfb-run -a mono SeldeLin.exe /shell" with its own Settings.json on a free port of
    /// 127.0.0.1, and a fresh MariaDB database for the setup to use.
    /// </summary>
    public class SiteServer : IDisposable
    {
        public static readonly string DbHost = Environment.GetEnvironmentVariable("HELPDESK_DB_HOST") ?? "127.0.0.1";
        public static readonly string DbUser = Environment.GetEnvironmentVariable("HELPDESK_DB_USER") ?? "helpdesk";
        public static readonly string DbPassword = Environment.GetEnvironmentVariable("HELPDESK_DB_PASSWORD") ?? "helpdesk";

        public readonly string Database = "site_test_" + Guid.NewGuid().ToString("N").Substring(0, 12);
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "site_test_" + Guid.NewGuid().ToString("N"));
        public readonly string SiteFolder;
        public readonly Uri Root;
        private readonly Process process;
        private readonly StringBuilder output = new StringBuilder();

        public SiteServer()
        {
            // tests/Site.Tests/bin/Debug -> the repository's root
            string repo = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(SiteServer).Assembly.Location), "../../../.."));
            string site = Path.Combine(repo, "BridaNix.MRS", "src");
            string server = Path.Combine(repo, "SeldeLin", "bin", "Debug");
            if (!File.Exists(Path.Combine(site, "bin", "BridaNix.MRS.dll")) || !File.Exists(Path.Combine(server, "SeldeLin.exe")))
                throw new InvalidOperationException("Build the solution first (dotnet build HelpDesk.sln).");

            SiteFolder = Path.Combine(Folder, "site");
            string serverFolder = Path.Combine(Folder, "server");
            // The site's run-time data stays behind; of its Config folder only what the site ships.
            Copy(site, SiteFolder, new[] { "Logs", "Spool", "Temp" }.Select(d => Path.Combine(site, "App_Data", d)).ToArray());
            File.Delete(Path.Combine(SiteFolder, "App_Data", "Config", "SystemSettings.xml"));
            Copy(server, serverFolder);

            int port = FreePort();
            Root = new Uri("http://127.0.0.1:" + port + "/");
            File.WriteAllText(Path.Combine(serverFolder, "Settings.json"),
                "{ \"ApplicationPath\": \"" + SiteFolder + "\", \"VirtualPath\": \"/\", \"BoundIpAddress\": \"127.0.0.1\", \"BoundPort\": " + port + " }");

            Admin("CREATE DATABASE " + Database + " CHARACTER SET utf8");

            var start = new ProcessStartInfo("xvfb-run", "-a mono SeldeLin.exe /shell")
            {
                WorkingDirectory = serverFolder,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            start.EnvironmentVariables["MONO_EVENTLOG_TYPE"] = "local:" + Path.Combine(Folder, "eventlog");
            process = Process.Start(start);
            process.OutputDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            process.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            WaitUntilServing();
        }

        /// <summary>What the server wrote, and the site's error log, for the messages of failed checks.</summary>
        public string Log
        {
            get
            {
                string errors = "";
                string logs = Path.Combine(SiteFolder, "App_Data", "Logs");
                if (Directory.Exists(logs))
                    foreach (string file in Directory.GetFiles(logs, "*Errors.log"))
                        errors += File.ReadAllText(file);
                lock (output)
                    return output + errors;
            }
        }

        public object Scalar(string sql)
        {
            using (var connection = new MySqlConnection(ConnectionString(Database)))
            {
                connection.Open();
                using (var command = new MySqlCommand(sql, connection))
                    return command.ExecuteScalar();
            }
        }

        public void Dispose()
        {
            Stop(process.Id);
            process.WaitForExit(30000);
            try
            {
                Admin("DROP DATABASE IF EXISTS " + Database);
            }
            finally
            {
                Directory.Delete(Folder, true);
            }
        }

        private void WaitUntilServing()
        {
            // The first request starts the application (its start routine takes a few seconds).
            var deadline = DateTime.UtcNow.AddMinutes(3);
            while (true)
            {
                try
                {
                    var request = (HttpWebRequest)WebRequest.Create(new Uri(Root, "Ping.aspx"));
                    request.Timeout = 60000;
                    using (var response = (HttpWebResponse)request.GetResponse())
                        if (response.StatusCode == HttpStatusCode.OK)
                            return;
                }
                catch (WebException)
                {
                }
                if (process.HasExited || DateTime.UtcNow > deadline)
                    throw new InvalidOperationException("The server did not start:\n" + Log);
                Thread.Sleep(1000);
            }
        }

        /// <summary>Ends the process and what it started (xvfb-run starts mono and Xvfb), children first.</summary>
        private static void Stop(int pid)
        {
            string children = "";
            try
            {
                foreach (string task in Directory.GetDirectories("/proc/" + pid + "/task"))
                    children += " " + File.ReadAllText(Path.Combine(task, "children"));
            }
            catch (IOException)
            {
                // The process or one of its threads has just ended.
            }
            foreach (string child in children.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                Stop(int.Parse(child));
            try
            {
                Process.GetProcessById(pid).Kill();
            }
            catch (Exception)
            {
                // Already gone.
            }
        }

        private static void Copy(string from, string to, params string[] skipped)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                if (!skipped.Contains(file))
                    File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string dir in Directory.GetDirectories(from))
                if (!skipped.Contains(dir))
                    Copy(dir, Path.Combine(to, Path.GetFileName(dir)), skipped);
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static string ConnectionString(string database)
        {
            return new MySqlConnectionStringBuilder { Server = DbHost, UserID = DbUser, Password = DbPassword, Database = database }.ConnectionString;
        }

        private static void Admin(string sql)
        {
            using (var connection = new MySqlConnection(ConnectionString("")))
            {
                connection.Open();
                using (var command = new MySqlCommand(sql, connection))
                    command.ExecuteNonQuery();
            }
        }
    }
}
