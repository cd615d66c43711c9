/*
 * Connects the event system's named actions to the code that carries them out, and supplies the
 * option lists the event editor shows. SetupEventActions subscribes each handler to its event on
 * EventActions. Each handler receives the event type, the configured action inputs, the event's
 * arguments and the hook that fired, and returns whether it did its work. Every handler except
 * SurveyOfferSurveyAction first passes the inputs through AddWebSpecificArguments, directly or
 * through a helper, which rewrites link placeholders in place; it then reads inputs by key and
 * scans the arguments for the keys it needs. GetPrefillValue builds the label-to-value
 * dictionaries whose values these handlers later parse, and the only shared state is a lock that
 * serializes log appends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;

using EvbeDex.Events;
using BridaNix.Business.Tickets;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.Events;
using BridaNix.Data.HelperClasses;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Chat;
using BridaNix.HelperClasses.Email;
using BridaNix.HelperClasses.Events;
using BridaNix.HelperClasses.Surveys;
using BridaNix.HelperClasses.Tracking;
using BridaNix.HelperClasses.Translation;
using BridaNix.MRS.HelperClasses;

using EvbeDex.Common;
using EvbeDex.Common.Text;
using EvbeDex.Web;
using System.Globalization;
using System.Net.Mail;
using System.Net.Mime;

namespace BridaNix.HelperClasses.Events
{
    /// <summary>
    /// A helper class to handle the various actions that the event system can use
    /// </summary>
    public class EventActionHelper
    {
        /// <summary>
        /// Shared by every LogAction call in the process, so two events writing to the same log
        /// file append whole lines one after the other. Being static, it only orders writes made
        /// inside this process.
        /// </summary>
        private static object loglocker = new object();
        /// <summary>
        /// A wrapper around the resource manager for global strings
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GlobalString(string key)
        {
            // Plain pass-through. The event text keys, subject line and knowledge base indent
            // strings below all resolve their text through it.
            return ResourceManager.GetGlobalResourceString(key);
        }

        /// <summary>
        /// Gets a profile for an event to be used in the UI
        /// </summary>
        /// <param name="PrefillKey"></param>
        /// <param name="e"></param>
        /// <param name="domainLevel"></param>
        /// <param name="systemLevel"></param>
        /// <returns></returns>
        public static object GetPrefillValue(string PrefillKey, Event e, bool domainLevel, bool systemLevel)
        {
            // Any exception inside a case is swallowed and yields an empty string, so a caller
            // cannot tell a failure from a key that has no prefill. Examples are a null key or an
            // entry missing from a cache.
            try
            {
                // The key is lowered before matching, so keys match case-insensitively. Unknown
                // keys fall to the default case and return an empty string.
                switch (PrefillKey.ToLowerInvariant())
                {
                    case "eventfilename":
                        // This is the same name that LogAction falls back to when its file name
                        // input is empty.
                        return "Events.log";

                    case "longtext":
                        // Looks up a per-event resource whose key is built from the event's Guid.
                        // For an event with Guid g the key is ~EventText_g_Long, and the short
                        // text case below uses the _Short suffix instead.
                        return GlobalString("~EventText_" + e.Guid + "_Long");

                    case "shorttext":
                        return GlobalString("~EventText_" + e.Guid + "_Short");

                    case "subjecttext":
                        // The generic subject resource is a format string, and its {0} slot
                        // receives the translated event name.
                        return string.Format(GlobalString("~EventText_GenericSubjectLine"), GlobalString(e.NameResourceId));

                    case "toaddress":
                        // Returns a literal token, not an address, as the field's starting value.
                        return "#toaddress#";

                    case "ticketupdatemethods":
                        // Keys are translated labels. Values are the codes
                        // TicketSendReplyEmailAction reads from its ticketupdatemethod input:
                        // includeconvo, includeconvoidle or none.
                        return new Dictionary<string, string>() { 
                                    {GlobalStrings.IncludeInConversation, "includeconvo"}, 
                                    {GlobalStrings.IncludeInConversationIdle, "includeconvoidle"}, 
                                    {GlobalStrings.IncludeInConversationNone, "none"}};

                    case "emailaddress":
                        // Returns the current user's email, or an empty string when that user has
                        // no user data loaded.
                        return UserHelper.GetAvailableUser().UserData == null ? "" : UserHelper.GetAvailableUser().UserData.Email;

                    case "owner":
                        // System-level profiles have no owner, so the field starts empty. The
                        // ownerall case below fills in the current user's ID whatever the level.
                        if (systemLevel)
                            return "";

                        return UserHelper.GetAvailableUser().UserID.ToString();

                    case "ownerall":
                        return UserHelper.GetAvailableUser().UserID.ToString();

                    case "allsurveys":
                        Dictionary<string, string> surveyList = new Dictionary<string, string>();
                        List<SurveyDefinitionEntity> surveys = SurveyDefinitionEntity.GetAll("SurveyName");

                        foreach (SurveyDefinitionEntity surv in surveys)
                        {
                            // Add is used here rather than the indexer. Two surveys with the same
                            // name therefore throw, and the catch turns the whole result into an
                            // empty string.
                            surveyList.Add(surv.SurveyName, surv.SurveyDefinitionID.ToString());
                        }
                        return surveyList;

                    case "bool":
                        return new Dictionary<string, string>() { 
                                    {GlobalStrings.True, "True"}, 
                                    {GlobalStrings.False, "False"}};

                    case "optionalbool":
                        // The empty value stands for no change. KBSetItemPropertiesAction leaves a
                        // property untouched when its input does not parse as a boolean, and this
                        // empty string does not parse.
                        return new Dictionary<string, string>() { 
                                    {GlobalStrings.NoChange, ""}, 
                                    {GlobalStrings.True, "True"}, 
                                    {GlobalStrings.False, "False"}};

                    case "bodytypes":
                        // EmailAction and TicketSendReplyEmailAction treat only the value html as
                        // an HTML body. Any other value, including plaintext, sends plain text
                        // only.
                        return new Dictionary<string, string>() { 
                                    {GlobalStrings.HtmlFalse, "plaintext"}, 
                                    {GlobalStrings.HtmlTrue, "html"}};

                    case "priorities":
                        Dictionary<string, string> pris = new Dictionary<string, string>();
                        foreach (var p in TicketPriorityCache.GetAll())
                        {
                            // Keys are display names passed through the resource lookup, so two
                            // priorities with the same label collapse into the one read last. The
                            // same holds for the statuses, comment types, agents, groups and
                            // departments below.
                            pris[ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(p.DisplayName)] = p.TicketPriorityID.ToString();
                        }
                        return pris;

                    case "statuses":
                        Dictionary<string, string> status = new Dictionary<string, string>();
                        foreach (var s in TicketStatusCache.GetAll())
                        {
                            status[ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(s.DisplayName)] = s.TicketStatusID.ToString();
                        }
                        return status;

                    case "statusnoclosed":
                        Dictionary<string, string> noClosed = new Dictionary<string, string>();
                        foreach (var s in TicketStatusCache.GetAll())
                        {
                            // Filters on the English name, not on the translated label. Any status
                            // whose English name contains closed is left out, whatever the UI
                            // language.
                            if (!s.EnglishName.ContainsInvariant("closed"))
                                noClosed[ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(s.DisplayName)] = s.TicketStatusID.ToString();
                        }
                        return noClosed;

                    case "commenttypes":
                        Dictionary<string, string> comTypes = new Dictionary<string, string>();
                        foreach (var ct in CommentTypeEntity.GetAll())
                        {
                            comTypes[ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(ct.DisplayName)] = ct.CommentTypeID.ToString();
                        }
                        return comTypes;

                    case "agents":
                    case "agentsnoqueue":
                    case "agentswithautoassign":
                        Dictionary<string, string> agents = new Dictionary<string, string>();
                        // agents adds a Queue entry first and agentswithautoassign adds an
                        // AutoAssign entry, and both map to the queue user's ID; agentsnoqueue
                        // adds neither. An agent whose user name equals one of these labels
                        // replaces that entry.
                        if (PrefillKey.EqualsInvariant("agents"))
                            agents[GlobalStrings.Queue] = UserEntity.User_Queue.ToString();
                        if (PrefillKey.EqualsInvariant("agentswithautoassign"))
                            agents[GlobalStrings.AutoAssign] = UserEntity.User_Queue.ToString();
                        foreach (var a in UserCache.GetAllAgents(false))
                        {
                            agents[a.UserName] = a.UserID.ToString();
                        }
                        return agents;

                    case "groups":
                        Dictionary<string, string> groups = new Dictionary<string, string>();
                        // Internal or deleted departments are skipped along with all their groups,
                        // and internal or deleted groups are skipped within kept departments. Each
                        // label reads Department - Group, with both parts translated.
                        foreach (var d in DepartmentCache.GetAll(false))
                        {
                            if (d.IsInternal || d.IsDeleted)
                                continue;
                            foreach (var g in GroupCache.GetByDepartment(d.DepartmentID, false))
                            {
                                if (g.IsInternal || g.IsDeleted)
                                    continue;
                                groups[string.Format("{0} - {1}", TranslationHelper.GetTranslation(d.DisplayName), TranslationHelper.GetTranslation(g.GroupName))] = g.GroupID.ToString();
                            }
                        }
                        return groups;

                    case "departments":
                        Dictionary<string, string> departments = new Dictionary<string, string>();
                        var deptList = DepartmentCache.GetAll(false);
                        foreach (var d in deptList)
                        {
                            if (d.IsInternal || d.IsDeleted)
                                continue;
                            departments[string.Format("{0}", TranslationHelper.GetTranslation(d.DisplayName))] = d.DepartmentID.ToString();
                        }
                        return departments;

                    case "kbfolder":
                        Dictionary<string, string> kb = new Dictionary<string, string>();
                        // FillKBCategories clears the dictionary and fills it with indented
                        // category names mapped to category IDs as text.
                        FillKBCategories(kb);
                        return kb;

                    case "trackingstatuses":
                        Dictionary<string, string> trackingItems = new Dictionary<string, string>();
                        // Values are the enum member names as text, for example Active, not their
                        // numeric values.
                        trackingItems[GlobalStrings.Active] = UserTrackingItem.TrackingState.Active.ToString();
                        trackingItems[GlobalStrings.Pending] = UserTrackingItem.TrackingState.Pending.ToString();
                        trackingItems[GlobalStrings.Removed] = UserTrackingItem.TrackingState.Removed.ToString();
                        return trackingItems;

                    case "agentingroups":
                        Dictionary<string, string> agingroups = new Dictionary<string, string>();
                        // Lists only the groups the current user belongs to, looking up each
                        // group's department to build the Department - Group label. A group or
                        // department missing from its cache throws, and the catch returns an empty
                        // string for the whole result.
                        List<UserInGroupEntity> grps = UserInGroupCache.GetByUserID(UserHelper.GetAvailableUser().UserID);
                        foreach (var grp in grps)
                        {
                            GroupEntity g = GroupCache.Get(grp.GroupID);
                            DepartmentEntity d = DepartmentCache.Get(g.DepartmentID);
                            agingroups[TranslationHelper.GetTranslation(d.DisplayName) + " - " + TranslationHelper.GetTranslation(g.GroupName)] = g.GroupID.ToString();
                        }
                        return agingroups;

                    case "chatstatus":
                        Dictionary<string, string> chatItems = new Dictionary<string, string>();
                        chatItems[GlobalStrings.None] = UserTrackingItem.ChatInviteState.None.ToString();
                        // The Active label maps to the Accepted invite state.
                        chatItems[GlobalStrings.Active] = UserTrackingItem.ChatInviteState.Accepted.ToString();
                        chatItems[GlobalStrings.Ignored] = UserTrackingItem.ChatInviteState.Ignored.ToString();
                        chatItems[GlobalStrings.Rejected] = UserTrackingItem.ChatInviteState.Rejected.ToString();
                        chatItems[GlobalStrings.Sent] = UserTrackingItem.ChatInviteState.Sent.ToString();
                        return chatItems;

                    case "alertprofiles":
                        Dictionary<string, string> alertProfs = new Dictionary<string, string>();
                        // At system level, the profiles stored with a null user ID are listed.
                        // Otherwise the management user's profiles are listed, not those of the
                        // available user used in the cases above.
                        List<EventProfileEntity> userAlertProfiles = systemLevel ?
                            EventProfileEntity.GetByUserID(null) :
                            EventProfileEntity.GetByUserID(UserHelper.ManagementUser.UserID);

                        foreach (var profile in userAlertProfiles)
                        {
                            alertProfs[profile.NameWithDefault] = profile.EventProfileID.ToString();
                        }
                        return alertProfs;

                    default:
                        return "";
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Gets the name of the alert profile
        /// </summary>
        /// <param name="p"></param>
        /// <param name="domainLevel"></param>
        /// <param name="systemLevel"></param>
        /// <returns></returns>
        public static string GetAlertProfile(string p, bool domainLevel, bool systemLevel)
        {
            try
            {
                string name = "";
                int id = 0;
                // A value that does not parse leaves id at 0. A profile that is not found leaves
                // the name empty.
                Int32.TryParse(p, out id);
                EventProfileEntity entity = EventProfileEntity.Get(id);
                if (entity != null)
                    name = entity.NameWithDefault;

                return name;
            }
            catch
            {
                // Only an exception thrown during the lookup returns the raw input in place of a
                // name.
                return p;
            }
        }

        /// <summary>
        /// Sets the actions to the correct functions.  The function should take a list of action inputs and a list of event arguments.
        /// </summary>
        public static void SetupEventActions()
        {
            // Each += adds another subscription. Calling this method twice makes every action run
            // twice per event, so it should be called once.
            EventActions.DebugPrintEvent += new ActionEvent(EventActionHelper.DebugPrintAction);
            EventActions.AlertEvent += new ActionEvent(EventActionHelper.AlertAction);
            EventActions.AlertUserEvent += new ActionEvent(EventActionHelper.AlertUserAction);
            EventActions.LogEvent += new ActionEvent(EventActionHelper.LogAction);
            EventActions.EmailEvent += new ActionEvent(EventActionHelper.EmailAction);
            EventActions.TicketSetPriorityEvent += new ActionEvent(EventActionHelper.TicketSetPriorityAction);
            EventActions.TicketSetStatusEvent += new ActionEvent(EventActionHelper.TicketSetStatusAction);
            EventActions.TicketTransferEvent += new ActionEvent(EventActionHelper.TicketTransferAction);
            EventActions.TicketSendReplyEmailEvent += new ActionEvent(EventActionHelper.TicketSendReplyEmailAction);
            EventActions.KBSetItemPropertiesEvent += new ActionEvent(EventActionHelper.KBSetItemPropertiesAction);
            EventActions.WhosOnPurgeFromListEvent += new ActionEvent(EventActionHelper.WhosOnPurgeFromListAction);
            EventActions.WhosOnRemoveFromListEvent += new ActionEvent(EventActionHelper.WhosOnRemoveFromListAction);
            EventActions.WhosOnSendChatInviteEvent += new ActionEvent(EventActionHelper.WhosOnSendChatInviteAction);
            EventActions.WhosOnForceChatEvent += new ActionEvent(EventActionHelper.WhosOnForceChatAction);
            EventActions.SurveyOfferSurveyEvent += new ActionEvent(EventActionHelper.SurveyOfferSurveyAction);
            EventActions.SurveyOfferWhosOnSurveyEvent += new ActionEvent(EventActionHelper.SurveyOfferWhosOnSurveyEvent);
        }

        private static bool SurveyOfferWhosOnSurveyEvent(int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            // Without enterprise licensing the action reports false before any input is read.
            if (!Licensing.HasEnterpriseFunctionality)
                return false;

            string visitorId = "";
            UserTrackingParameters inviteParams = new UserTrackingParameters();
            // Runs the link rewrite, requires the surveymessage input and fills visitorId and
            // inviteParams. It returns false when the message, the visitor ID or the parameters
            // are missing.
            bool success = GetWhosOnSurveyInputs(ref visitorId, ref inviteParams, eventType, inputs, arguments, hook);

            if (success == false)
                return false;

            int surveyDefinitionId = 0;
            // The last Survey input wins. A value that does not parse sets the ID to 0 rather than
            // keeping an earlier one.
            foreach (ActionInput input in inputs)
            {
                if (input.Key == "Survey")
                    Int32.TryParse(input.Value, out surveyDefinitionId);
            }

            Guid guid;
            bool isDisabled;
            // The factory returns the survey URL for this visitor and reports whether the survey
            // is disabled; a disabled survey ends the action with false.
            var surveyPath = SurveyOfferFactory.GetSurveyUrlForWhosOn(visitorId, surveyDefinitionId, out guid, out isDisabled);
            if (isDisabled)
                return false;
            
            inviteParams.TrackingID = visitorId;
            inviteParams.SurveyUrl = surveyPath;
            // Records an OfferSurvey action for the visitor, with the survey URL carried in the
            // invite parameters.
            UserTrackingItemList.SetAction(visitorId, (int)MRS.HelperClasses.HTTPHandlers.SiteTrackingHandler.ImgHeightActions.OfferSurvey, inviteParams);
            // Setting the seen-automated-chat flag makes later invite and force-chat actions for
            // this visitor return false.
            UserTrackingItemList.ToggleSeenAutomatedChat(visitorId, true);
            return true;
        }

        /// <summary>
        /// Run inputs and arguments through these functions to make sure the arguments and inputs propogate counting with any external settings.
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="inputs"></param>
        /// <param name="arguments"></param>
        /// <param name="hook"></param>
        public static void AddWebSpecificArguments(int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            // Event types 501000 to 501999 are knowledge base events. Placeholders are replaced
            // inside every input value in place, so the rewritten text stays on the ActionInput
            // objects and a later call finds nothing left to replace.
            if (eventType >= 501000 && eventType < 502000) //knowledgebase
            {
                int kbarticleid = 0, categoryid = 0;
                string title = "";
                foreach (var arg in arguments)
                {
                    if (arg.Key == "kbarticleid")
                        Int32.TryParse(arg.GetValue(), out kbarticleid);
                    if (arg.Key == "kbtitle")
                        title = arg.GetValue();
                    if (arg.Key == "kbfolderid")
                        Int32.TryParse(arg.GetValue(), out categoryid);
                }
                // Without a nonzero article ID the placeholders stay in the text unchanged. A
                // missing folder argument leaves categoryid=0 in the admin link.
                if (kbarticleid != 0)
                {
                    foreach (var input in inputs)
                    {
                        // HttpAbsolutePath is preferred. FullWebPath is used only when
                        // HttpAbsolutePath is empty.
                        var path = GlobalSettings.Settings.HttpAbsolutePath;
                        if (string.IsNullOrEmpty(path))
                            path = GlobalSettings.Settings.FullWebPath;
                        // Example: article 42 in folder 7 turns #adminhyperlink# into the base
                        // path joined with Content/frmKBArticle.aspx?articleid=42&categoryid=7.
                        input.Value = input.Value.Replace("#adminhyperlink#", WebPath.Combine(path,
                            string.Format("Content/frmKBArticle.aspx?articleid={0}&categoryid={1}", kbarticleid, categoryid)));

                        // #viewhyperlink# becomes the public article URL, built from the article
                        // ID and title and joined to the same base path.
                        input.Value = input.Value.Replace("#viewhyperlink#", WebPath.Combine(path, UrlFactory.KBArticlePageNoVR(kbarticleid, title)));
                    }
                }
            }
            // Event types 502000 to 502999 are ticket events, and only #adminhyperlink# is
            // replaced here. A #viewhyperlink# placeholder in a ticket event stays as typed.
            if (eventType >= 502000 && eventType < 503000) //tickets
            {
                int ticketid = 0;
                // There is no break in this loop, so when several ticketid arguments exist the
                // last one wins.
                foreach (var arg in arguments)
                {
                    if (arg.Key == "ticketid")
                        Int32.TryParse(arg.GetValue(), out ticketid);
                }
                if (ticketid != 0)
                {
                    foreach (var input in inputs)
                    {
                        var path = GlobalSettings.Settings.HttpAbsolutePath;
                        if (string.IsNullOrEmpty(path))
                            path = GlobalSettings.Settings.FullWebPath;
                        // Example: ticket 15 gives Tickets/frmTicket.aspx?ticketid=15&popup=true
                        // under the base path.
                        input.Value = input.Value.Replace("#adminhyperlink#", WebPath.Combine(path,
                           string.Format("Tickets/frmTicket.aspx?ticketid={0}&popup=true", ticketid)));
                    }
                }
            }
        }
        /// <summary>
        /// Writes the event to debug
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="inputs"></param>
        /// <param name="arguments"></param>
        /// <param name="hook"></param>
        /// <returns></returns>
        public static bool DebugPrintAction(int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            // The link rewrite runs first, so the printed inputs show their final text.
            AddWebSpecificArguments(eventType, inputs, arguments, hook);

            // Writes to the process console: one line for the event type, then one line per input
            // and per argument using their ToString. It always returns true.
            System.Console.WriteLine("Event occured: " + eventType.ToString());
            foreach (ActionInput input in inputs)
            {
                System.Console.WriteLine(input);
            }
            foreach (EventArgument arg in arguments)
            {
                System.Console.WriteLine(arg);
            }
            
            return true;
        }

        /// <summary>
        /// Logs when an event occurs
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="inputs"></param>
        /// <param name="arguments"></param>
        /// <param name="hook"></param>
        /// <returns></returns>
        public static bool LogAction(int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            AddWebSpecificArguments(eventType, inputs, arguments, hook);

            // An auto-date value that does not parse as a boolean, including a missing one, means
            // false.
            string logFileName = ActionInput.GetValue(inputs, "logfilename");
            string logMessage = ActionInput.GetValue(inputs, "logmessage");
            string logAutoDate = ActionInput.GetValue(inputs, "logfilenameautodate");
            bool autoDate = false;
            bool.TryParse(logAutoDate, out autoDate);

            // Keeping only the file name part drops any directory in the input, so the file lands
            // in the site's log directory; logs/x.txt becomes x.txt. A null or empty name becomes
            // Events.log.
            logFileName = Path.GetFileName(logFileName);
            if (string.IsNullOrEmpty(logFileName))
                logFileName = "Events.log";
            var ext = Path.GetExtension(logFileName).ToLowerInvariant();
            // Only .log and .txt extensions are kept, compared case-insensitively. Any other name
            // gets .log appended, so audit becomes audit.log and data.csv becomes data.csv.log.
            if (ext != ".log" && ext != ".txt")
                logFileName += ".log";

            string text;
            if (autoDate)
            {
                DateTime now = DateTime.Now;
                // With auto-date, the local date in yyyy.MM.dd form goes before the name, giving
                // one file per day.
                logFileName = now.ToString("yyyy.MM.dd") + "-" + logFileName;
            }

            // A dated file needs only the time on each line. An undated file gets the full date
            // and a 12-hour time with AM/PM, both in invariant format.
            if (autoDate)
            {
                text = String.Format("{0} {1}\r\n", DateTime.Now.ToString("HH:mm:ss", DateTimeFormatInfo.InvariantInfo), logMessage);
            }
            else
            {
                text = String.Format("[{0}] {1}\r\n", DateTime.Now.ToString("yyyy-MM-dd h:mm:ss tt", DateTimeFormatInfo.InvariantInfo), logMessage);
            }

            try
            {
                // Any write failure, such as a missing log directory, is swallowed, and the action
                // still reports true.
                lock (loglocker)
                    File.AppendAllText(Path.Combine(GlobalSettings.DynamicSiteInfo.LogDirectory, logFileName), text);
            }
            catch { }

            return true;
        }

        /// <summary>
        /// Sends an email when an event occurs
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="inputs"></param>
        /// <param name="arguments"></param>
        /// <param name="hook"></param>
        /// <returns></returns>
        public static bool EmailAction(int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            AddWebSpecificArguments(eventType, inputs, arguments, hook);

            string from = ActionInput.GetValue(inputs, "emailfrom");
            string to = "";
            // Addresses are pulled out of the emailto input by regex and joined with semicolons. A
            // null result leaves the recipient list empty.
            var toCollection = EmailParser.GetEmailAddressesWithRegex(ActionInput.GetValue(inputs, "emailto"));
            if (toCollection != null)
                to = string.Join(";", toCollection.ToArray());
            string subject = ActionInput.GetValue(inputs, "emailsubject");
            string body = ActionInput.GetValue(inputs, "emailbody");
            bool html = (ActionInput.GetValue(inputs, "bodytype") == "html");
            AlternateView av = null;
            MailMessage msg = null;
            MemoryStream stream = null;
            to = MailHelper.FormatEmailAddresses(to);
            // With no usable recipient, no message is built and the action returns false.
            if (String.IsNullOrEmpty(to))
                return false;

            try
            {
                msg = new MailMessage();
                msg.To.Add(MailHelper.FormatEmailAddresses(to));
                msg.From = new MailAddress(from);
                // Each message gets a fresh Message-ID made from a new Guid without dashes.
                msg.Headers["Message-ID"] = string.Format("<{0}{1}>", Guid.NewGuid().ToString("n"), "@BridaNix");
                // The main body is always plain text. HTML, when chosen, travels as an alternate
                // view.
                msg.IsBodyHtml = false;
                // The configured encoding applies to the subject, the body and the HTML view
                // alike.
                Encoding enc = GlobalSettings.Settings.EmailTextEncoding;
                msg.SubjectEncoding = enc;
                msg.Subject = subject;
                msg.BodyEncoding = enc;
                msg.Body = body;
                // The custom headers carry the recipient string and the Alert message type along
                // with the message.
                msg.Headers.Add("x-st-recipients", to);
                msg.Headers.Add("x-st-messagetype", MessageType.Alert.ToString());
                if (html)
                {
                    try
                    {
                        // The plain body becomes a text rendering of the HTML, and the original
                        // HTML is encoded into a quoted-printable text/html view. If a step here
                        // throws, the message is still sent as far as it was built, for example
                        // with the raw HTML as its plain body when the conversion itself fails.
                        msg.Body = HtmlConverter.EmbeddableHtmlToPlainTextWithAConvert(body);
                        stream = new MemoryStream(enc.GetBytes(body), false);
                        av = new AlternateView(stream, "text/html")
                        {
                            ContentType = { CharSet = enc.BodyName },
                            TransferEncoding = TransferEncoding.QuotedPrintable
                        };
                        msg.AlternateViews.Add(av);
                    }
                    catch { }
                }
                // With a pickup directory the client opens no connection; Send writes the message
                // as a file into the outgoing spool directory.
                SmtpClient client = new SmtpClient()
                {
                    DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory,
                    PickupDirectoryLocation = GlobalSettings.DynamicSiteInfo.SpoolDirectoryOut
                };
                client.Send(msg);
            }
            catch
            {
                // Any failure, such as a from address that cannot be parsed, returns false.
                return false;
            }
            finally
            {
                // The view, the message and the stream are released on every path, whether the
                // send succeeded or failed.
                if (av != null)
                    av.Dispose();
                if (msg != null)
                    msg.Dispose();
                if (stream != null)
                    stream.Dispose();
            }
            return true;
        }

        /// <summary>
        /// Sends an alert when an event occurs
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="inputs"></param>
        /// <param name="arguments"></param>
        /// <param name="hook"></param>
        /// <returns></returns>
        public static bool AlertAction(int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            AddWebSpecificArguments(eventType, inputs, arguments, hook);

            try
            {

                // An empty alertowner selects the profiles stored with a null user ID. A value
                // that is not a number ends the action with false.
                var userString = ActionInput.GetValue(inputs, "alertowner");
                int? userId;
                if (string.IsNullOrEmpty(userString))
                    userId = null;
                else
                {
                    int parsedId;
                    if (!Int32.TryParse(userString, out parsedId))
                        return false;
                    userId = parsedId;
                }

                //We try to get the profile id and get the profile.  If we can't we try to use the default one.
                var userProfiles = EventProfileEntity.GetByUserID(userId);
                EventProfileEntity profile = null;
                // The alertprofileguid input is compared with each profile's ID as text, so it
                // must match the ID's ToString form exactly.
                var profileGuid = ActionInput.GetValue(inputs, "alertprofileguid");
                if (!string.IsNullOrEmpty(profileGuid))
                {
                    foreach (var profileEntity in userProfiles)
                    {
                        if (profileEntity.EventProfileID.ToString() != profileGuid)
                            continue;
                        profile = profileEntity;
                        break;
                    }
                }
                if (profile == null)   //If the profile guid doesn't exist, grabs the default profile
                {
                    foreach (var profileEntity in userProfiles)
                    {
                        if (!profileEntity.IsDefaultProfile)
                            continue;
                        profile = profileEntity;
                        break;
                    }
                }
                // A user with neither the named profile nor a default one gets no alert, and the
                // action reports false.
                if (profile == null)
                    return false;

                string from = ActionInput.GetValue(inputs, "alertfrom");
                string subject = ActionInput.GetValue(inputs, "alertsubject");
                string body = ActionInput.GetValue(inputs, "alertbody");
                string shortBody = ActionInput.GetValue(inputs, "alertshortbody");
                // Each channel is chosen by its own flag on the profile, so one event can produce
                // a popup reminder, an email and an SMS together.
                if (profile.DoPopup)
                {
                    // The reminder starts unsnoozed, is stamped with the current UTC time and
                    // belongs to the same user ID, which may be null.
                    var reminder = new EventReminderEntity()
                    {
                        UserID = userId,
                        BodyText = body,
                        SnoozeTimeUTC = null,
                        Subject = subject,
                        TimeOccurredUTC = DateTime.UtcNow
                    };
                    reminder.Save();
                }
                if (profile.DoEmail)
                    MailHelper.AddMessageToSpool("", "", null, profile.EmailAddress, from, subject, string.Empty, string.Empty, body, false, new TicketAttachmentEntity[] { }, MessageType.Alert);
                // The SMS goes through the same mail spool to the profile's SMS address, carrying
                // the short body instead of the full one.
                if (profile.DoSms)
                    MailHelper.AddMessageToSpool("", "", null, profile.SmsAddress, from, subject, string.Empty, string.Empty, shortBody, false, new TicketAttachmentEntity[] { }, MessageType.Alert);
                return true;
            }
            catch
            {
                // A failure after the reminder was saved or an email was spooled still returns
                // false, and the work already done is kept.
                return false;
            }
        }

        /// <summary>
        /// Sends an alert when an event occurs, should deal with agents and not managers
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="inputs"></param>
        /// <param name="arguments"></param>
        /// <param name="hook"></param>
        /// <returns></returns>
        public static bool AlertUserAction(int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            AddWebSpecificArguments(eventType, inputs, arguments, hook);

            try
            {

                // Owner parsing matches AlertAction. No alertprofileguid is read here, so only the
                // owner's default profile can be used.
                var userString = ActionInput.GetValue(inputs, "alertowner");
                int? userId;
                if (string.IsNullOrEmpty(userString))
                    userId = null;
                else
                {
                    int parsedId;
                    if (!Int32.TryParse(userString, out parsedId))
                        return false;
                    userId = parsedId;
                }

                //We use the default profile of the user.
                var userProfiles = EventProfileEntity.GetByUserID(userId);
                EventProfileEntity profile = null;
                foreach (var profileEntity in userProfiles)
                {
                    if (!profileEntity.IsDefaultProfile)
                        continue;
                    profile = profileEntity;
                    break;
                }
                if (profile == null)
                    return false;

                string from = ActionInput.GetValue(inputs, "alertfrom");
                string subject = ActionInput.GetValue(inputs, "alertsubject");
                string body = ActionInput.GetValue(inputs, "alertbody");
                string shortBody = ActionInput.GetValue(inputs, "alertshortbody");
                // Delivery matches AlertAction: a popup reminder, an email with the full body, and
                // an SMS with the short body, each chosen by its profile flag.
                if (profile.DoPopup)
                {
                    var reminder = new EventReminderEntity()
                    {
                        UserID = userId,
                        BodyText = body,
                        SnoozeTimeUTC = null,
                        Subject = subject,
                        TimeOccurredUTC = DateTime.UtcNow
                    };
                    reminder.Save();
                }
                if (profile.DoEmail)
                    MailHelper.AddMessageToSpool("", "", null, profile.EmailAddress, from, subject, string.Empty, string.Empty, body, false, new TicketAttachmentEntity[] { }, MessageType.Alert);
                if (profile.DoSms)
                    MailHelper.AddMessageToSpool("", "", null, profile.SmsAddress, from, subject, string.Empty, string.Empty, shortBody, false, new TicketAttachmentEntity[] { }, MessageType.Alert);
                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Changes the priority of a ticket when the event occurs
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="inputs"></param>
        /// <param name="arguments"></param>
        /// <param name="hook"></param>
        /// <returns></returns>
        public static bool TicketSetPriorityAction(int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            AddWebSpecificArguments(eventType, inputs, arguments, hook);

            int pid;

            // A missing newpriority input becomes an empty string, which fails to parse and stops
            // the action with false.
            if (!Int32.TryParse(ActionInput.GetValue(inputs, "newpriority") ?? "", out pid))
                return false;

            int tid = 0;

            // Only the first ticketid argument is used. A value that does not parse leaves tid at
            // 0, which stops the action.
            foreach (var arg in arguments)
            {
                if (arg.Key != "ticketid")
                    continue;
                Int32.TryParse(arg.GetValue(), out tid);
                break;
            }

            if (tid == 0)
                return false;

            TicketEntity te = TicketEntity.Get(tid);
            te.TicketPriorityID = pid;
            // Changes are saved as the queue user by a background process, so they show as
            // automated rather than made by an agent.
            te.Save(UserEntity.User_Queue, InterfaceUsedTypes.BackgroundProcess);
            
            return true;
        }

        /// <summary>
        /// Changes the status of a ticket when the event occurs
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="inputs"></param>
        /// <param name="arguments"></param>
        /// <param name="hook"></param>
        /// <returns></returns>
        public static bool TicketSetStatusAction(int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            AddWebSpecificArguments(eventType, inputs, arguments, hook);

            int sid;

            // The same input and argument rules as the priority action apply, with newstatus in
            // place of newpriority.
            if (!Int32.TryParse(ActionInput.GetValue(inputs, "newstatus") ?? "", out sid))
                return false;

            int tid = 0;

            foreach (var arg in arguments)
            {
                if (arg.Key != "ticketid")
                    continue;
                Int32.TryParse(arg.GetValue(), out tid);
                break;
            }

            if (tid == 0)
                return false;

            TicketEntity te = TicketEntity.Get(tid);
            te.TicketStatusID = sid;
            // Saved as the queue user through the background-process interface, like the priority
            // change.
            te.Save(UserEntity.User_Queue, InterfaceUsedTypes.BackgroundProcess);
            // The debug line names the ticket number, the new status's display name, and the
            // hook's name, owner and Guid, with system written for a hook that has no owner. It is
            // written only after the save.
            TicketDebugLog.Append("Ticket status changed through event - ticket number {0} - new status {1}, event {2} owned by {3} ({4})",
                te.TicketNumber,
                TicketStatusCache.Get(sid).DisplayName,
                hook.Name,
                hook.Owner ?? "system",
                hook.Guid);

            return true;
        }

        /// <summary>
        /// Transfers a ticket to a different group or agent
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="inputs"></param>
        /// <param name="arguments"></param>
        /// <param name="hook"></param>
        /// <returns></returns>
        public static bool TicketTransferAction(int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            AddWebSpecificArguments(eventType, inputs, arguments, hook);

            int gid, uid;
            int tid = 0;

            // A group or agent input that is missing or does not parse leaves that ID at 0.
            Int32.TryParse(ActionInput.GetValue(inputs, "newgroupid"), out gid);
            Int32.TryParse(ActionInput.GetValue(inputs, "newagentid"), out uid);

            // There is no break here, so the last ticketid argument wins.
            foreach (var arg in arguments)
            {
                if (arg.Key != "ticketid")
                    continue;
                Int32.TryParse(arg.GetValue(), out tid);
            }

            // A group and a ticket are required; the agent is optional.
            if (gid == 0 || tid == 0)
                return false;

            // With no agent given, the ticket is assigned to the queue user within the target
            // group.
            if (uid == 0)
                uid = UserEntity.User_Queue;

            // The department is derived from the group, so the transfer always targets the group's
            // own department.
            DepartmentEntity de = DepartmentCache.GetByGroup(gid);
            TicketEntity te = TicketEntity.Get(tid);
            if (te == null || de == null)
                return false;

            // The transfer is recorded as made by the queue user through the background-process
            // interface.
            TicketAssignments.TransferTicket(te, UserEntity.User_Queue, de.DepartmentID, gid, uid, BridaNix.Data.HelperClasses.InterfaceUsedTypes.BackgroundProcess, null);
            return true;
        }

        /// <summary>
        /// Sends a reply email configured by the email management for which action it does
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="inputs"></param>
        /// <param name="arguments"></param>
        /// <param name="hook"></param>
        /// <returns></returns>
        public static bool TicketSendReplyEmailAction(int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            AddWebSpecificArguments(eventType, inputs, arguments, hook);

            int did = 0, tid = 0;
            //The update method is: none/includeconvo/includeconvoidle
            string ticketUpdateMethod = ActionInput.GetValue(inputs, "ticketupdatemethod");
            // An empty method counts as includeconvo, so the reply joins the conversation unless
            // none or another value is chosen. includeconvoidle also adds the reply and restarts
            // the idle clock.
            bool includeInConvo = ticketUpdateMethod.EqualsInvariant("includeconvo") || ticketUpdateMethod.EqualsInvariant("includeconvoidle") || ticketUpdateMethod.IsNullOrEmpty();
            bool includeInConvoIdle = ticketUpdateMethod.EqualsInvariant("includeconvoidle");

            // Both departmentid and ticketid must be present and nonzero. For a repeated key the
            // last one wins.
            foreach (var arg in arguments)
            {
                if (arg.Key == "departmentid")
                    Int32.TryParse(arg.GetValue(), out did);
                if (arg.Key == "ticketid")
                    Int32.TryParse(arg.GetValue(), out tid);
            }

            if (did == 0 || tid == 0)
                return false;

            DepartmentEntity de = DepartmentCache.Get(did);
            TicketEntity te = TicketEntity.Get(tid);
            if (te == null || de == null)
                return false;

            // The sender address comes from the SMTP account of the department named in the
            // arguments, not from the ticket.
            SmtpAccountEntity sae = SmtpAccountEntity.Get(de.SmtpAccountID);
            if (sae == null)
                return false;

            string from = sae.FromAddress;
            string to = "";
            // Recipients come from the ticket's customer email field, parsed by regex and joined
            // with semicolons.
            var toCollection = EmailParser.GetEmailAddressesWithRegex(te.CustomerEmailAddress);
            if (toCollection != null)
                to = string.Join(";", toCollection.ToArray());

            // Example: ticket number 1001 gives re: [1001] followed by the ticket subject as
            // StripDownEmailSubject returns it.
            string subject = string.Format("re: [{0}] {1}", te.TicketNumber, TicketHelperFunctions.StripDownEmailSubject(te.Subject, true));
            string body = ActionInput.GetValue(inputs, "emailbody");
            bool html = (ActionInput.GetValue(inputs, "bodytype") == "html");
            AlternateView av = null;
            MailMessage msg = null;
            MemoryStream stream = null;
            TicketMessageEntity email = null;

            // The conversation copy is saved and marked Delivered before the mail is even built.
            // If sending fails later, the catch below marks it failed; the reply count stays
            // raised, as for a reply whose delivery fails.
            if (includeInConvo)
            {
                //Add to ticket.
                email = new TicketMessageEntity()
                {
                    BodyHtml = body,
                    BodyText = html ? HtmlConverter.HtmlToPlainText(body) : body,
                    CcAddresses = string.Empty,
                    DateReceivedUTC = DateTime.UtcNow,
                    ToCustomer = true,
                    UserID_From = UserEntity.User_Queue,
                    TicketID = te.TicketID,
                    Subject = subject,
                    FromAddress = from,
                    ToAddress = to,
                    IsFirstMessageOfTicket = false,
                    DeliveryStatus = (int)Email.MessageDeliveryStatus.Success,
                    MessageDirection = TicketMessageEntity.Direction_ToCustomer
                };
                // BodyHtml receives the body as typed, even for a plain-text body. BodyText
                // converts HTML only when html was chosen.
                email.Save(UserEntity.User_Queue, InterfaceUsedTypes.BackgroundProcess);

                // Each reply added to the conversation raises the outgoing reply count by one and
                // saves the ticket. The none method changes neither.
                te.ReplyCountOut += 1;
                if (includeInConvoIdle)
                {
                    // Only includeconvoidle sets the idle start to now.
                    te.IdleStartTimeUTC = DateTime.UtcNow;
                }
                te.Save(UserEntity.User_Queue, InterfaceUsedTypes.BackgroundProcess);
            }

            try
            {
                msg = new MailMessage();
                // An empty recipient list is not rejected before this point. In that case the add
                // throws, the catch returns false, and the conversation copy above stays in place,
                // marked failed.
                msg.To.Add(MailHelper.FormatEmailAddresses(to));
                msg.From = new MailAddress(from);
                msg.Headers["Message-ID"] = string.Format("<{0}{1}>", Guid.NewGuid().ToString("n"), "@BridaNix");
                msg.IsBodyHtml = false;
                Encoding enc = GlobalSettings.Settings.EmailTextEncoding;
                msg.SubjectEncoding = enc;
                msg.Subject = subject;
                msg.BodyEncoding = enc;
                msg.Body = body;
                msg.Headers.Add("x-st-recipients", to);
                // Built the same way as in EmailAction, except that the message type header says
                // TicketReply.
                msg.Headers.Add("x-st-messagetype", MessageType.TicketReply.ToString());
                if (html)
                {
                    try
                    {
                        msg.Body = HtmlConverter.EmbeddableHtmlToPlainTextWithAConvert(body);
                        stream = new MemoryStream(enc.GetBytes(body), false);
                        av = new AlternateView(stream, "text/html")
                        {
                            ContentType = { CharSet = enc.BodyName },
                            TransferEncoding = TransferEncoding.QuotedPrintable
                        };
                        msg.AlternateViews.Add(av);
                    }
                    catch { }
                }
                SmtpClient client = new SmtpClient()
                {
                    DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory,
                    PickupDirectoryLocation = GlobalSettings.DynamicSiteInfo.SpoolDirectoryOut
                };
                // Send writes the message into the outgoing spool directory instead of connecting
                // to a server.
                client.Send(msg);
            }
            catch (Exception ex)
            {
                if (email != null)
                {
                    email.DeliveryStatus = (int)Email.MessageDeliveryStatus.Failed;
                    // The exception message is stored as the conversation entry's last delivery
                    // error.
                    email.LastDeliveryError = ex.Message;
                    email.Save(UserEntity.User_Queue, InterfaceUsedTypes.BackgroundProcess);
                }
                return false;
            }
            finally
            {
                if (av != null)
                    av.Dispose();
                if (msg != null)
                    msg.Dispose();
                if (stream != null)
                    stream.Dispose();
            }
            return true;
        }

        /// <summary>
        /// Sets the KB article properties
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="inputs"></param>
        /// <param name="arguments"></param>
        /// <param name="hook"></param>
        /// <returns></returns>
        public static bool KBSetItemPropertiesAction(int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            AddWebSpecificArguments(eventType, inputs, arguments, hook);

            bool boolParse;
            // null means the property is left as it is.
            bool? newDraft = null, newPrivate = null, newReview = null;

            // Only true or false parse, in any letter case. An empty, missing or other value means
            // no change, which matches the empty No change option of optionalbool.
            if (bool.TryParse(ActionInput.GetValue(inputs, "newdraft") ?? "", out boolParse))
                newDraft = boolParse;
            if (bool.TryParse(ActionInput.GetValue(inputs, "newprivate") ?? "", out boolParse))
                newPrivate = boolParse;
            if (bool.TryParse(ActionInput.GetValue(inputs, "newneedsreview") ?? "", out boolParse))
                newReview = boolParse;

            int id = 0;

            // Only the first kbarticleid argument is used, and a value that does not parse leaves
            // the ID at 0.
            foreach (var arg in arguments)
            {
                if (arg.Key != "kbarticleid")
                    continue;
                Int32.TryParse(arg.GetValue(), out id);
                break;
            }

            if (id == 0)
                return false;

            KbArticleEntity kb = KbArticleEntity.Get(id);
            if (newDraft != null)
                kb.IsDraft = newDraft.Value;
            if (newPrivate != null)
                kb.IsPrivate = newPrivate.Value;
            if (newReview != null)
                kb.IsFlaggedForReview = newReview.Value;
            // Saved as the queue user even when no property changed.
            kb.Save(UserEntity.User_Queue);
            return true;
        }

        /// <summary>
        /// Removes a Whos On chat from the list
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="inputs"></param>
        /// <param name="arguments"></param>
        /// <param name="hook"></param>
        /// <returns></returns>
        public static bool WhosOnPurgeFromListAction(int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            AddWebSpecificArguments(eventType, inputs, arguments, hook);

            string visitorId = "";
            foreach (var arg in arguments)
            {
                if (arg.Key != "visitorid")
                    continue;
                visitorId = arg.GetValue();
                break;
            }

            if (string.IsNullOrEmpty(visitorId))
                return false;

            // Drops the visitor's entry from the tracking list at once, whereas
            // WhosOnRemoveFromListAction only records an action for the visitor.
            UserTrackingItemList.Remove(visitorId);
            return true;
        }

        /// <summary>
        /// Removes a Whos On chat from the list
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="inputs"></param>
        /// <param name="arguments"></param>
        /// <param name="hook"></param>
        /// <returns></returns>
        public static bool WhosOnRemoveFromListAction(int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            AddWebSpecificArguments(eventType, inputs, arguments, hook);

            string visitorId = "";
            foreach (var arg in arguments)
            {
                if (arg.Key != "visitorid")
                    continue;
                visitorId = arg.GetValue();
                break;
            }

            if (string.IsNullOrEmpty(visitorId))
                return false;

            // Records a RemoveFromList action for the visitor; the entry itself is not deleted
            // here.
            UserTrackingItemList.SetAction(visitorId, (int)MRS.HelperClasses.HTTPHandlers.SiteTrackingHandler.ImgHeightActions.RemoveFromList);
            return true;
        }

        /// <summary>
        /// Sends a chat invite to a Whos On visitor
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="inputs"></param>
        /// <param name="arguments"></param>
        /// <param name="hook"></param>
        /// <returns></returns>
        public static bool WhosOnSendChatInviteAction(int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            string visitorId = "";
            UserTrackingParameters inviteParams = new UserTrackingParameters();
            // SendChatErrorCheck runs the link rewrite, picks an agent from the configured group
            // and fills visitorId and inviteParams.
            bool success = SendChatErrorCheck(ref visitorId, ref inviteParams, eventType, inputs, arguments, hook);

            // Both the tracking list's own sending check and the input check must pass.
            if (!UserTrackingItemList.IsSendingOk(visitorId) || !success)
                return false;

            // If this visitor has seen a automated chat we want to disregard that
            var seenAni = UserTrackingItemList.HasVisitorSeenAutomatedChat(visitorId);
            // Once the seen flag is set, by this action, the force-chat action or the survey
            // action, later automated invites for the visitor return false.
            if (seenAni)
                return false;
            
            inviteParams.TrackingID = visitorId;
            // Records an InviteChat action that carries the agent, group and message parameters.
            UserTrackingItemList.SetAction(visitorId, (int)MRS.HelperClasses.HTTPHandlers.SiteTrackingHandler.ImgHeightActions.InviteChat, inviteParams);
            UserTrackingItemList.ToggleSeenAutomatedChat(visitorId, true);
            return true;
        }

        /// <summary>
        /// Forces a chat with a whos on visitor to the agent
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="inputs"></param>
        /// <param name="arguments"></param>
        /// <param name="hook"></param>
        /// <returns></returns>
        public static bool WhosOnForceChatAction(int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            string visitorId = "";
            UserTrackingParameters inviteParams = new UserTrackingParameters();
            bool success = SendChatErrorCheck(ref visitorId, ref inviteParams, eventType, inputs, arguments, hook);

            if (!UserTrackingItemList.IsSendingOk(visitorId) || !success)
                return false;

            // If this visitor has seen a automated chat we want to disregard that
            var seenAni = UserTrackingItemList.HasVisitorSeenAutomatedChat(visitorId);
            if (seenAni)
                return false;

            inviteParams.TrackingID = visitorId;
            // Same flow as the invite, but the recorded action is ForceChat.
            UserTrackingItemList.SetAction(visitorId, (int)MRS.HelperClasses.HTTPHandlers.SiteTrackingHandler.ImgHeightActions.ForceChat, inviteParams);
            UserTrackingItemList.ToggleSeenAutomatedChat(visitorId, true);
            return true;
        }

        /// <summary>
        /// Sends survey offers to customers based on certain events
        /// </summary>
        /// <param name="eventType"></param>
        /// <param name="inputs"></param>
        /// <param name="arguments"></param>
        /// <param name="hook"></param>
        /// <returns></returns>
        public static bool SurveyOfferSurveyAction(int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            // Licensing is checked first. This action never runs the link rewrite.
            if (!Licensing.HasEnterpriseFunctionality)
                return false;
            int surveyDefinitionId = 0;
            foreach (ActionInput input in inputs)
            {
                // Int32.Parse throws on a value that is not a number. The last Survey input wins.
                if (input.Key == "Survey")
                    surveyDefinitionId = Int32.Parse(input.Value);
            }
            // Single requires each of these keys exactly once among the arguments and throws
            // otherwise. These lookups run even when no survey is configured.
            string ticketNumber = arguments.Single(a => a.Key == "ticketnumber").GetValue();
            var ticketId = Convert.ToInt32(arguments.Single(a => a.Key == "ticketid").GetValue());
            var email = arguments.Single(a => a.Key == "customeremail").GetValue();
            var departmentId = Convert.ToInt32(arguments.Single(a => a.Key == "departmentid").GetValue());
            var subject = arguments.Single(a => a.Key == "subject").GetValue();

            // A survey ID of 0 skips the offer but still reports true.
            if (surveyDefinitionId != 0)
            {
                bool alreadyOffered = false;
                var offeredUserContexts = SurveyOfferedUserContextEntity.GetByTicketID(ticketId);

                // Scans every offer context recorded for the ticket. Finding the same survey
                // definition in any of them ends the action with false, so a ticket is offered a
                // given survey only once.
                foreach (var offeredContext in offeredUserContexts)
                {
                    var surveysOffered = SurveyOfferedEntity.GetBySurveyOfferedUserContextID(offeredContext.SurveyOfferedUserContextID);
                    foreach (var surveyOffered in surveysOffered)
                    {
                        if (surveyOffered.SurveyDefinitionID == surveyDefinitionId)
                            alreadyOffered = true;
                        if (alreadyOffered)
                            break;
                    }
                    if (alreadyOffered)
                        break;
                }
                if (alreadyOffered)
                    return false;

                // Get the agent's information from that ticket
                var userId = 0;
                var ticketEnt = TicketEntity.Get(ticketId);
                // A ticket that cannot be loaded leaves the agent ID at 0 for the survey URL.
                if (ticketEnt != null)
                    userId = ticketEnt.UserID;

                // Get guid from survey offer provider
                Guid guid;    
                // The URL ties together the ticket, the customer email, the survey and the agent,
                // and SendSurveyOffer then sends it for the ticket.
                var surveyPath = SurveyOfferFactory.GetSurveyUrlForTicket(ticketId, email, surveyDefinitionId, userId, out guid);
                
                // Send survey offer
                BusinessLogic.UserEmails.SendSurveyOffer(ticketId, surveyPath);
            }

            return true;
        }

        private static bool GetWhosOnSurveyInputs(ref string visitorId, ref UserTrackingParameters inviteParams, int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            AddWebSpecificArguments(eventType, inputs, arguments, hook);
            string message = ActionInput.GetValue(inputs, "surveymessage");

            // Without the surveymessage input the check fails before the visitor is looked for.
            if (string.IsNullOrEmpty(message))
                return false;

            foreach (var arg in arguments)
            {
                if (arg.Key != "visitorid")
                    continue;
                visitorId = arg.GetValue();
                break;
            }

            // A survey offer names no agent or group; the parameters carry only the message. The
            // result is true only with a visitor ID and non-null parameters.
            inviteParams = UserTrackingItemList.GetInviteParam(null, null, message);
            return (!string.IsNullOrEmpty(visitorId) && inviteParams != null);
        }

        private static bool SendChatErrorCheck(ref string visitorId, ref UserTrackingParameters inviteParams, int eventType, List<ActionInput> inputs, List<EventArgument> arguments, EventHook hook)
        {
            AddWebSpecificArguments(eventType, inputs, arguments, hook);

            int groupId;
            // The groups input must hold a numeric group ID.
            if (!Int32.TryParse(ActionInput.GetValue(inputs, "groups") ?? "", out groupId))
                return false;
            string message = ActionInput.GetValue(inputs, "message");

            // verify the message exists first
            if (string.IsNullOrEmpty(message))
                return false;

            // Choose an agent to chat with this visitor
            UserEntity agent = ChatAssignments.GetBestAgent(groupId);

            // With no agent available the check fails before the group is even looked up.
            if (agent == null)
                return false;
            else
            {
                GroupEntity group = GroupCache.Get(groupId);
                if (group == null)
                    return false;

                // The invite parameters combine the chosen agent, the group and the message. The
                // first visitorid argument supplies the visitor.
                inviteParams = UserTrackingItemList.GetInviteParam(agent, group, message);

                foreach (var arg in arguments)
                {
                    if (arg.Key != "visitorid")
                        continue;
                    visitorId = arg.GetValue();
                    break;
                }

                return (!string.IsNullOrEmpty(visitorId) && inviteParams != null);
            }
        }
        /// <summary>
        /// Fills a dictionary of the knowledgebase categories
        /// </summary>
        /// <param name="dict"></param>
        public static void FillKBCategories(Dictionary<string, string> dict)
        {
            // Clearing first means the dictionary holds only the current tree. Top-level
            // categories are walked in order, each followed by its subtree.
            dict.Clear();
            var cats = KBCategoryWithChildren.GetHeirarchy();
            foreach (var cat in cats)
            {
                FillKBCategoryRecursive(dict, cat, 0);
            }
        }
        /// <summary>
        /// Recursive helper function for FillKBCategories
        /// </summary>
        /// <param name="dict"></param>
        /// <param name="cat"></param>
        /// <param name="level"></param>
        public static void FillKBCategoryRecursive(Dictionary<string, string> dict, KBCategoryWithChildren cat, int level)
        {
            string spaces = "";
            // Level 0 gets no indent. Level n gets the root indent string followed by n copies of
            // the level indent, so level 2 gives root, N, N.
            if (level > 0)
            {
                spaces = GlobalString("Special_IndentListLevelRoot");
                for (int i = 0; i < level; i++)
                {
                    spaces += GlobalString("Special_IndentListLevelN");
                }
            }
            // A space always separates indent and name, so even top-level keys start with a space.
            // Two categories with the same indented name share one key, and the one visited later
            // sets its ID.
            dict[spaces + " " + cat.CategoryName] = cat.KbCategoryID.ToString();
            foreach (var child in cat.Children)
            {
                // Children are visited right after their parent, depth first, one indent level
                // deeper.
                FillKBCategoryRecursive(dict, child, level + 1);
            }
        }
    }
}
