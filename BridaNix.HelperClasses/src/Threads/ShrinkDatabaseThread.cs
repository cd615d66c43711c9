/*
 * Runs a SQL Server database shrink as one shared background job reached through Current.
 * ThreadFunc, handed out through TS, records the start time, sets Status and PercentageDone around
 * the call to ShrinkDatabase, and reports any failure. The shrink gives no progress of its own, so
 * while it runs PercentageDone is a value that cycles with elapsed time.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Security.Principal;
using System.Threading;
using BridaNix.Data;
using EvbeDex.Web;
using BridaNix.MRS.HelperClasses;


namespace BridaNix.HelperClasses.Threads
{
    public class ShrinkDatabaseThread : BackgroundProcessThread
    {
        private static readonly ShrinkDatabaseThread mainobject = new ShrinkDatabaseThread();
        private DateTime started = DateTime.MinValue;

        protected ShrinkDatabaseThread()
        {
            Name = "ShrinkDatabaseThread";
        }

        public static ShrinkDatabaseThread Current
        {
            get { return mainobject; }
        }

        public override int PercentageDone
        {
            set
            {
                Interlocked.Exchange(ref _percentageDone, value);
            }
            get
            {
                // 0 and 100 are returned as stored. In between, the value is elapsed seconds
                // modulo 99 plus 1, so it stays within 1 to 99 and wraps: after 150 seconds it
                // reads 52.
                if (_percentageDone == 0 || _percentageDone == 100)
                    return _percentageDone;

                TimeSpan elapsed = DateTime.UtcNow.Subtract(started);
                return (int)elapsed.TotalSeconds % 99 + 1;
            }
        }

        protected override ThreadStart TS
        {
            get { return new ThreadStart(ThreadFunc); }
        }

        private void ThreadFunc()
        {
            try
            {
                // started is set before PercentageDone leaves 0, so the getter never measures
                // elapsed time from DateTime.MinValue while the job runs.
                started = DateTime.UtcNow;
                Status = "ShrinkingDB";
                PercentageDone = 1;
                ShrinkDatabase();
                Thread.Sleep(10);
                Status = "Success";
                PercentageDone = 100;
            }
            catch (Exception e)
            {
                Status = "Problem";
                PercentageDone = 100;
                ProblemHandler.ReportProblem(e, "Problem shrinking database", true, false);
            }
        }

        public static void ShrinkDatabase()
        {
            using (new DataLayerImpersonate()) 
            {
                // For any other database type the method does nothing.
                if (DataLayerGenerator_Settings.IsSqlServer)
                {
                    SqlConnection conn = null;
                    try
                    {
                        conn = new SqlConnection(DataLayerGenerator_Settings.DBSTRING);
                        conn.Open();

                        var cs = ConnectionString.Parse(DataLayerGenerator_Settings.DBSTRING);
                        // The catalog name from the connection string is bracket-quoted with each
                        // ']' doubled, so "my]db" becomes "[my]]db]". The 10 is the free-space
                        // percentage DBCC SHRINKDATABASE aims to leave, and the 600-second timeout
                        // allows for a long shrink.
                        SqlCommand cmd = new SqlCommand()
                        {
                            Connection = conn,
                            CommandText = "DBCC SHRINKDATABASE ([" + cs.InitialCatalog.Replace("]", "]]") + "], 10)",
                            CommandType = CommandType.Text,
                            CommandTimeout = 600
                        };

                        cmd.ExecuteNonQuery();
                    }
                    catch (Exception)
                    {
                        if (conn != null)
                            conn.Close();

                        throw;
                    }
                }
            }
        }
    }
}
