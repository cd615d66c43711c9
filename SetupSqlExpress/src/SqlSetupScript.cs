/*
 * Works out where the BridaNix database files go and writes a script that creates the database and
 * gives a set of SQL and Windows logins db_owner rights in it. The script is then run through
 * sqlcmd. The data folder comes from the instance's registered SQLPath when that folder exists,
 * otherwise from a path built from the instance key, otherwise from a fixed default. Each step
 * sits in its own GO batch, most of them inside TRY/CATCH, so a failing account prints a message
 * while the later batches still run. sqlcmd is tried in up to three folders, with Windows messages
 * pumped while it runs.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace SetupSqlExpress
{
    /// <summary>
    /// Builds a T-SQL script in a temporary file and runs it with sqlcmd against the local
    /// BridaNix instance; CreateScriptFile must run before ExecuteScriptFile, which reads the
    /// path it leaves here.
    /// </summary>
    class SqlSetupScript
    {
        /// <summary>
        /// Shared by the two public methods: it stays empty until CreateScriptFile points it at a
        /// new file in the startup folder.
        /// </summary>
        static string scriptFile = "";
        public static void CreateScriptFile(string SAPwd)
        {
            // Fallback used when the registry lookups below give nothing usable.
            string dataFolder = @"C:\Program Files\Microsoft SQL Server\MSSQL.1\MSSQL\Data";

            // Search registry for SQL Server install
            string instanceName = "";
            try
            {
                // Maps the instance name BridaNix to its internal key, such as MSSQL.1; a missing
                // key or value leaves instanceName empty.
                Microsoft.Win32.RegistryKey regKeys = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\SQL");
                if (regKeys != null)
                    instanceName = (regKeys.GetValue("BridaNix") != null ? regKeys.GetValue("BridaNix") : "").ToString();
            }
            catch { }

            // Only keys of the MSSQL.-prefixed form are used to find the Setup key; any other
            // value keeps the default folder.
            if (instanceName.StartsWith("MSSQL."))
            {
                try
                {
                    Microsoft.Win32.RegistryKey regKeys = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\" + instanceName + @"\Setup");
                    if (regKeys != null)
                    {
                        string sqlPath = (regKeys.GetValue("SQLPath") != null ? regKeys.GetValue("SQLPath") : "").ToString();
                        // An existing SQLPath gets Data appended. If SQLPath is empty or the
                        // folder is missing, the path is rebuilt under Program Files from the
                        // instance key.
                        if (!string.IsNullOrEmpty(sqlPath) && System.IO.Directory.Exists(sqlPath))
                            dataFolder = System.IO.Path.Combine(sqlPath, @"Data");
                        else
                            dataFolder = @"C:\Program Files\Microsoft SQL Server\" + instanceName + @"\MSSQL\Data";
                    }
                }
                catch { }
            }

            // A new GUID in "n" format (32 hex digits, no dashes) gives each run its own script
            // file name.
            scriptFile = System.IO.Path.Combine(Application.StartupPath, Guid.NewGuid().ToString("n") + ".txt");
            // The UTC file time is built into the .mdf and .ldf names, so files from an earlier
            // run never share a name with new ones.
            string id = DateTime.UtcNow.ToFileTime().ToString();
            StringBuilder sb = new StringBuilder();
            // CREATE DATABASE is wrapped in TRY/CATCH, so a failure only prints a message and the
            // script still goes on to USE BridaNix.
            ALine(sb, "BEGIN TRY");
            ALine(sb, "CREATE DATABASE BridaNix ");
            // Placeholder {0} is the id and {1} the data folder, for example
            // "...\Data\BridaNix133481234567890000.mdf".
            ALine(sb, "  ON ( NAME = BridaNix_dat, FILENAME = '{1}\\BridaNix{0}.mdf' ) ", id, dataFolder);
            ALine(sb, "  LOG ON ( NAME = BridaNix_log, FILENAME = '{1}\\BridaNix{0}.ldf' ) ", id, dataFolder);
            ALine(sb, "END TRY");
            ALine(sb, "BEGIN CATCH");
            ALine(sb, "select 'Database could not be created: ' + CAST(ERROR_MESSAGE() as nvarchar(max))");
            ALine(sb, "END CATCH");
            AGo(sb);
            ALine(sb, "USE BridaNix");
            AGo(sb);
            // The password passed in becomes the password of the SQL login BridaNixUser.
            AGrantRegularUser(sb, "BridaNixUser", SAPwd);
            AGrantWindowsUser(sb, Environment.UserDomainName + "\\" + Environment.UserName);
            AGrantWindowsUser(sb, "NT AUTHORITY\\LOCAL SERVICE");
            AGrantWindowsUser(sb, "NT AUTHORITY\\SYSTEM");
            AGrantWindowsUser(sb, "NT AUTHORITY\\SERVICE");
            AGrantWindowsUser(sb, "NT AUTHORITY\\NETWORK SERVICE");
            AGrantWindowsUser(sb, Environment.MachineName + "\\ASPNET");
            AGrantWindowsUser(sb, Environment.MachineName + "\\IIS_WPG");

            // WriteAllText writes UTF-8 and replaces any file of the same name.
            System.IO.File.WriteAllText(scriptFile, sb.ToString());
        }

        /// <summary>
        /// Runs sqlcmd against .\BridaNix with the file set by CreateScriptFile, waits for it to
        /// exit, then deletes the file.
        /// </summary>
        public static void ExecuteScriptFile()
        {
            string sqlToolsFolder = "";
            try
            {
                // Reads the client tools folder from the 90\Tools\ClientSetup key; without it, the
                // startup folder is used.
                Microsoft.Win32.RegistryKey regKeys = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\90\Tools\ClientSetup");
                if (regKeys != null)
                    sqlToolsFolder = (regKeys.GetValue("Path") != null ? regKeys.GetValue("Path") : "").ToString();
            }
            catch { }
            if (string.IsNullOrEmpty(sqlToolsFolder))
                sqlToolsFolder = Application.StartupPath;
            try
            {
                System.Diagnostics.Process proc = new System.Diagnostics.Process();
                proc.StartInfo.WorkingDirectory = sqlToolsFolder;
                // If sqlcmd.exe is not found here, Start throws, and the catch below tries the
                // Program Files tools folder, then the x86 one.
                proc.StartInfo.FileName = System.IO.Path.Combine(sqlToolsFolder, "sqlcmd.exe");
                // -S names the local server and instance and -i the input file; the path is quoted
                // because it may contain spaces.
                proc.StartInfo.Arguments = " -S .\\BridaNix -i \"" + scriptFile + "\"";
                proc.StartInfo.UseShellExecute = false;
                proc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Minimized;
                proc.Start();
                // Polls every 10 ms while pumping Windows messages, so the calling form keeps
                // responding until sqlcmd exits.
                while (!proc.HasExited)
                {
                    System.Threading.Thread.Sleep(10);
                    Application.DoEvents();
                }
            }
            catch
            {
                try
                {
                    // Try the default tools folder
                    System.Diagnostics.Process proc = new System.Diagnostics.Process();
                    proc.StartInfo.WorkingDirectory = Application.StartupPath;
                    proc.StartInfo.FileName = System.IO.Path.Combine(@"c:\Program Files\Microsoft SQL Server\90\Tools\binn\", "sqlcmd.exe");
                    proc.StartInfo.Arguments = " -S .\\BridaNix -i \"" + scriptFile + "\"";
                    proc.StartInfo.UseShellExecute = false;
                    proc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Minimized;
                    proc.Start();
                    while (!proc.HasExited)
                    {
                        System.Threading.Thread.Sleep(10);
                        Application.DoEvents();
                    }
                }
                catch
                {
                    // Try one more path
                    System.Diagnostics.Process proc = new System.Diagnostics.Process();
                    proc.StartInfo.WorkingDirectory = Application.StartupPath;
                    // An exception from this last attempt is not caught and propagates to the
                    // caller.
                    proc.StartInfo.FileName = System.IO.Path.Combine(@"c:\Program Files (x86)\Microsoft SQL Server\90\Tools\binn\", "sqlcmd.exe");
                    proc.StartInfo.Arguments = " -S .\\BridaNix -i \"" + scriptFile + "\"";
                    proc.StartInfo.UseShellExecute = false;
                    proc.StartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Minimized;
                    proc.Start();
                    while (!proc.HasExited)
                    {
                        System.Threading.Thread.Sleep(10);
                        Application.DoEvents();
                    }
                }
            }
            // The script holds the login password, so it is removed once sqlcmd has finished.
            try { System.IO.File.Delete(scriptFile); } catch { }
            Console.WriteLine("Done");
            Console.Read();
        }

        /// <summary>
        /// Appends one CRLF-terminated line. s is a composite format string, so literal braces in
        /// it would have to be doubled; for example, ALine(sb, "USE {0}", "X") appends "USE X\r\n".
        /// </summary>
        private static void ALine(StringBuilder sb, string s, params object[] objs)
        {
            sb.AppendFormat(s + "\r\n", objs);
        }

        /// <summary>
        /// GO is a batch separator that sqlcmd understands, not a T-SQL statement; the blank line
        /// after it only spaces out the script.
        /// </summary>
        private static void AGo(StringBuilder sb)
        {
            sb.Append("GO\r\n\r\n");
        }

        #region Multi-Line Creation

        /// <summary>
        /// Emits four batches for one Windows account: create the login, add it as a database user,
        /// add it to db_owner, and set dbo as its default schema. The batch that adds the database
        /// user has no TRY, so its error is printed by sqlcmd and the next batch still runs.
        /// </summary>
        private static void AGrantWindowsUser(StringBuilder sb, string username)
        {
            ALine(sb, "  BEGIN TRY");
            ALine(sb, "    CREATE LOGIN [{0}] FROM WINDOWS;", username);
            ALine(sb, "  END TRY");
            ALine(sb, "  BEGIN CATCH");
            ALine(sb, "    select '{0}: ' + CAST(ERROR_MESSAGE() as nvarchar(max))", username);
            ALine(sb, "  END CATCH");
            AGo(sb);
            ALine(sb, "  EXEC sp_grantdbaccess @loginame='{0}'", username);
            AGo(sb);
            ALine(sb, "  BEGIN TRY");
            ALine(sb, "    EXEC sp_addrolemember @rolename='db_owner', @membername='{0}'", username);
            ALine(sb, "  END TRY");
            ALine(sb, "  BEGIN CATCH");
            ALine(sb, "    select '{0}: ' + CAST(ERROR_MESSAGE() as nvarchar(max))", username);
            ALine(sb, "  END CATCH");
            AGo(sb);
            ALine(sb, "  BEGIN TRY");
            // Errors from the schema change are swallowed without a message, unlike the other
            // steps.
            ALine(sb, "    alter user [{0}] with DEFAULT_SCHEMA=[dbo]", username);
            ALine(sb, "  END TRY");
            ALine(sb, "  BEGIN CATCH");
            ALine(sb, "  END CATCH");
            AGo(sb);
        }

        /// <summary>
        /// Creates a SQL login with the given password and BridaNix as default database, then
        /// grants access and owner rights the same way as a Windows account.
        /// </summary>
        private static void AGrantRegularUser(StringBuilder sb, string username, string pwd)
        {
            // Single quotes are doubled so the password stays inside the T-SQL string literal; a
            // null password is formatted as an empty string.
            string escapedPwd = pwd == null ? null : pwd.Replace("'", "''");
            ALine(sb, "  BEGIN TRY");
            // sp_addLogin creates a login that uses SQL Server authentication, unlike the Windows
            // logins made with CREATE LOGIN FROM WINDOWS.
            ALine(sb, "    EXEC sp_addLogin @loginame='{0}', @passwd='{1}', @defdb='BridaNix'", username, escapedPwd);
            ALine(sb, "  END TRY");
            ALine(sb, "  BEGIN CATCH");
            ALine(sb, "    select '{0}: ' + CAST(ERROR_MESSAGE() as nvarchar(max))", username);
            ALine(sb, "  END CATCH");
            AGo(sb);
            ALine(sb, "  EXEC sp_grantdbaccess @loginame='{0}'", username);
            AGo(sb);
            ALine(sb, "  BEGIN TRY");
            ALine(sb, "    EXEC sp_addrolemember @rolename='db_owner', @membername='{0}'", username);
            ALine(sb, "  END TRY");
            ALine(sb, "  BEGIN CATCH");
            ALine(sb, "    select '{0}: ' + CAST(ERROR_MESSAGE() as nvarchar(max))", username);
            ALine(sb, "  END CATCH");
            AGo(sb);
            ALine(sb, "  BEGIN TRY");
            ALine(sb, "    alter user [{0}] with DEFAULT_SCHEMA=[dbo]", username);
            ALine(sb, "  END TRY");
            ALine(sb, "  BEGIN CATCH");
            // Unlike the same step for Windows accounts, a failed schema change here prints a
            // message.
            ALine(sb, "    select '{0}: ' + CAST(ERROR_MESSAGE() as nvarchar(max))", username);
            ALine(sb, "  END CATCH");
            AGo(sb);
        }
        #endregion
    }
}
