/*
 * Renders a read-only ticket summary: an HTML table of the ticket's fields followed by a static
 * grid of its history events. LoadData must run before rendering. It stores the ticket, builds the
 * HTML-encoded sender and involved-party strings, and binds the filtered event list to the grid.
 * Render then writes either a wait message or the table and the grid. Involved parties come from a
 * parameterized query over the ticket's messages. Each shown history row is linked to the next
 * shown row, so its Details column can leave out values that did not change.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.HyperControls;
using EvbeDex;
using EvbeDex.Common;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.HelperClasses;
using BridaNix.Data.Utilities;
using BridaNix.HelperClasses.Email;
using BridaNix.HelperClasses.Security;
using BridaNix.HelperClasses.Translation;
using BridaNix.MRS.HelperClasses;
using SpecialQueries = BridaNix.Data.SpecialQueries;
using PanelStrings = BridaNix.Data.Strings.UserControls.TicketControls.TicketDetailsPanel;

namespace BridaNix.MRS.UserControls.TicketControls
{
    public class TicketDetailsPanel : PlaceHolder
    {
        /// <summary>
        /// The label and value are inserted as given, so every caller must HTML-encode any free
        /// text before passing it in.
        /// </summary>
        private const string RowFormat = "<tr><td class='PreviewLabel'>{0}</td><td class='PreviewSetting'>{1}</td></tr>";

        protected HyperGrid HyperGrid1 = new HyperGrid();
        protected int AssociatedCalls;

        protected int AssociatedChats;

        protected DateTime OpenDateUTC = DateTime.MinValue;

        protected string InvolvedParties = "";
        protected bool IsLoaded;

        protected TicketEntity TheTicket;

        protected string TicketEmail = "";
        protected string TicketNumber = "";

        /// <summary>
        /// Builds the grid columns before the control loads; each column field name matches a
        /// gridItem property of the same name.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            // The panel rebuilds everything from LoadData on each request, so nothing is kept in
            // view state.
            EnableViewState = false;
            HyperGrid1.CssClass = "HyperGrid";
            HyperGrid1.IsStaticGrid = true;
            HyperGrid1.Columns = new List<HGDataColumn>
                                     {
                                         new HGDateTimeColumn("EventDateUTC", GlobalStrings.EventDate)
                                             {
                                                 // Short date then short time, shown in the
                                                 // management user's time zone.
                                                 DataFormatString = "{0:d} {0:t}",
                                                 TimeZone =
                                                     UserHelper.ManagementUser.TimeZone,
                                                 HorizontalAlign = HorizontalAlign.Left
                                             },
                                         new HGDataColumn("Description", GlobalStrings.Description),
                                         new HGDataColumn("Details", GlobalStrings.Details),
                                         new HGDataColumn("UserTakingAction", GlobalStrings.User)
                                             {DashOnEmpty = true, HorizontalAlign = HorizontalAlign.Center}
                                     };
            base.OnInit(e);
        }

        public void LoadData(TicketEntity ticket)
        {
            TheTicket = ticket;

            if (TheTicket != null)
            {
                TicketNumber = ticket.TicketNumber;
                // Stored already HTML-encoded, so Render writes TicketEmail without encoding it
                // again.
                TicketEmail = HttpUtility.HtmlEncode(EmailUtilities.CleanEmailAddress(MailHelper.FormatEmailAddresses(ticket.CustomerEmailAddress)));
                OpenDateUTC = ticket.DateOpenedUTC;
                InvolvedParties = GetInvolvedPartiesString(ticket.TicketID);

                // A ticket with no customer address falls back to the first sender found among its
                // messages.
                if (TicketEmail.Trim().Length == 0)
                {
                    SetTicketEmailToFirstInvolvedParty();
                }

                var htmls = new List<gridItem>();

                Dictionary<int, EventTypeEntity> types = EventTypeEntity.GetDictionary();

                // Only events passing ShouldShow reach the grid; the others are skipped.
                List<SpecialQueries.EventLogDetailQueries.EventLogDetailResult> list = SpecialQueries.EventLogDetailQueries.GetDetailsForTicket(ticket.TicketID);
                // Events come newest first, and prevItem only advances over events that are shown,
                // so each row is compared with the next visible row, the shown event before it.
                gridItem prevItem = null;
                foreach (SpecialQueries.EventLogDetailQueries.EventLogDetailResult ei in list)
                {
                    var item = new gridItem(ei, types);

                    if (item.ShouldShow)
                    {
                        htmls.Add(item);
                        
                        if (prevItem != null)
                            prevItem.LastItem = ei;
                        
                        prevItem = item;
                    }
                }

                // Binding happens here rather than at render time, so the grid rows exist before
                // Render calls the grid.
                HyperGrid1.QuickBind(htmls);
            }
            // Set only when there is a ticket. Otherwise Render shows the wait message and does not
            // read TheTicket.
            IsLoaded = TheTicket != null;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // Writes any child controls first; the summary markup follows them.
            base.Render(writer);

            if (!IsLoaded)
            {
                writer.WriteLine("<div class=\"NoItems\">{0}</div>", GlobalStrings.PleaseWaitForData);
                return;
            }

            writer.WriteLine("<div style=\"padding-bottom: 15px; padding-{0}: 15px;\">", UserHelper.IsRTL ? "right" : "left");
            writer.WriteLine("<table class='PreviewTable' cellpadding=\"3\" cellspacing=\"0\" border=\"0\">");
            WriteRow(writer, GlobalStrings.TicketNumber, TicketNumber);

            string departmentName = "";
            string groupName = "";
            // Brand is reached through the department, so a missing department also yields the NA
            // brand.
            DepartmentEntity department = DepartmentCache.Get(TheTicket.DepartmentID);
            BrandEntity brand = department != null ? BrandEntity.Get(department.BrandID) : null;
            GroupEntity group = GroupCache.Get(TheTicket.GroupID);

            if (department != null)
                departmentName = TranslationHelper.GetTranslation(department.DisplayName);
            if (group != null)
                groupName = TranslationHelper.GetTranslation(group.GroupName);

            WriteRow(writer, GlobalStrings.Brand, brand == null ? GlobalStrings.NA : TranslationHelper.GetTranslation(brand.BrandName));
            // Shown as "Department / Group"; a missing side is left empty, so a ticket with
            // neither shows " / ".
            WriteRow(writer, GlobalStrings.Group, string.Format("{0} / {1}", departmentName, groupName));

            // A null from GetSpecificAgent keeps the queue label for an unassigned ticket.
            string agentName = GlobalStrings.QueueUser;
            UserEntity agent = UserCache.GetSpecificAgent(TheTicket.UserID);
            if (agent != null)
                agentName = agent.DisplayName;

            WriteRow(writer, GlobalStrings.Agent, HttpUtility.HtmlEncode(agentName));
            WriteRow(writer, GlobalStrings.CustomerName, HttpUtility.HtmlEncode(TheTicket.CustomerName.ToStringOrNA()));
            WriteRow(writer, GlobalStrings.CustomerUsername, HttpUtility.HtmlEncode(TheTicket.CustomerUsername.ToStringOrNA()));
            // Already encoded in LoadData, either from the customer address or from the
            // involved-party list.
            WriteRow(writer, PanelStrings.StartedBy, TicketEmail);
            WriteRow(writer, GlobalStrings.Subject, HttpUtility.HtmlEncode(TheTicket.Subject));
            WriteRow(writer, GlobalStrings.Status, ResourceManager.GetGlobalResourceString(TicketStatusCache.Get(TheTicket.TicketStatusID).DisplayName));

            // The pinned row has an empty label cell, so it reads as a continuation of the status
            // row above.
            if (TheTicket.IsPinnedToAgent)
            {
                writer.WriteLine("<tr><td class='PreviewLabel'></td><td class='PreviewSetting'>{0}</td></tr>",
                                 string.Format(PanelStrings.PinnedTo, HttpUtility.HtmlEncode(UserCache.GetByUserID(TheTicket.UserID).DisplayName)));
            }

            WriteRow(writer, GlobalStrings.Priority, ResourceManager.GetGlobalResourceString(TicketPriorityCache.Get(TheTicket.TicketPriorityID).DisplayName));
            // OpenDateUTC is converted to the management user's time zone before the short date
            // and time are written.
            WriteRow(writer, PanelStrings.OpenDate, string.Format("{0:d} {0:t}", UserHelper.ManagementUser.TimeZone.ConvertFromUtc(OpenDateUTC)));

            // Each party is already encoded and ends with a <br /> tag, so they stack inside one
            // cell.
            if (!string.IsNullOrEmpty(InvolvedParties))
                WriteRow(writer, PanelStrings.InvolvedParties, InvolvedParties);

            // N0 formatting adds group separators and no decimals, for example 1234 becomes
            // "1,234" in an English culture.
            WriteRow(writer, PanelStrings.AssociatedChats, AssociatedChats.ToString("N0"));
            writer.WriteLine("</table>");
            writer.WriteLine("</div>");

            // The event grid is written after the table, below the closing div.
            HyperGrid1.RenderControl(writer);
        }

        static void WriteRow(HtmlTextWriter writer, string label, string value)
        {
            writer.WriteLine(RowFormat, label, value);
        }

        /// <summary>
        /// Wraps one event-log row for the grid, exposing the properties the grid columns read by
        /// name.
        /// </summary>
        class gridItem
        {
            private readonly Dictionary<int, EventTypeEntity> EventTypes;
            private readonly SpecialQueries.EventLogDetailQueries.EventLogDetailResult Item;

            /// <summary>
            /// Set by LoadData to the next shown event, the older one; it stays null for the last
            /// shown row.
            /// </summary>
            public SpecialQueries.EventLogDetailQueries.EventLogDetailResult LastItem;

            public gridItem(SpecialQueries.EventLogDetailQueries.EventLogDetailResult _e,
                            Dictionary<int, EventTypeEntity> _et)
            {
                Item = _e;
                EventTypes = _et;
            }

            public DateTime EventDateUTC
            {
                get { return Item.EventDateUTC; }
            }

            public string UserTakingAction
            {
                get { return Item.UserTakingActionUsername; }
            }

            /// <summary>
            /// Joins the non-empty values as ", x" pieces. An email, username, department, group,
            /// chat number, status or priority is left out when the linked event has the same raw
            /// value.
            /// </summary>
            public string Details
            {
                get
                {
                    var details = new StringBuilder();
                    if (!string.IsNullOrEmpty(Item.EmailAddress))
                    {
                        if (LastItem == null || LastItem.EmailAddress != Item.EmailAddress)
                            details.Append(", " + Item.EmailAddress);
                    }
                    if (!string.IsNullOrEmpty(Item.UserUsername))
                    {
                        if (LastItem == null || LastItem.UserUsername != Item.UserUsername)
                            details.Append(", " + Item.UserUsername);
                    }
                    if (!string.IsNullOrEmpty(Item.DepartmentText))
                    {
                        if (LastItem == null || LastItem.DepartmentText != Item.DepartmentText)
                            details.Append(", " + Item.DepartmentText);
                    }
                    if (!string.IsNullOrEmpty(Item.GroupText))
                    {
                        if (LastItem == null || LastItem.GroupText != Item.GroupText)
                            details.Append(", " + Item.GroupText);
                    }
                    if (!string.IsNullOrEmpty(Item.ChatNumber))
                    {
                        if (LastItem == null || LastItem.ChatNumber != Item.ChatNumber)
                            details.Append(", " + Item.ChatNumber);
                    }
                    if (!string.IsNullOrEmpty(Item.TicketStatusText))
                    {
                        if (LastItem == null || LastItem.TicketStatusText != Item.TicketStatusText)
                            details.Append(", " + ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(Item.TicketStatusText));
                    }
                    if (!string.IsNullOrEmpty(Item.TicketPriorityText))
                    {
                        if (LastItem == null || LastItem.TicketPriorityText != Item.TicketPriorityText)
                            details.Append(", " + ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(Item.TicketPriorityText));
                    }

                    // The interface label ignores LastItem, so it is added to every row with one
                    // of these interface types.
                    switch ((InterfaceUsedTypes)Item.InterfaceUsed)
                    {
                        case InterfaceUsedTypes.AgentHandoff:
                            details.Append(", " + GlobalStrings.Handoff);
                            break;
                        case InterfaceUsedTypes.AutomatedRebalancing:
                            details.Append(", " + GlobalStrings.Rebalancing);
                            break;
                        case InterfaceUsedTypes.UserWebInterface:
                        case InterfaceUsedTypes.AgentWebInterface:
                            details.Append(", " + GlobalStrings.WebInterface);
                            break;
                        case InterfaceUsedTypes.Email:
                            details.Append(", " + GlobalStrings.Email);
                            break;
                    }
                    // Strips the leading ", ". For example ", Sales, Email" becomes "Sales,
                    // Email"; an empty builder stays empty.
                    if (details.Length > 2)
                        details.Remove(0, 2);

                    return details.ToString();
                }
            }

            /// <summary>
            /// Indexing the dictionary throws KeyNotFoundException for an event type id it does not
            /// hold.
            /// </summary>
            public string Description
            {
                get { return ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(EventTypes[Item.EventTypeID].DisplayName); }
            }

            string EmailAddress
            {
                get { return HttpUtility.HtmlEncode(Item.EmailAddress); }
            }

            /// <summary>
            /// Shows ids 1200 to 1299 except 1207, plus 1106 and 1107. For example 1250 and 1106
            /// show, while 1207 and 1105 do not.
            /// </summary>
            public bool ShouldShow
            {
                get
                {
                    return
                        ((Item.EventTypeID >= 1200 && Item.EventTypeID < 1300)
                         || (Item.EventTypeID >= 1106 && Item.EventTypeID <= 1107))
                        && Item.EventTypeID != 1207;
                }
            }
        }

        protected static string GlobalString(string id)
        {
            return ResourceManager.GetGlobalResourceString(id);
        }

        /// <summary>
        /// InvolvedParties is an HTML-encoded list of addresses, each ending in &lt;br /&gt;.
        /// </summary>
        void SetTicketEmailToFirstInvolvedParty()
        {
            if (InvolvedParties.Length <= 0)
                return;

            TicketEmail = InvolvedParties;

            if (TicketEmail.IndexOf("<br />") > 0)
                TicketEmail = TicketEmail.Substring(0, TicketEmail.IndexOf("<br />"));
        }

        /// <summary>
        /// Encodes each party and appends it with a &lt;br /&gt; tag, skipping it when its
        /// lowercased encoded form already occurs anywhere in the text built so far.
        /// </summary>
        static string GetInvolvedPartiesString(int ticketID)
        {
            var result = new StringBuilder();
            foreach (string party in GetInvolvedPartiesForTicket(ticketID))
            {
                string party1 = HttpUtility.HtmlEncode(party);
                if (result.ToString().IndexOfInvariant(party1.ToLowerInvariant()) == -1)
                    result.AppendFormat("{0}<br />", party1);
            }
            return result.ToString();
        }

        /// <summary>
        /// Collects the distinct sender addresses of the ticket's messages in order received, so
        /// the first entry is the earliest sender.
        /// </summary>
        static List<string> GetInvolvedPartiesForTicket(int ticketID)
        {
            var result = new List<string>();
            // The table name and the direction value are formatted into the SQL text; the ticket
            // id goes through the @tid parameter.
            string sql = string.Format("select DateReceivedUTC, FromAddress from {0} where MessageDirection = {1}" +
                                       " and TicketID=@tid order by DateReceivedUTC", TicketMessageEntity.TableName, 0);
            SpecialQueries.QueryRunner.ExecuteReader(GetInvolvedPartiesForTicketWorker,
                                                              result,
                                                              sql,
                                                              new SqlParameter("@tid", ticketID)
                                                                );

            return result;
        }

        /// <summary>
        /// Handles one reader row; otherdata is the result list passed to ExecuteReader.
        /// </summary>
        private static void GetInvolvedPartiesForTicketWorker(IDataReader reader, object otherdata)
        {
            var result = (List<string>)otherdata;
            string item = reader["fromaddress"] as string;
            // Skips null or empty addresses. The duplicate check uses the trimmed address, but the
            // list stores the value returned by CleanEmailAddress.
            if (!string.IsNullOrEmpty(item) && !result.Contains(item.Trim()))
            {
                result.Add(EmailUtilities.CleanEmailAddress(item.Trim()));
            }
        }
    }
}
