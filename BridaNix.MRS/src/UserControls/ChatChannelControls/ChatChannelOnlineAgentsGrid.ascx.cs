/*
 * Builds and fills a grid that lists the agents tracked for a chat channel, so that one can be
 * chosen for an invite. GenerateGrid sets up the columns first, then maps each agent tracking item
 * for the channel to a private row object and binds the list to the grid. Each row shows either
 * Adding or Available, depending on whether that agent already has an invite queued for this
 * channel. The HG property lets outside code reach the same grid after it is generated.
 */
using System;
using System.Collections.Generic;
using EvbeDex.HyperControls;
using EvbeDex.Web;
using BridaNix.Data;
using BridaNix.HelperClasses.Tracking;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.UserControls.ChatChannelControls
{
    public partial class ChatChannelOnlineAgentsGrid : System.Web.UI.UserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Gives markup the application's virtual path, as reported by WebPath.
        /// </summary>
        public string VPath
        {
            get { return WebPath.VirtualAppPath; }
        }

        public string DoubleClickAction { get; set; }

        /// <summary>
        /// Rebuilds the columns on every call so repeated calls do not duplicate them. Returns the
        /// number of agents listed.
        /// </summary>
        public int GenerateGrid(ChatChannelEntity chatChannel)
        {
            HyperGrid1.Columns.Clear();
            HyperGrid1.UseAutoFocus = false;
            // The {0} placeholder is filled with each row's UserID. Double-clicking a row follows
            // the same invite link.
            var urlCol = new HGUrlColumn("UserID", "javascript:ShowInviteWindow(\"" + chatChannel.ChatChannelID + "\", \"{0}\");");
            HyperGrid1.Columns.Add(urlCol);
            HyperGrid1.DoubleClickUrlColumn = urlCol;
            HyperGrid1.Columns.Add(new HGCheckBoxColumn("UserID"));
            HyperGrid1.Columns.Add(new HGDataColumn("DisplayName", GlobalStrings.DisplayName));
            // LastColumn is the DisplayName column added on the line above, so this must stay
            // directly after that Add.
            HyperGrid1.LastColumn.DashOnEmpty = true;
            HyperGrid1.Columns.Add(new HGDataColumn("Username", GlobalStrings.Username));
            HyperGrid1.Columns.Add(new HGDataColumn("InviteStatus", GlobalStrings.Status));
            // The format prints the short date and then the short time of the same value,
            // converted to the current management user's time zone.
            HyperGrid1.Columns.Add(new HGDateTimeColumn("LoggedInUTC", GlobalStrings.LoggedIn) { DataFormatString = "{0:d} {0:t}", DashOnEmpty = true, TimeZone = UserHelper.ManagementUser.TimeZone });

            var gridSource = new List<GIOnlineAgent>();
            // Short-lived and persistent channels alike list the agents taking part in the channel.
            List<AgentTrackingItem> atItems = AgentTrackingItemList.GetCurrent(AgentTrackingItemList.SearchType.Inner, chatChannel.ChatChannelID);
            
            foreach (AgentTrackingItem online in atItems)
            {
                var cnp = new AgentChannelParticipation();

                var giItem = new GIOnlineAgent
                             {
                                 UserID = online.User.UserID, 
                                 LoggedInUTC = online.FirstHitDateUTC,
                                 DisplayName = online.User.DisplayName,
                                 Username = online.User.UserName,
                                 InviteStatus = online.HasInviteInQueue(chatChannel.ChatChannelID) ? GlobalStrings.Adding : GlobalStrings.Available
                             };

                gridSource.Add(giItem);
            }

            // The source is bound only after all columns exist. An empty tracking list binds an
            // empty grid and returns 0.
            HyperGrid1.DataSource = gridSource;
            HyperGrid1.DataBind();
            return gridSource.Count;
        }

        public HyperGrid HG
        {
            get { return HyperGrid1; }
        }



        /// <summary>
        /// Row shape for binding; property names must match the field names given to the columns
        /// above.
        /// </summary>
        private class GIOnlineAgent
        {
            public int UserID { get; set; }
            public string DisplayName { get; set; }
            public string Username { get; set; }
            public string InviteStatus { get; set; }
            public DateTime LoggedInUTC { get; set; }
        }
    }
}
