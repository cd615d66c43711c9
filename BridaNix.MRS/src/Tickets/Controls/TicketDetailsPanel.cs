/*
 * Shows a ticket's event history as a read-only grid, or a loading message until data is supplied.
 * OnInit fixes the grid's four columns. LoadData fetches the ticket's event-log details and wraps
 * each one in a gridItem. It keeps only the items whose ShouldShow is true, binds them and sets
 * IsLoaded. Render writes the placeholder's children and then either the Loading message or the
 * grid, which this class renders itself through RenderControl. Each shown gridItem is linked to
 * the next shown event, so Details can leave out values that repeat there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using BridaNix.Data;
using BridaNix.Data.HelperClasses;
using BridaNix.MRS.HelperClasses;
using EvbeDex.HyperControls;
using EvbeDex.Common;

namespace BridaNix.MRS.Tickets.Controls
{
    public class TicketDetailsPanel : PlaceHolder
    {
        /// <summary>
        /// Stays false until LoadData runs on this instance, and Render uses it to choose between
        /// the message and the grid.
        /// </summary>
        protected bool IsLoaded = false;
        protected TicketEntity TheTicket = null;
        protected HyperGrid HyperGrid1 = new HyperGrid();

        public TicketDetailsPanel()
            : base()
        {
        }

        protected override void OnInit(EventArgs e)
        {
            this.EnableViewState = false;
            HyperGrid1.CssClass = "HyperGrid";
            HyperGrid1.IsStaticGrid = true;
            // Event times are shown in the management user's time zone. Empty user names are shown
            // as a dash.
            HyperGrid1.Columns = new List<HGDataColumn> { 
                        new HGDateTimeColumn("EventDateUTC", GlobalStrings.EventDate){DataFormatString="{0:d} {0:t}", TimeZone = UserHelper.ManagementUser.TimeZone, HorizontalAlign = HorizontalAlign.Left},
                        new HGDataColumn("Description", GlobalStrings.Description),
                        new HGDataColumn("Details", GlobalStrings.Details),
                        new HGDataColumn("UserTakingAction", GlobalStrings.User){DashOnEmpty = true, HorizontalAlign = HorizontalAlign.Center}
                    };
            base.OnInit(e);
        }

        public void LoadData(TicketEntity ticket)
        {
            TheTicket = ticket;
            // With a null ticket no rows are bound, but IsLoaded is still set, so the grid is
            // rendered instead of the Loading message.
            if (TheTicket != null)
            {
                // grab event dtl info for this ticket.
                List<gridItem> Log = new List<gridItem>();

                Dictionary<int, EventTypeEntity> EventTypes = EventTypeEntity.GetDictionary();
                List<global::BridaNix.Data.SpecialQueries.EventLogDetailQueries.EventLogDetailResult> EventDtls = BridaNix.Data.SpecialQueries.EventLogDetailQueries.GetDetailsForTicket(ticket.TicketID);

                gridItem lastItem = null;
                foreach (var evt in EventDtls)
                {

                    gridItem item = new gridItem(evt, EventTypes);
                    // Hidden events are never added and never take part in the linking below, so a
                    // hidden event between two shown ones does not affect their Details.
                    if (item.ShouldShow)
                    {
                        Log.Add(item);
                        // The previous shown item receives the current event as its LastItem, so
                        // each item is compared with the next shown event. The final shown item
                        // keeps null and lists every non-empty field.
                        if (lastItem != null) lastItem.LastItem = evt;
                        lastItem = item;
                    }
                }
                HyperGrid1.QuickBind(Log);
            }
            IsLoaded = true;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            base.Render(writer);
            // now, check if we're loaded.
            if (!IsLoaded)
            {
                // The Loading message is written after the placeholder's children, and the method
                // returns so the unbound grid is not rendered.
                writer.WriteLine("<div class=\"NoItems\">{0}</div>", GlobalStrings.Loading);
                return;
            }
            HyperGrid1.RenderControl(writer);
        }

        [DoNotObfuscateType]
        public class gridItem
        {
            private readonly Dictionary<int, EventTypeEntity> EventTypes;
            private readonly BridaNix.Data.SpecialQueries.EventLogDetailQueries.EventLogDetailResult Item;
            /// <summary>
            /// Set by LoadData to the next shown event's details, or left null for the last shown
            /// row.
            /// </summary>
            public BridaNix.Data.SpecialQueries.EventLogDetailQueries.EventLogDetailResult LastItem;
            public gridItem(BridaNix.Data.SpecialQueries.EventLogDetailQueries.EventLogDetailResult _e, Dictionary<int, EventTypeEntity> _et)
            {
                Item = _e;
                EventTypes = _et;
            }

            public DateTime EventDateUTC { get { return Item.EventDateUTC; } }
            public string UserTakingAction { get { return Item.UserTakingActionUsername; } }
            /// <summary>
            /// Each non-empty field is added unless the linked event holds the same value. Status
            /// and priority are passed through the resource lookup, and then an interface label is
            /// added.
            /// </summary>
            public string Details
            {
                get
                {
                    StringBuilder sbDetails = new StringBuilder();
                    if (!string.IsNullOrEmpty(Item.EmailAddress))
                    {
                        if (LastItem == null || LastItem.EmailAddress != Item.EmailAddress)
                        {
                            sbDetails.Append(", " + Item.EmailAddress);
                        }
                    }
                    if (!string.IsNullOrEmpty(Item.UserUsername))
                    {
                        if (LastItem == null || LastItem.UserUsername != Item.UserUsername)
                        {
                            sbDetails.Append(", " + Item.UserUsername);
                        }
                    }
                    if (!string.IsNullOrEmpty(Item.DepartmentText))
                    {
                        if (LastItem == null || LastItem.DepartmentText != Item.DepartmentText)
                        {
                            sbDetails.Append(", " + Item.DepartmentText);
                        }
                    }
                    if (!string.IsNullOrEmpty(Item.GroupText))
                    {
                        if (LastItem == null || LastItem.GroupText != Item.GroupText)
                        {
                            sbDetails.Append(", " + Item.GroupText);
                        }
                    }
                    if (!string.IsNullOrEmpty(Item.ChatNumber))
                    {
                        if (LastItem == null || LastItem.ChatNumber != Item.ChatNumber)
                        {
                            sbDetails.Append(", " + Item.ChatNumber);
                        }
                    }
                    if (!string.IsNullOrEmpty(Item.TicketStatusText))
                    {
                        if (LastItem == null || LastItem.TicketStatusText != Item.TicketStatusText)
                        {
                            sbDetails.Append(", " + ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(Item.TicketStatusText));
                        }
                    }
                    if (!string.IsNullOrEmpty(Item.TicketPriorityText))
                    {
                        if (LastItem == null || LastItem.TicketPriorityText != Item.TicketPriorityText)
                        {
                            sbDetails.Append(", " + ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(Item.TicketPriorityText));
                        }
                    }

                    // Web and NotSet share the web-interface label. Any other interface value adds
                    // nothing.
                    switch ((InterfaceUsedTypes)Item.InterfaceUsed)
                    {
                        case InterfaceUsedTypes.Handoff:
                            sbDetails.Append(", " + GlobalStrings.Handoff);
                            break;
                        case InterfaceUsedTypes.Reorder:
                            sbDetails.Append(", " + GlobalStrings.Rebalancing);
                            break;
                        case InterfaceUsedTypes.Web:
                        case InterfaceUsedTypes.NotSet:
                            sbDetails.Append(", " + GlobalStrings.WebInterface);
                            break;
                        case InterfaceUsedTypes.Email:
                            sbDetails.Append(", " + GlobalStrings.Email);
                            break;
                        // Anything else, punt.
                    }

                    if (sbDetails.Length > 2)
                        sbDetails.Remove(0, 2);

                    return sbDetails.ToString();
                }
            }
            /// <summary>
            /// The event type ID must be a key in the dictionary passed from LoadData, otherwise
            /// the dictionary indexer throws KeyNotFoundException.
            /// </summary>
            public string Description { get { return ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(EventTypes[Item.EventTypeID].DisplayName); } }
            private string EmailAddress { get { return HttpUtility.HtmlEncode(Item.EmailAddress); } }
            /// <summary>
            /// Kept only for IDs from 1200 to 1299, 1106 to 1107, or 1903 to 1904, and never for
            /// ClosedTicketViewed. For example, 1250 is shown while 1105 and 1300 are not.
            /// </summary>
            public bool ShouldShow { get { return ((Item.EventTypeID >= 1200 && Item.EventTypeID < 1300) || (Item.EventTypeID >= 1106 && Item.EventTypeID <= 1107) || (Item.EventTypeID >= 1903 && Item.EventTypeID <= 1904)) && Item.EventTypeID != (int)BridaNix.Data.EventTypeEntity.EventTypes.ClosedTicketViewed; } }
        }

    }
}
