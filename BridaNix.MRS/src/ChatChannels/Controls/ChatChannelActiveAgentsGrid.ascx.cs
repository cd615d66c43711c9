/*
 * Fills a grid with one row per agent that the tracker lists as active in a chat channel, joining
 * each agent's participation record with cached user details. GenerateGrid rebuilds the columns
 * and rebinds the data on each call, replacing the earlier layout and rows. It returns the number
 * of rows bound.
 */
using System;
using System.Collections.Generic;
using EvbeDex.Common;
using EvbeDex.HyperControls;
using BridaNix.Data;
using BridaNix.HelperClasses.WhosOn;

namespace BridaNix.MRS.ChatChannels.Controls
{
    public class ChatChannelActiveAgentsGrid : System.Web.UI.UserControl
    {
        #region Private Classes

        /// <summary>
        /// Row shape for the grid; each property name matches the data field name given to a column
        /// in GenerateGrid, so renaming one means changing the other.
        /// </summary>
        [DoNotObfuscateType]
        private class GIActiveAgent
        {
            public String DisplayName { get; set; }
            public String Username { get; set; }
            public String Status { get; set; }
            public TimeSpan Duration { get; set; }
            public TimeSpan Idle { get; set; }
        }

        #endregion   

        protected HyperGrid HyperGrid1;

        /// <summary>
        /// Raised when the server control is loaded into the Page object.
        /// </summary>
        /// <param name="sender">The object that is the source of the event and the ChatChannelActiveAgentsGrid.</param>
        /// <param name="e">The System.EventArgs instance that contains the event data.</param>
        protected void Page_Load(Object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Generates the grid.
        /// </summary>
        /// <param name="chatChannel">The chat channel.</param>
        /// <returns>The number of active agents in the chat channel.</returns>
        public int GenerateGrid(ChatChannelEntity chatChannel)
        {
            // Clearing first stops repeated calls from stacking duplicate columns.
            this.HyperGrid1.Columns.Clear();           
            this.HyperGrid1.Columns.Add(new HGDataColumn("DisplayName", GlobalStrings.DisplayName));
            // At this point LastColumn is the DisplayName column, so only an empty display name is
            // shown as a dash.
            this.HyperGrid1.LastColumn.DashOnEmpty = true;
            this.HyperGrid1.Columns.Add(new HGDataColumn("Username", GlobalStrings.Username));
            this.HyperGrid1.Columns.Add(new HGDataColumn("Status", GlobalStrings.Status));
            this.HyperGrid1.Columns.Add(new HGTimeSpanColumn("Duration", GlobalStrings.Duration, HGTimeSpanColumn.Resolutions.Seconds));
            this.HyperGrid1.Columns.Add(new HGTimeSpanColumn("Idle", GlobalStrings.Idle, HGTimeSpanColumn.Resolutions.Seconds));
              
            List<GIActiveAgent> activeAgents = new List<GIActiveAgent>();
            // The tracker supplies user IDs, and each is looked up against this channel's ID.
            foreach (int userID in OnlineAgentTracker.ActiveAgentsInChatChannel(chatChannel.ChatChannelID))
            {
                WhosOnAgentChatParticipationEntity p = WhosOnAgentChatParticipationEntity.Get(userID, chatChannel.ChatChannelID);
                // Agents with no participation record are skipped, so they add no row and do not
                // count toward the returned total.
                if (p == null) continue;
                UserEntity user = UserEntity.Cache.Get(p.UserID);
                // Times are built from whole seconds; for example, DurationSeconds of 125 gives a
                // span of 2 minutes 5 seconds.
                var activeAgent = new GIActiveAgent
                {
                    Duration = new TimeSpan(0, 0, p.DurationSeconds), 
                    Idle = new TimeSpan(0, 0, p.IdleSeconds), 
                    DisplayName = user.DisplayName, 
                    Username = user.UserName, 
                    Status = p.IsAFK ? GlobalStrings.AFK : GlobalStrings.Active
                };
                activeAgents.Add(activeAgent);
            }
            this.HyperGrid1.DataSource = activeAgents;
            this.HyperGrid1.DataBind();

            // This counts rows actually added, which can be fewer than the tracker's list.
            return activeAgents.Count;
        }

        /// <summary>
        /// Gets the Hyper Grid
        /// </summary>
        public HyperGrid HG
        { get { return this.HyperGrid1; } }
    }
}
