/*
 * Renders a task's event-log history as a static grid of date, description, details and acting
 * user. LoadData fetches the task's event-log detail records and keeps only those whose event type
 * falls in a fixed range. It wraps each kept record in a gridItem, binds the list, and links each
 * kept row to the raw record of the next kept row so Details can leave out values that the next
 * row repeats. Render writes a loading message until LoadData has run on this instance, a no-items
 * message when the task passed was null, or otherwise the grid.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Common;
using EvbeDex.HyperControls;
using BridaNix.Data;
using BridaNix.Data.SpecialQueries.EventLogDetailQueries;
using BridaNix.HelperClasses.Security;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Tasks.Controls
{
    public class TaskDetailsPanel : PlaceHolder
    {
        protected TaskEntity TheTask = new TaskEntity();
        protected HyperGrid HyperGrid1 = new HyperGrid();

        public bool IncludeDetails = true;
        public bool IsLoaded = false;
        public bool FromRelatedItem = false;

        protected override void OnInit(EventArgs e)
        {
            // View state is switched off and IsLoaded starts false on each new instance, so
            // LoadData must run in every request that should show the grid.
            EnableViewState = false;

            HyperGrid1.CssClass = "HyperGrid";
            HyperGrid1.IsStaticGrid = true;
            // Columns are set before base.OnInit. The date column renders EventDateUTC as short
            // date then short time in the management user's time zone, and an empty acting user
            // shows as a dash.
            HyperGrid1.Columns = new List<HGDataColumn>
                                                    {
                                                        new HGDateTimeColumn("EventDateUTC", GlobalStrings.EventDate) {DataFormatString = "{0:d} {0:t}", HorizontalAlign = HorizontalAlign.Left, TimeZone = UserHelper.ManagementUser.TimeZone},
                                                        new HGDataColumn("Description", GlobalStrings.Description),
                                                        new HGDataColumn("Details", GlobalStrings.Details),
                                                        new HGDataColumn("UserTakingAction", GlobalStrings.User) {DashOnEmpty = true, HorizontalAlign = HorizontalAlign.Center},
                                                    };
            base.OnInit(e);
        }

        [DoNotObfuscateType]
        class gridItem
        {
            private readonly Dictionary<int, EventTypeEntity> EventTypes;
            private readonly EventLogDetailResult Item;
            /// <summary>
            /// Set by LoadData to the raw record of the next row kept in the grid, not a gridItem;
            /// it stays null on the last kept row.
            /// </summary>
            public EventLogDetailResult LastItem;
            public gridItem(EventLogDetailResult _e, Dictionary<int, EventTypeEntity> _et)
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

            public string Details
            {
                get
                {
                    // Each non-empty field is appended as ", value" unless LastItem holds the same
                    // value, and afterwards the leading separator is cut. For example, department
                    // Sales and status Open with LastItem null give ", Sales, Open" and then
                    // "Sales, Open", while a LastItem also in Sales gives just "Open".
                    StringBuilder sb = new StringBuilder();
                    if (!string.IsNullOrEmpty(Item.EmailAddress))
                    {
                        if (LastItem == null || LastItem.EmailAddress != Item.EmailAddress)
                        {
                            sb.Append(", " + Item.EmailAddress);
                        }
                    }
                    if (!string.IsNullOrEmpty(Item.UserUsername))
                    {
                        if (LastItem == null || LastItem.UserUsername != Item.UserUsername)
                        {
                            sb.Append(", " + Item.UserUsername);
                        }
                    }
                    if (!string.IsNullOrEmpty(Item.DepartmentText))
                    {
                        if (LastItem == null || LastItem.DepartmentText != Item.DepartmentText)
                        {
                            sb.Append(", " + Item.DepartmentText);
                        }
                    }
                    if (!string.IsNullOrEmpty(Item.GroupText))
                    {
                        if (LastItem == null || LastItem.GroupText != Item.GroupText)
                        {
                            sb.Append(", " + Item.GroupText);
                        }
                    }
                    if (!string.IsNullOrEmpty(Item.ChatNumber))
                    {
                        if (LastItem == null || LastItem.ChatNumber != Item.ChatNumber)
                        {
                            sb.Append(", " + Item.ChatNumber);
                        }
                    }
                    if (!string.IsNullOrEmpty(Item.TicketStatusText))
                    {
                        if (LastItem == null || LastItem.TicketStatusText != Item.TicketStatusText)
                        {
                            // Status and priority texts pass through the global resource lookup
                            // before display, but the comparison with LastItem still uses the raw
                            // texts.
                            sb.Append(", " + ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(Item.TicketStatusText));
                        }
                    }
                    if (!string.IsNullOrEmpty(Item.TicketPriorityText))
                    {
                        if (LastItem == null || LastItem.TicketPriorityText != Item.TicketPriorityText)
                        {
                            sb.Append(", " + ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(Item.TicketPriorityText));
                        }
                    }
                    // InterfaceUsed adds at most one source label, appended even when LastItem had
                    // the same interface; any value not listed adds nothing.
                    switch((BridaNix.Data.HelperClasses.InterfaceUsedTypes)Item.InterfaceUsed)
                    {
                        case BridaNix.Data.HelperClasses.InterfaceUsedTypes.AspApp_UserHandoff:
                            sb.Append(", " + GlobalStrings.Handoff);
                            break;
                        case BridaNix.Data.HelperClasses.InterfaceUsedTypes.AspApp_ChatRebalanceQueue:
                            sb.Append(", " + GlobalStrings.Rebalancing);
                            break;
                        case BridaNix.Data.HelperClasses.InterfaceUsedTypes.AspApp_MainWebUsed:
                        case BridaNix.Data.HelperClasses.InterfaceUsedTypes.Javascript_CmdFromGui:
                            sb.Append(", " + GlobalStrings.WebInterface);
                            break;
                        case BridaNix.Data.HelperClasses.InterfaceUsedTypes.Windows_ChatAutoEmailRequest:
                            sb.Append(", " + GlobalStrings.Email);
                            break;
                    }
                    
                    // Removes the ", " that precedes the first appended piece; when nothing was
                    // appended the builder is empty and the result is an empty string.
                    if (sb.Length > 2)
                        sb.Remove(0, 2);

                    return sb.ToString();
                }
            }
            public string Description
            {
                // The record's EventTypeID must be a key of the dictionary passed in, or the
                // indexer throws KeyNotFoundException; the display name is then looked up as a
                // global resource string.
                get { return ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(EventTypes[Item.EventTypeID].DisplayName); }
            }

            string EmailAddress
            {
                get { return System.Web.HttpUtility.HtmlEncode(Item.EmailAddress); }
            }
            public bool ShouldShow
            {
                get
                {
                    // Half-open range: 1800 through 1899 pass, so 1850 is shown and 1900 is not.
                    return Item.EventTypeID >= 1800 && Item.EventTypeID < 1900;
                }
            }
        }

        public void LoadData(TaskEntity task, bool fromRelatedItem)
        {
            TheTask = task;
            FromRelatedItem = fromRelatedItem;
            if (TheTask != null)
            {
                List<gridItem> GridItems = new List<gridItem>();
                var eventTypes = EventTypeEntityBase.GetDictionary();
                var items = EventLogDetailQueries.GetDetailsForTask(task.TaskID);
                gridItem last = null;
                foreach (var item in items)
                {
                    var gridItem = new gridItem(item, eventTypes);
                    if(gridItem.ShouldShow)
                    {
                        GridItems.Add(gridItem);
                        // last is the previous kept row, so giving it the current record makes
                        // each row compare with the row after it, and skipped records never break
                        // the chain.
                        if(last != null)
                        {
                            last.LastItem = item;
                        }
                        last = gridItem;
                    }
                }
                HyperGrid1.QuickBind(GridItems);
            }
            // IsLoaded is set even when task is null, which lets Render tell the no-items case
            // apart from the loading case.
            IsLoaded = true;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // Base rendering runs first, so any child controls appear before the message or grid;
            // HyperGrid1 is never added to Controls and is written only here.
            base.Render(writer);
            if (!IsLoaded)
            {
                writer.WriteLine("<div class=\"NoItems\">{0}</div>", GlobalStrings.Loading);
            }
            else if (TheTask == null)
            {
                writer.WriteLine("<div class=\"NoItems\">{0}</div>", GlobalStrings.NoItemsInThisView);
            }
            else
            {
                HyperGrid1.RenderControl(writer);
            }
        }
    }
}
