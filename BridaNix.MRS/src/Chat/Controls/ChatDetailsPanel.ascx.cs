/*
 * Displays one chat's event log as a static grid, with a total of the chat's time logs. OnInit
 * defines the grid columns once per request. LoadData must then be called to store the chat's
 * fields, sum its time logs, wrap each event log row in a gridItem, keep only rows that pass
 * ShouldShow, bind them and set IsLoaded. Render writes a loading placeholder until LoadData has
 * run.
 */
#region

using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EvbeDex.Common;
using EvbeDex.HyperControls;

using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Security;
using BridaNix.Data.SpecialQueries;
using BridaNix.MRS.HelperClasses;

#endregion

namespace BridaNix.MRS.Chat.Controls
{
	public class ChatDetailsPanel : PlaceHolder
	{
        [DoNotObfuscateType]
        public class gridItem
        {
            private readonly Dictionary<int, EventTypeEntity> EventTypes;
            private readonly EventLogDetailQueries.EventLogDetailResult Item;

            public gridItem(EventLogDetailQueries.EventLogDetailResult _e, Dictionary<int, EventTypeEntity> _et)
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
                    // Each non-empty part is prefixed with ", " and the first two characters are
                    // cut, so an email "a@b" and group "G" give ", a@b, G" and then "a@b, G"; if
                    // every part is empty the result is "".
                    var allDetails = new StringBuilder();
                    if (!string.IsNullOrEmpty(Item.EmailAddress)) allDetails.Append(", " + Item.EmailAddress);
                    if (!string.IsNullOrEmpty(Item.UserUsername)) allDetails.Append(", " + Item.UserUsername);
                    if (!string.IsNullOrEmpty(Item.DepartmentText)) allDetails.Append(", " + Item.DepartmentText);
                    if (!string.IsNullOrEmpty(Item.GroupText)) allDetails.Append(", " + Item.GroupText);
                    if (!string.IsNullOrEmpty(Item.TicketNumber)) allDetails.Append(", " + Item.TicketNumber);
                    if (!string.IsNullOrEmpty(Item.TicketStatusText)) allDetails.Append(", " + ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(Item.TicketStatusText));
                    if (!string.IsNullOrEmpty(Item.TicketPriorityText)) allDetails.Append(", " + ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(Item.TicketPriorityText));
                    if (allDetails.Length > 2) allDetails.Remove(0, 2);
                    return allDetails.ToString();
                }
            }

            public string Description
            {
                // The dictionary indexer throws if the row's event type id is not a key in the
                // dictionary passed in.
                get { return ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(EventTypes[Item.EventTypeID].DisplayName); }
            }

            private string EmailAddress
            {
                get { return Item.EmailAddress; }
            }

            /// <summary>
            /// The range check keeps ids from ChatselftextFirst up to and including
            /// ChatselftextLast.
            /// </summary>
            public bool ShouldShow
            {
                get
                {
                    // don't show any removed event log types
                    if (Item.EventTypeID == (int) EventTypeID.ChatGroupRemovedFromChat
                        || Item.EventTypeID == (int) EventTypeID.AgentRemovedFromChat
                        || Item.EventTypeID < (int) EventTypeID.ChatselftextFirst
                        || Item.EventTypeID > (int) EventTypeID.ChatselftextLast)
                        return false;

                    // default to return true;
                    return true;
                }
            }
        }

		protected bool IsLoaded;

		/// <summary>
		/// Keeps this not-applicable default until LoadData replaces it with the summed time.
		/// </summary>
		public string TimeLogTotalText = GlobalStrings.NA;

		protected string ChatNumber = "";
		protected string CustomerIP = "";
		protected ChatEntity TheChat;
		protected HyperGrid HyperGrid1 = new HyperGrid();
        protected DateTime OpenDateUTC = DateTime.MinValue;

		protected override void OnInit(EventArgs e)
		{
			// With view state off, nothing is restored on postback, so LoadData has to be called
			// on every request for the grid to show data.
			EnableViewState = false;
			HyperGrid1.CssClass = "HyperGrid";
			HyperGrid1.IsStaticGrid = true;
			HyperGrid1.Columns = new List<HGDataColumn>
                                 {
                                     new HGDateTimeColumn("EventDateUTC", GlobalStrings.EventDate)
                                     {
                                         NoWrap = true,
                                         DataFormatString = "{0:d} {0:t}",
                                         TimeZone = UserHelper.ManagementUser.TimeZone,
                                         HorizontalAlign = HorizontalAlign.Left
                                     },
                                     new HGDataColumn("Description", GlobalStrings.Description),
                                     new HGDataColumn("Details", GlobalStrings.Details),
                                     new HGDataColumn("UserTakingAction", GlobalStrings.User){DashOnEmpty = true, HorizontalAlign = HorizontalAlign.Center}
                                 };
			base.OnInit(e);
		}

		public void LoadData(ChatEntity chat)
		{
			TheChat = chat;
			ChatNumber = chat.ChatNumber;
			CustomerIP = chat.CustomerIP;
            OpenDateUTC = chat.DateStartedUTC;
			// TotalTimeFromLogs reads TheChat, so the chat must be stored before this call.
			TimeLogTotalText = TotalTimeFromLogs();
            var items = new List<gridItem>();
            var allTypes = EventTypeEntity.GetDictionary();
		    foreach (var e in EventLogDetailQueries.GetDetailsForChat(chat.ChatID))
		    {
		        var i = new gridItem(e, allTypes);
                if(i.ShouldShow)
                    items.Add(i);
		    }
			HyperGrid1.QuickBind(items);
			IsLoaded = true;
		}

		private string TotalTimeFromLogs()
		{
			var logTimeTotalSecondsOnly = new TimeSpanSecondsOnly(TimeSpan.Zero);
			foreach (var timeLog in TimeLogEntity.GetByChatID(TheChat.ChatID))
			{
				// Only logs whose start is not after their end are counted; logs of 10:00–10:05
				// and 11:00–11:02 add up to 7 minutes, and a chat with no logs gives a zero span.
				if (timeLog.DateStartUTC <= timeLog.DateEndUTC)
						logTimeTotalSecondsOnly.ts = logTimeTotalSecondsOnly.ts.Add(timeLog.DateEndUTC.Subtract(timeLog.DateStartUTC));
			}

			return logTimeTotalSecondsOnly.ToString();
		}

		protected override void Render(HtmlTextWriter writer)
		{
            // The base output is written first, and then either the grid or the loading message
            // follows it.
            base.Render(writer);

			if (IsLoaded == false)
				writer.WriteLine("<div class=\"NoItems\">{0}</div>", GlobalStrings.Loading);
			else
				HyperGrid1.RenderControl(writer);
		}
	}
}
