/*
 * Builds a read-only details view of one chat: a summary table of chat, routing and customer
 * fields, followed by a grid of the chat's event log. LoadData must run on each request before
 * rendering, because the control keeps no view state. LoadData copies the chat's fields, wraps
 * each event log row in a gridItem, keeps only rows whose ShouldShow is true, and binds them to
 * the grid. Render writes the summary table from the cached chat and the department, brand, group
 * and user caches, then renders the grid after it. If LoadData was not called, Render writes only
 * a please-wait message.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.SpecialQueries;
using static BridaNix.Data.SpecialQueries.EventLogDetailQueries;
using BridaNix.HelperClasses.Geo;
using BridaNix.HelperClasses.Translation;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Common;
using EvbeDex.HyperControls;

namespace BridaNix.MRS.UserControls.ChatControls
{
    public class ChatDetailsPanel : PlaceHolder
    {
        protected string ChatNumber = "";
        protected string CustomerIP = "";
        protected bool IsLoaded = false;
        protected HyperGrid HyperGrid1 = new HyperGrid();
        protected DateTime OpenDateUTC = DateTime.MinValue;
        protected ChatEntity TheChat = null;

        /// <summary>
        /// With view state off, nothing loaded on an earlier request survives a postback, so
        /// IsLoaded starts false on every request until LoadData runs.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            this.EnableViewState = false;
            
            HyperGrid1.CssClass = "HyperGrid";
            HyperGrid1.IsStaticGrid = true;
            
            // The date column converts event times from UTC into the management user's time zone,
            // the same zone Render uses for the open date.
            HyperGrid1.Columns = new List<HGDataColumn>()
                                {
                                    new HGDateTimeColumn("EventDateUTC", Data.GlobalStrings.EventDate)
                                        { NoWrap = true, DataFormatString="{0:d} {0:t}", TimeZone = UserHelper.ManagementUser.TimeZone, HorizontalAlign = HorizontalAlign.Left },
                                    new HGDataColumn("Description", Data.GlobalStrings.Description),
                                    new HGDataColumn("Details", Data.GlobalStrings.Details),
                                    new HGDataColumn("UserTakingAction", Data.GlobalStrings.User) { DashOnEmpty = true, HorizontalAlign = HorizontalAlign.Center }
                                };
            
            base.OnInit(e);
        }

        /// <summary>
        /// The event type dictionary is fetched once and shared by every gridItem, so the
        /// Description lookups in the grid do not query per row.
        /// </summary>
        public void LoadData(ChatEntity chat)
        {
            TheChat = chat;

            ChatNumber = chat.ChatNumber;
            CustomerIP = chat.CustomerIP;
            OpenDateUTC = chat.DateStartedUTC;

            List<gridItem> items = new List<gridItem>();

            Dictionary<int, EventTypeEntity> eventTypes = EventTypeEntity.GetDictionary();

            gridItem item;
            foreach (EventLogDetailResult e in EventLogDetailQueries.GetDetailsForChat(chat.ChatID))
            {
                item = new gridItem(e, eventTypes);
                // Only rows that pass the event type filter reach the grid; an empty result still
                // binds and sets IsLoaded.
                if (item.ShouldShow)
                {
                    items.Add(item);
                }
            }

            HyperGrid1.QuickBind<gridItem>(items);

            IsLoaded = true;
        }

        /// <summary>
        /// The base control renders first, and the summary table and grid are written after it; the
        /// grid is rendered explicitly at the end instead of as a child control.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);

            if (!IsLoaded)
            {
                writer.WriteLine("<div class=\"NoItems\">{0}</div>", Data.GlobalStrings.PleaseWaitForData);
                return;
            }

            writer.WriteLine("<div style=\"padding-bottom: 15px; padding-{0}: 15px;\">", UserHelper.IsRTL ? "right" : "left");
            writer.WriteLine("<table class='PreviewTable' cellpadding=\"3\" cellspacing=\"0\" border=\"0\">");
            writer.WriteLine("<tr><td class='PreviewLabel'>{0}</td><td class='PreviewSetting'>{1}</td></tr>", Data.GlobalStrings.ChatNumber, ChatNumber);
            writer.WriteLine("<tr><td class='PreviewLabel'>{0}</td><td class='PreviewSetting'>{1:d} {1:t}</td></tr>", Strings.UserControls.ChatControls.ChatDetailsPanel.OpenDate, UserHelper.ManagementUser.TimeZone.ConvertFromUtc(this.OpenDateUTC));

            // The brand is looked up only when the department is found, so a missing department
            // drops both rows; when both exist, the brand row comes before the department row.
            DepartmentEntity dept = DepartmentCache.Get(TheChat.DepartmentID);
            BrandEntity brand = dept == null ? null : BrandCache.Get(dept.BrandID);

            if (brand != null)
            {
                writer.WriteLine("<tr><td class='PreviewLabel'>{0}</td><td class='PreviewSetting'>{1}</td></tr>", Data.GlobalStrings.Brand, TranslationHelper.GetTranslation(brand.BrandName));
            }

            if (dept != null)
            {
                writer.WriteLine("<tr><td class='PreviewLabel'>{0}</td><td class='PreviewSetting'>{1}</td></tr>", Data.GlobalStrings.Department, TranslationHelper.GetTranslation(dept.DisplayName));
            }

            GroupEntity group = GroupCache.Get(TheChat.GroupID);

            if (group != null)
            {
                writer.WriteLine("<tr><td class='PreviewLabel'>{0}</td><td class='PreviewSetting'>{1}</td></tr>", Data.GlobalStrings.Group, TranslationHelper.GetTranslation(group.GroupName));
            }

            // The name comes from the chat's own display name first, then from the cached user
            // when the customer user id is non-zero, and is otherwise left empty.
            string customerName = "";
            if (!string.IsNullOrEmpty(TheChat.CustomerDisplayName))
            {
                customerName = TheChat.CustomerDisplayName;
            }
            else if (TheChat.CustomerUserID != 0)
            {
                UserEntity customerUser = UserCache.GetByUserID(TheChat.CustomerUserID);
                // A user missing from the cache leaves the name empty.
                customerName = customerUser == null ? "" : customerUser.DisplayName;
            }

            // Both customer values are passed through ToStringOrNA and then HTML-encoded before
            // being written.
            writer.WriteLine("<tr><td class='PreviewLabel'>{0}</td><td class='PreviewSetting'>{1}</td></tr>", Data.GlobalStrings.CustomerName, WebUtility.HtmlEncode(customerName.ToStringOrNA()));
            writer.WriteLine("<tr><td class='PreviewLabel'>{0}</td><td class='PreviewSetting'>{1}</td></tr>", Data.GlobalStrings.CustomerUsername, WebUtility.HtmlEncode(TheChat.CustomerUserName.ToStringOrNA()));
            writer.WriteLine("<tr><td class='PreviewLabel'>{0}</td><td class='PreviewSetting'>{1}</td></tr>", Strings.UserControls.ChatControls.ChatDetailsPanel.CustomerIP, CustomerIP);

            // Any exception from parsing the IP or from the geographic lookup is swallowed, so the
            // location row is just omitted; an empty location string also omits it.
            try
            {
                GeographicData geo = new GeographicData(IPAddress.Parse(TheChat.CustomerIP));
                string location = geo.CityRegionAndCountry;
                if (location.Length > 0) writer.WriteLine("<tr><td class='PreviewLabel'>{0}</td><td class='PreviewSetting'>{1}</td></tr>", Data.GlobalStrings.Location, location);
            }
            catch
            {
            }

            writer.WriteLine("</table>");
            writer.WriteLine("</div>");

            HyperGrid1.RenderControl(writer);
        }

        /// <summary>
        /// Adapts one event log row to the grid's column names: EventDateUTC, Description, Details
        /// and UserTakingAction.
        /// </summary>
        class gridItem
        {
            readonly Dictionary<int, EventTypeEntity> EventTypes;
            readonly EventLogDetailResult Item;

            public gridItem(EventLogDetailResult _e, Dictionary<int, EventTypeEntity> _et)
            {
                Item = _e;
                EventTypes = _et;
            }

            public DateTime EventDateUTC
            {
                get
                {
                    return Item.EventDateUTC;
                }
            }

            public string UserTakingAction
            {
                get { return Item.UserTakingActionUsername; }
            }
            
            /// <summary>
            /// Each non-empty field is appended with a leading ", " and the first separator is then
            /// cut; e.g. email "a@b" and group "G" give ", a@b, G", which becomes "a@b, G". With no
            /// fields the result is "". Ticket status and priority are resolved through the
            /// resource manager first.
            /// </summary>
            public string Details
            {
                get
                {
                    StringBuilder sb = new StringBuilder();

                    if (!string.IsNullOrEmpty(this.Item.EmailAddress))
                    {
                        sb.Append(", " + this.Item.EmailAddress);
                    }
                    if (!string.IsNullOrEmpty(this.Item.UserUsername))
                    {
                        sb.Append(", " + this.Item.UserUsername);
                    }
                    if (!string.IsNullOrEmpty(this.Item.DepartmentText))
                    {
                        sb.Append(", " + this.Item.DepartmentText);
                    }
                    if (!string.IsNullOrEmpty(this.Item.GroupText))
                    {
                        sb.Append(", " + this.Item.GroupText);
                    }
                    if (!string.IsNullOrEmpty(this.Item.TicketNumber))
                    {
                        sb.Append(", " + this.Item.TicketNumber);
                    }
                    if (!string.IsNullOrEmpty(this.Item.TicketStatusText))
                    {
                        sb.Append(", " + ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(this.Item.TicketStatusText));
                    }
                    if (!string.IsNullOrEmpty(this.Item.TicketPriorityText))
                    {
                        sb.Append(", " + ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(this.Item.TicketPriorityText));
                    }

                    if (sb.Length > 2)
                    {
                        sb.Remove(0, 2);
                    }

                    return sb.ToString();
                }
            }

            /// <summary>
            /// The dictionary indexer throws if the row's event type id is missing from the
            /// dictionary passed to the constructor.
            /// </summary>
            public string Description
            {
                get
                {
                    return ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(EventTypes[this.Item.EventTypeID].DisplayName);
                }
            }

            string EmailAddress
            {
                get { return this.Item.EmailAddress; }
            }

            /// <summary>
            /// Only event type ids from 1100 through 1199 are shown, excluding 1108 and 1109; e.g.
            /// 1105 is shown, while 1108, 1099 and 1200 are hidden.
            /// </summary>
            public bool ShouldShow
            {
                get
                {
                    // Check if the EventType is one we want to show
                    switch (this.Item.EventTypeID)
                    {
                        case 1108:
                        case 1109:
                            return false;
                        default:
                            {
                                if ((this.Item.EventTypeID < 1100) || (this.Item.EventTypeID >= 1200))
                                {
                                    return false;
                                }
                            }
                            break;
                    }

                    return true;
                }
            }
        }
    }
}
