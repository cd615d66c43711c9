/*
 * Periodic background work for the thread process base. Each DoWork call flushes the hit queues
 * and fires event-system events for stale knowledgebase articles, idle tickets and ticket counts
 * per department, group and agent, each on its own minute-based schedule. That work runs only when
 * the database needs no upgrade and the license is activated, while a weekly refresh of product
 * content settings from a remote service runs regardless. Each schedule keeps a last-run UTC time.
 * The KB one is read once from global settings and written back on every update, the
 * waiting-ticket one and its worker thread are static and shared by all instances, and the rest
 * belong to the instance. Exceptions are reported and swallowed, so the next interval runs again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BridaNix.Data;
using BridaNix.Data.Caching;
using EvbeDex.Events;
using BridaNix.Data.SpecialQueries;
using BridaNix.MRS.HelperClasses;
using System.Threading;
using BridaNix.Data.Events;
using EvbeDex.Web.WebServices;
using System.Diagnostics;
using BridaNix.HelperClasses.Tracking;

namespace BridaNix.HelperClasses.Threads.Processes
{
    public class EventProcess : ThreadProcessBase
    {
        private const int DaysBetweenContentUpdates = 7;
        /// <summary>
        /// Every schedule compares its last-run time plus its interval with UtcNow, so a check runs
        /// on the first tick at or after it falls due. A 1-minute interval therefore means every
        /// tick whenever the thread interval is a minute or longer.
        /// </summary>
        private const int MinutesBetweenActiveIdleCountChecks = 1;

        private const int MinutesBetweenWaitingIdleCountChecks = 10;

        //KB stale
        private const int MinutesBetweenKBChecks = 15;

        //Ticket counts
        private const int MinutesBetweenTicketCountChecks = 1;


        /// <summary>
        /// This is static, so it is shared by all EventProcess instances along with the worker
        /// thread. MinValue makes the first tick start the waiting-ticket check.
        /// </summary>
        private static DateTime LastWaitingTicketIdleCheckDateUTC = DateTime.MinValue;
        private static WaitingIdleTicketThread WaitingTicketThread = new WaitingIdleTicketThread();

        /// <summary>
        /// These are per instance and start at MinValue, so the first DoWork after construction
        /// runs both checks.
        /// </summary>
        private DateTime LastTicketCountCheckDateUTC = DateTime.MinValue;
        private DateTime LastActiveTicketIdleCheckDateUTC = DateTime.MinValue;
        
        /// <summary>
        /// The flag tells "not yet loaded" apart from a loaded null, which means the stale check
        /// has never run.
        /// </summary>
        private bool LastKBStaleCheckUTCLoaded = false;
        private DateTime? _LastKBStaleCheckDateUTC = null;
        
        //Constructor
        public EventProcess(int interval) : base(interval) { }

        //Properties
        private DateTime? LastKBStaleCheckDateUTC
        {
            get
            {
                // The setting is read only on first access. Later reads use the cached field, so
                // changes made elsewhere to the setting after that are not seen.
                if (!LastKBStaleCheckUTCLoaded)
                {
                    _LastKBStaleCheckDateUTC = GlobalSettings.Settings.DB_Events_KBStaleLastCheck;
                    LastKBStaleCheckUTCLoaded = true;
                }

                return _LastKBStaleCheckDateUTC;
            }
            set
            {
                _LastKBStaleCheckDateUTC = value;
                // The in-memory settings always take the new value, but the stored option is
                // written only for a non-null value. It is written with the "r" format, which
                // keeps whole seconds and drops fractions.
                GlobalSettings.Settings.DB_Events_KBStaleLastCheck = _LastKBStaleCheckDateUTC;
                if (_LastKBStaleCheckDateUTC.HasValue)
                    GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Options, "Events_KBStaleLastCheck", _LastKBStaleCheckDateUTC.Value.ToString("r"));

            }
        }

        public int StartupSeconds
        {
            get
            {
                // A new value is drawn on every read, so two reads can differ.
                Random r = new Random();
                return r.Next(10) + 5; //make the events check start up after 5 - 14 seconds
            }
        }

        //Methods
        public override void DoWork()
        {
            try
            {
                //If the database has not been upgraded, do not have the thread try to run
                if (DatabaseUpgrade.NeedsUpgrade == false && Licensing.IsLicenseActivated)
                {
                    //Save hit queue data
                    KBHitQueue.StoreAll();
                    // The queues are flushed on every gated tick, before any of the timed checks.
                    VisitorHitQueue.StoreAll();
                    UserWebSessionHitQueue.StoreAll();
                    NewsHitQueue.StoreAll();

                    //Perform searches for idle checks if necessary
                    if (LastKBStaleCheckDateUTC == null || LastKBStaleCheckDateUTC.Value.AddMinutes(MinutesBetweenKBChecks) <= DateTime.UtcNow)
                        LastKBStaleCheckDateUTC = RunStaleCheck(LastKBStaleCheckDateUTC);

                    if (LastTicketCountCheckDateUTC.AddMinutes(MinutesBetweenTicketCountChecks) <= DateTime.UtcNow)
                        LastTicketCountCheckDateUTC = RunTicketCountCheck();

                    if (LastActiveTicketIdleCheckDateUTC.AddMinutes(MinutesBetweenActiveIdleCountChecks) <= DateTime.UtcNow)
                        LastActiveTicketIdleCheckDateUTC = RunActiveTicketIdleCheck();

                    // While the worker is busy, RunWaitingTicketIdleCheck returns the unchanged
                    // time. The check stays due and is retried on the next tick instead of waiting
                    // another ten minutes.
                    if (LastWaitingTicketIdleCheckDateUTC.AddMinutes(MinutesBetweenWaitingIdleCountChecks) <= DateTime.UtcNow)
                        LastWaitingTicketIdleCheckDateUTC = RunWaitingTicketIdleCheck();
                }

                //Update Content Cache if it is too old
                if (GlobalSettings.Settings.Content_LastUpdatedUTC.AddDays(DaysBetweenContentUpdates) <= DateTime.UtcNow)
                    UpdateSTContent();

            }
            catch (ThreadAbortException)
            {
                //Ignore aborts
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Exception in Event Thread Process", true, false);
            }
        }

        private static void UpdateSTContent()
        {
            try
            {
                Random random = new Random();
                // Next(0, 50) yields 0 to 49, choosing one of fifty numbered update hosts for the
                // request.
                int rando = random.Next(0, 50);
                string serviceWebUrl = string.Format("http://a{0}.updates.example/ProductInfo.asmx", rando);

                ProductInfo service = new ProductInfo();
                service.Url = serviceWebUrl;
                List<string> toTry = new List<string>();
                toTry.Add("MasterProductName=BridaNix");
                // The version is sent with its first three components only.
                toTry.Add("Version=" + EvbeDex.Web.Controls.ProductNameAndVersion.ProductVersion.ToString(3));

                // The edition is chosen in this order: Enterprise, then Beta while the beta expiry
                // is still ahead of local time, then Free, and otherwise Pro.
                if (Licensing.IsEnterprise)
                    toTry.Add("Edition=Ent");
                else if (Licensing.BetaMode && Licensing.BetaExpiration > DateTime.Now)
                    toTry.Add("Edition=Beta");
                else if (Licensing.IsFreeVersion)
                    toTry.Add("Edition=Free");
                else
                    toTry.Add("Edition=Pro");

                // The request and the response are both arrays of "key=value" strings.
                string[] serviceResults = service.GetProductVariables(toTry.ToArray());
                foreach (string kvp in serviceResults)
                {
                    // With a limit of 2, the value may itself contain '=': "a=b=c" gives key "a"
                    // and value "b=c". RemoveEmptyEntries turns "key=" into a single part, so such
                    // entries are skipped.
                    string[] keyValue = kvp.Split(new char[] { '=' }, 2, StringSplitOptions.RemoveEmptyEntries);
                    if (keyValue.Length == 2)
                    {
                        // Keys are matched case-insensitively, and any key not listed here is
                        // ignored.
                        switch (keyValue[0].ToLowerInvariant())
                        {
                            case "track_keywordtext":
                                GlobalSettings.Settings.Content_KeywordText = keyValue[1];
                                break;
                            case "track_keywordurl":
                                GlobalSettings.Settings.Content_KeywordLink = keyValue[1];
                                break;
                            case "track_producturl":
                                GlobalSettings.Settings.Content_ProductLink = keyValue[1];
                                break;
                            case "companylinktext":
                                GlobalSettings.Settings.Content_CompanyText = keyValue[1];
                                break;
                            case "companylinkurl":
                                GlobalSettings.Settings.Content_CompanyLink = keyValue[1];
                                break;
                            case "track4_basehelpurl":
                                GlobalSettings.Settings.Content_BaseHelpLink = keyValue[1];
                                break;
                        }
                    }
                }

                // The timestamp is set and the file saved only after every result is applied. Any
                // exception earlier leaves the old timestamp, so the refresh stays due.
                GlobalSettings.Settings.Content_LastUpdatedUTC = DateTime.UtcNow;
                GlobalSettings.Settings.Save(GlobalSettings.SettingsLocation.File);
            }
            catch
            {
                //ignore issues
            }
        }

        //Run events for KBs that are overdue for reviewing
        private static DateTime RunStaleCheck(DateTime? LastKBStaleCheckDateUTC)
        {
            DateTime dbNow = DateTime.UtcNow; //assume db time is in sync with webserver
            // The previous check time goes to the query, and it is null on the first run.
            List<KbArticleEntity> kbs = KbArticleEntity.GetArticlesWithinStalePeriod(GlobalSettings.Settings.DB_KBStaleDays, LastKBStaleCheckDateUTC);
            foreach (KbArticleEntity kb in kbs)
            {
                List<EventArgument> args = kb.GetStandardEventSystemArguments(0);
                Data.Events.EventRoot.FireEvent(kb.KbArticleID, EvreRaEventTypes.KnowledgebaseArticleSetStale, "", args);
            }

            // The time taken before the query becomes the next LastKBStaleCheckDateUTC through the
            // property setter.
            return dbNow;
        }

        //Run events for tickets that have been idle for a long time
        private static DateTime RunWaitingTicketIdleCheck()
        {
            // Only one waiting-ticket pass runs at a time. A new one starts only after the worker
            // reports it is no longer processing.
            if (!WaitingTicketThread.IsProcessing)
            {
                WaitingTicketThread.Start();
                return DateTime.UtcNow;
            }
            else
                return LastWaitingTicketIdleCheckDateUTC; //ignore checks if heavy processing is occurring
        }

        private static DateTime RunActiveTicketIdleCheck()
        {
            // The filters select active, open, non-deleted, non-spam tickets. The
            // MinValue-to-MaxValue range covers every date.
            TicketSearchParameters sp = new TicketSearchParameters();
            sp.IsActive = true;
            sp.IsOpen = true;
            sp.IsDeleted = false;
            sp.IsSpam = false;
            sp.DateStartUTC = DateTime.MinValue;
            sp.DateEndUTC = DateTime.MaxValue;

            return RunIdleCheck(sp);
        }

        private static DateTime RunIdleCheck(TicketSearchParameters sp)
        {
            int recordCount;
            // Offset 0 with a count of int.MaxValue returns every match in one list. The total
            // count is not used.
            List<TicketEntity> tickets = TicketLists.AdvancedSearch(sp, 0, int.MaxValue, out recordCount, null);
            foreach (TicketEntity ticket in tickets)
            {
                List<EventArgument> args = ticket.GetStandardEventSystemArguments(0);
                // Each event is keyed by "T" plus the ticket ID, e.g. "T42", one event per matched
                // ticket.
                Data.Events.EventRoot.FireEvent(string.Format("T{0}", ticket.TicketID), EvreRaEventTypes.TicketIdle, "", args);
            }
            return DateTime.UtcNow; //No previous settings to remember
        }

        //Run events to determine the number of tickets at each assignment level (User, Group, Department)
        private static void RunTicketCountCheckFunc(IDataReader reader, object otherdata)
        {
            // otherdata is the CountPointers given to ExecuteReader. Each row is one (department,
            // group, agent, active) bucket from the grouped query.
            CountPointers pointers = otherdata as CountPointers;
            try
            {
                bool isactive = reader.ReadBool("IsActive");
                int ticketcount = reader.ReadInt32("cnt");
                int deptid = reader.ReadInt32("DepartmentID");
                int groupid = reader.ReadInt32("GroupID");
                int userid = reader.ReadInt32("UserID");

                CountInfo counts;
                // Rows are summed into all three maps. For example, rows (D1, G2, U3, active, 4)
                // and (D1, G2, U5, waiting, 2) give department 1 and group 2 Active 4 and Waiting
                // 2, agent 3 Active 4, and agent 5 Waiting 2.
                if (!pointers.ticketsByDepartment.TryGetValue(deptid, out counts))
                {
                    counts = new CountInfo() { DeptID = deptid };
                    pointers.ticketsByDepartment[deptid] = counts;
                }
                if (isactive)
                    counts.Active += ticketcount;
                else
                    counts.Waiting += ticketcount;

                if (!pointers.ticketsByGroup.TryGetValue(groupid, out counts))
                {
                    // Groups are keyed by GroupID alone, so a group's DeptID comes from the first
                    // row seen for it.
                    counts = new CountInfo() { DeptID = deptid, GroupID = groupid };
                    pointers.ticketsByGroup[groupid] = counts;
                }
                if (isactive)
                    counts.Active += ticketcount;
                else
                    counts.Waiting += ticketcount;

                if (!pointers.ticketsByAgent.TryGetValue(userid, out counts))
                {
                    // Agent entries carry only the user ID, so their events pass 0 for both
                    // department and group.
                    counts = new CountInfo() { UserID = userid };
                    pointers.ticketsByAgent[userid] = counts;
                }
                if (isactive)
                    counts.Active += ticketcount;
                else
                    counts.Waiting += ticketcount;
            }
            catch { }
        }
        private class CountPointers
        {
            public readonly Dictionary<int, CountInfo> ticketsByDepartment = new Dictionary<int, CountInfo>();
            public readonly Dictionary<int, CountInfo> ticketsByGroup = new Dictionary<int, CountInfo>();
            public readonly Dictionary<int, CountInfo> ticketsByAgent = new Dictionary<int, CountInfo>();
        }
        private class CountInfo
        {
            public int DeptID;
            public int GroupID;
            public int UserID;
            public int Active;
            public int Waiting;
        }
        private DateTime RunTicketCountCheck()
        {
            CountPointers pointers = new CountPointers();
            
            // The query counts open, non-deleted tickets for each combination of department,
            // group, assigned user and active status.
            string sqlquery = @"
                select T.DepartmentID, T.GroupID, T.UserID, TS.IsActive, count(*) as cnt
                from " + TicketEntity.TableName + @" T 
                    inner join " + TicketStatusEntity.TableName + @" TS on T.TicketStatusID = TS.TicketStatusID
                where TS.IsOpen = 1 and T.IsDeleted = 0
                group by T.DepartmentID, T.GroupID, T.UserID, TS.IsActive";
            QueryRunner.ExecuteReader(RunTicketCountCheckFunc, pointers, sqlquery);

            // Only IDs returned by the query get an event. A department, group or agent with no
            // open tickets fires nothing.
            foreach (KeyValuePair<int, CountInfo> kvp in pointers.ticketsByDepartment)
            {
                List<EventArgument> args = GetTicketCountArguments(kvp.Value.DeptID, 0, 0, kvp.Value.Active, kvp.Value.Waiting);
                // The event object ID is the level prefix plus the ID: "D" for departments, "G"
                // for groups and "U" for agents.
                Data.Events.EventRoot.FireEvent(string.Format("D{0}", kvp.Value.DeptID), EvreRaEventTypes.DepartmentTicketCountLizterChanged, "", args);
            }

            foreach (KeyValuePair<int, CountInfo> kvp in pointers.ticketsByGroup)
            {
                List<EventArgument> args = GetTicketCountArguments(kvp.Value.DeptID, kvp.Value.GroupID, 0, kvp.Value.Active, kvp.Value.Waiting);
                Data.Events.EventRoot.FireEvent(string.Format("G{0}", kvp.Value.GroupID), EvreRaEventTypes.GroupTicketCountLizterChanged, "", args);
            }

            foreach (KeyValuePair<int, CountInfo> kvp in pointers.ticketsByAgent)
            {
                List<EventArgument> args = GetTicketCountArguments(0, 0, kvp.Value.UserID, kvp.Value.Active, kvp.Value.Waiting);
                Data.Events.EventRoot.FireEvent(string.Format("U{0}", kvp.Value.UserID), EvreRaEventTypes.AgentAssignmentTicketCountLizterChanged, "", args);
            }

            return DateTime.UtcNow;
        }

        /// <summary>
        /// The arguments are built in a fixed order: the two counts, then each ID followed by its
        /// display text. An ID of 0 or a cache miss gives empty text.
        /// </summary>
        public List<EventArgument> GetTicketCountArguments(int deptid, int groupid, int userid, int activecount, int waitingcount)
        {
            List<EventArgument> args = new List<EventArgument>();

            DepartmentEntity dept = null;
            if (deptid != 0)
                dept = DepartmentCache.Get(deptid);
            args.Add(new EventArgumentInt("activeticketcount", activecount));
            args.Add(new EventArgumentInt("waitingticketcount", waitingcount));
            args.Add(new EventArgumentInt("departmentid", deptid));
            if (dept == null)
                args.Add(new EventArgumentString("department", ""));
            else
                args.Add(new EventArgumentString("department", dept.DisplayName));
            args.Add(new EventArgumentInt("groupid", groupid));
            if (groupid == 0)
                args.Add(new EventArgumentString("group", ""));
            else
            {
                GroupEntity g = GroupCache.Get(groupid);
                // The group label joins the department and group names, e.g. "Sales - Tier 1". A
                // missing department gives " - Tier 1", and a missing group gives "Sales - ".
                args.Add(new EventArgumentString("group", string.Format("{0} - {1}", (dept == null ? "" : dept.DisplayName), (g == null ? "" : g.GroupName))));
            }
            args.Add(new EventArgumentInt("agentassignedid", userid));
            if (userid == 0)
                args.Add(new EventArgumentString("agentassigned", ""));
            else
            {
                // The agent name is the cached agent's UserName, and it is empty when the cache
                // has no such agent.
                UserEntity user = UserCache.GetSpecificAgent(userid);
                if (user == null)
                    args.Add(new EventArgumentString("agentassigned", ""));
                else
                    args.Add(new EventArgumentString("agentassigned", user.UserName));
            }
            return args;
        }
    }
}
