/*
 * Runs pending database upgrade tasks on a background thread and reports progress through Status
 * and PercentageDone. One shared instance is exposed through Current. Under a static lock,
 * ThreadFunc detects the database type and version from the configured connection string,
 * refreshes the task list and runs each task from the start index to the stop index, marking each
 * one complete. It then loads common objects and raises OnUpgradeComplete. A failing task is
 * reported, and it is still marked complete when SQL Server says the object already exists. An
 * exception outside the per-task handling ends the run with LastError set.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Text;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data;
using BridaNix.Data.Database;
using BridaNix.Data.SpecialQueries;

namespace BridaNix.HelperClasses.Threads
{
    /// <summary>
    /// Runs the pending database upgrade tasks in the background
    /// </summary>
    public class DatabaseUpgradeThread : BackgroundProcessThread
    {
        /// <summary>
        /// Any error encountered during the upgrade process.
        /// </summary>
        public Exception LastError;
    
        /// <summary>
        /// Static, so runs of ThreadFunc never overlap, even across instances; a second run waits
        /// for the first to finish.
        /// </summary>
        private static readonly object updatelocker = new object();

        /// <summary>
        /// Start time of the current run, used only to produce the placeholder percentage for
        /// negative values.
        /// </summary>
        private DateTime started = DateTime.MinValue;

        /// <summary>
        /// The single instance handed out by Current. The protected constructor keeps code outside
        /// subclasses from creating others.
        /// </summary>
        private static readonly DatabaseUpgradeThread mainobject = new DatabaseUpgradeThread();

        /// <summary>
        /// Backing delegate for OnUpgradeComplete. Adding and removing handlers locks on this
        /// instance, and the delegate is invoked once per run that completes.
        /// </summary>
        private UpgradeCompleteHandler ucInternal = null;

        protected DatabaseUpgradeThread()
            : base()
        {
            Name = "DatabaseUpgradeThread";
        }

        public static DatabaseUpgradeThread Current
        {
            get
            {
                return mainobject;
            }
        }
        
        public override int PercentageDone
        {
            get
            {
                // Values above 100 are clamped to 100, so the check below can only match negative
                // values.
                if (_percentageDone > 100)
                    return 100;

                if (_percentageDone < 0 || _percentageDone > 100)
                {
                    // A negative value yields a number from 1 to 99 derived from elapsed seconds.
                    // For example, 250 seconds gives 250 % 99 = 52, plus 1 = 53.
                    TimeSpan ts = DateTime.UtcNow.Subtract(started);
                    return ((int) ts.TotalSeconds % 99) + 1; // Return something that is definitely wrong so no other logic can use it.
                }

                return _percentageDone;
            }
            set
            {
                // The interlocked exchange makes the write from the upgrade thread atomic for
                // readers on other threads.
                System.Threading.Interlocked.Exchange(ref _percentageDone, value);
            }
        }
        
        protected override ThreadStart TS
        {
            get
            {
                // Supplies ThreadFunc as the entry point for the background thread.
                return new ThreadStart(ThreadFunc);
            }
        }

        #region Events
        /// <summary>
        /// Delegate for OnUpgradeComplete events
        /// </summary>
        public delegate void UpgradeCompleteHandler();

        /// <summary>
        /// Event raised when the upgrade is complete
        /// </summary>
        public event UpgradeCompleteHandler OnUpgradeComplete
        {
            add { lock (this) { ucInternal += value; } }
            remove { lock (this) { ucInternal -= value; } }
        }
        #endregion Events

        /// <summary>
        /// Queries the version of the MySQL server.  
        /// Returns 4.1 if the version is lower or on failure.
        /// </summary>
        public static Version GetMySQLVersion()
        {
            try
            {
                List<string> vers = new List<string>();
                // Each result row adds its Value column to vers through GetMySQLVersionRow.
                QueryRunner.ExecuteReader(new QueryRunner.readerLoopDelegate(GetMySQLVersionRow), vers, "SHOW VARIABLES LIKE \"version\"");

                if (vers.Count > 0)
                {
                    // Only the part before the first hyphen is parsed, so "5.7.31-log" becomes
                    // 5.7.31. A version below 4.1.0, no row or any exception all fall through to
                    // 4.1.0.
                    Version retVersion = new Version(vers[0].Split(new char[] { '-' })[0]);
                    if (retVersion >= new Version(4, 1, 0)) return retVersion;
                }
            }
            catch { }

            return new Version(4, 1, 0);
        }

        /// <summary>
        /// Retrieves the mysql version from a row
        /// </summary>
        public static void GetMySQLVersionRow(System.Data.IDataReader reader, object obj)
        {
            // obj must be the List<string> passed to ExecuteReader, otherwise the cast throws.
            List<string> vers = (List<string>)obj;
            vers.Add(reader["Value"].ToString());
        }

        private void ThreadFunc()
        {
            lock (updatelocker)
            {
                try
                {
                    // LastError and the start time are reset first, so readers see this run's
                    // state rather than the previous run's.
                    LastError = null;
                    started = System.DateTime.UtcNow;
                    Status = "Initializing...";
                    PercentageDone = 1;
                    DBProperties dbProps = new DBProperties();
                    dbProps.DatabaseType = DBTypes.SQLServer;
                    // Both branches below replace this version: a MySQLDirect connection selects
                    // MySQL, and any other type selects SQL Server.
                    dbProps.DatabaseVersion = new Version(5, 0); // Default to very old SQL server.

                    ConnectionString connectString = ConnectionString.Parse(GlobalSettings.Settings.ConnectionString);
                    if (connectString.DatabaseType == Data.DataLayerGenerator_DatabaseType.MySQLDirect)
                    {
                        dbProps.DatabaseType = DBTypes.MySQL;
                        dbProps.DatabaseVersion = GetMySQLVersion();
                    }
                    else
                    {
                        dbProps.DatabaseType = DBTypes.SQLServer;
                        dbProps.DatabaseVersion = GetSqlServerVersion();
                    }

                    DatabaseUpgrade.RefreshAllTasks();


                    int startID = DatabaseUpgrade.GetStartTaskIndex();
                    int endID = DatabaseUpgrade.GetStopTaskIndex();
                    // For example, start 10 and stop 14 give 5 tasks, and finishing task 12 sets
                    // (13 - 10) * 100 / 5 = 60 percent. If stop is below start, the loop body
                    // never runs and the division is never reached.
                    int totalTaskCount = endID + 1 - startID;
                    for (int idLoop = DatabaseUpgrade.GetStartTaskIndex(); idLoop <= endID; idLoop++)
                    {
                        Task t = DatabaseUpgrade.UpgradeTasks[idLoop];
                        try
                        {
                            StringBuilder sb = new StringBuilder();
                            List<string> taskStrings = t.RenderString(dbProps);

                            foreach (string pStr in taskStrings)
                                sb.AppendFormat("{0}\r\n\r\n", pStr.Trim());

                            // Status shows the rendered SQL of the task about to run, each
                            // statement trimmed and followed by a blank line.
                            Status = sb.ToString();
                            // A task is marked complete only after Execute returns. If Execute
                            // throws, both the marking and the progress update are skipped.
                            t.Execute(dbProps);
                            DatabaseUpgrade.SetTaskComplete(idLoop);
                            PercentageDone = ((idLoop + 1) - startID) * 100 / totalTaskCount;
                            Thread.Sleep(100);
                        }
                        catch (Exception ex)
                        {
                            StringBuilder sb = new StringBuilder();
                            sb.AppendLine("Database Error running query:");
                            List<string> taskStrings = t.RenderString(dbProps);
                            foreach (string pStr in taskStrings)
                                sb.AppendFormat("{0}\r\n\r\n", pStr.Trim());

                            sb.AppendLine();
                            sb.AppendLine(ex + "\r\n");

                            // Every failed task is reported with its rendered SQL and the
                            // exception text before the code decides whether to count it as done.
                            ProblemHandler.ReportProblem(sb.ToString(), true, false);

                            if (ex is SqlException)
                            {
                                // These SQL Server messages mean the object the task creates is
                                // already present, so the task is treated as done. Any other
                                // failure leaves the task unmarked and the loop continues with the
                                // next one.
                                if (ex.Message.IndexOf("There is already an object named") >= 0 ||
                                    ex.Message.IndexOf("Column names in each table must be unique") >= 0 ||
                                    ex.Message.IndexOf("already exists") >= 0)
                                {
                                    DatabaseUpgrade.SetTaskComplete(idLoop);
                                    PercentageDone = ((idLoop + 1) - startID) * 100 / totalTaskCount;
                                }
                            }
                        }
                    }
                    FillTableData();
                    // Runs after the task loop whether or not individual tasks failed.
                    DatabaseUpgrade.EnsureCommonObjectsLoaded(GlobalSettings.Settings.AdminUserName, GlobalSettings.Settings.AdminPassword);

                    Status = "Upgrade completed";
                    PercentageDone = 100;

                    try
                    {
                        // Exceptions thrown by handlers are swallowed, so they never reach the
                        // outer handler or set LastError.
                        if (ucInternal != null)
                            ucInternal();
                    }
                    catch { }
                }
                catch (Exception e)
                {
                    // PercentageDone is still set to 100 so progress shows as finished. LastError
                    // and Status carry the failure, and OnUpgradeComplete is not raised.
                    LastError = e;
                    Status = "Problem: " + e;
                    PercentageDone = 100;
                    ProblemHandler.ReportProblem(e, "Problem upgrading database", true, false);
                }
                   
            }
        }

        /// <summary>
        /// Queries the version of the SQL server.  
        /// Returns 8.0 if the version is lower or on failure.
        /// </summary>
        private static Version GetSqlServerVersion()
        {
            try
            {
                List<string> vers = new List<string>();
                QueryRunner.ExecuteReader(new QueryRunner.readerLoopDelegate(GetSqlServerVersionRow), vers, 
                                          "SELECT SERVERPROPERTY('productversion') as ver");

                if (vers.Count > 0)
                {
                    // The product version string is parsed whole. A version below 8.0.0, no row or
                    // any exception gives 8.0.0.
                    Version retVersion = new Version(vers[0]);
                    if (retVersion >= new Version(8, 0, 0)) return retVersion;
                }
            }
            catch { }

            return new Version(8, 0, 0);
        }

        /// <summary>
        /// Gets the sql server version from a row.
        /// </summary>
        public static void GetSqlServerVersionRow(System.Data.IDataReader reader, object obj)
        {
            // Reads the ver column alias from the query above into the list passed as obj, which
            // must be a List<string>.
            List<string> vers = (List<string>) obj;
            vers.Add(reader["ver"].ToString());
        }

        private static void FillTableData()
        {
        }

    }
}  
