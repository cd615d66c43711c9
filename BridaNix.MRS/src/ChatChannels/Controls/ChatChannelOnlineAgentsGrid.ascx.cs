/*
 * Lists the online agents who can be invited into one chat channel and binds them to a grid. For a
 * short-lived channel it takes all active agents not in the channel; otherwise only those not in
 * the channel who also have permission. Each ID is resolved through the user cache and skipped if
 * not found. A row's status shows Adding when the invite cache returns any invite sent for that
 * user ID, and Available otherwise. Double-clicking a row opens the invite window with the channel
 * ID and the agent's user ID.
 */
using System;
using System.Collections.Generic;
using EvbeDex.Common;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using EvbeDex.Web.WebControls;
using BridaNix.HelperClasses;
using BridaNix.Data;
using BridaNix.HelperClasses.Chat;
using BridaNix.MRS.ChatChannels.Controls;
using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses.WhosOn;
using BridaNix.HelperClasses.Security;
using BridaNix.HelperClasses.Configuration;
using BridaNix.HelperClasses.Interface;
using BridaNix.Settings;
using EvbeDex.HyperControls;

namespace BridaNix.MRS.ChatChannels.Controls
{
    public class ChatChannelOnlineAgentsGrid : System.Web.UI.UserControl
    {
        [DoNotObfuscateType]
        private class GIOnlineAgent
        {
            public int UserID { get; set; }
            public string DisplayName { get; set; }
            public string Username { get; set; }
            public string InviteStatus { get; set; }
        }

        protected HyperGrid HyperGrid1;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        public string VPath { get { return WebPath.VirtualAppPath; } }

        /// <summary>
        /// Gets or sets double click action
        /// </summary>
        public string DoubleClickAction { get; set; }
        
        /// <summary>
        /// Generates the grid
        /// </summary>
        /// <returns>Count of records</returns>
        public int GenerateGrid(ChatChannelEntity chatChannel)
        {
            HyperGrid1.Columns.Clear();
            HyperGrid1.UseAutoFocus = false;
            // The channel ID is baked into the script text, so the grid must be regenerated for
            // each channel; {0} becomes the row's UserID.
            HGUrlColumn urlColumn = new HGUrlColumn("UserID", "javascript:ShowInviteWindow(\"" + chatChannel.ChatChannelID + "\", \"{0}\");");
            HyperGrid1.Columns.Add(urlColumn);
            HyperGrid1.DoubleClickUrlColumn = urlColumn;

            HyperGrid1.Columns.Add(new HGCheckBoxColumn("UserID"));
            HyperGrid1.Columns.Add(new HGDataColumn("DisplayName", GlobalStrings.DisplayName));
            // Applies to the display-name column just added, so an empty display name is shown as
            // a dash.
            HyperGrid1.LastColumn.DashOnEmpty = true;
            HyperGrid1.Columns.Add(new HGDataColumn("Username", GlobalStrings.Username));
            HyperGrid1.Columns.Add(new HGDataColumn("InviteStatus", GlobalStrings.Status));

            List<GIOnlineAgent> data = new List<GIOnlineAgent>();
            // The permission check is skipped for short-lived channels, so any active agent
            // outside the channel is listed.
            foreach (int changeID in (chatChannel.IsShortLivedChannel ? OnlineAgentTracker.ActiveAgentsNotInChatChannel(chatChannel.ChatChannelID) : OnlineAgentTracker.ActiveAgentsNotInChatChannelWithPermission(chatChannel.ChatChannelID)))
            {
                UserEntity user = UserEntity.Cache.Get(changeID);

                // IDs with no cached user are dropped, so the returned count can be smaller than
                // the tracker's list.
                if (user != null)
                {
                    GIOnlineAgent agent = new GIOnlineAgent
                    {
                        UserID = changeID,
                        DisplayName = user.DisplayName,
                        Username = user.UserName,
                        InviteStatus = (ChatChannelInviteEntity.Cache.GetSentByUserID(changeID).Count > 0) ? GlobalStrings.Adding : GlobalStrings.Available
                    };
                    data.Add(agent);
                }
            }

            HyperGrid1.DataSource = data;
            HyperGrid1.DataBind();
            
            // Returns the number of agents actually bound.
            return data.Count;
        }

        public HyperGrid HG { get { return HyperGrid1; } }
    }
}
