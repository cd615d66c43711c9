/*
 * Lists the agents currently taking part in one chat channel in a grid. GenerateGrid rebuilds the
 * grid's columns, asks AgentTrackingItemList for the channel's current tracking items and keeps
 * only the agents that have a participation record for that channel. Each kept agent becomes a
 * private row object, the rows are bound to the grid, and the row count is returned to the caller.
 * HG exposes the grid so a host page can work with it.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using EvbeDex.HyperControls;

using BridaNix.Data;
using BridaNix.HelperClasses.Tracking;
namespace BridaNix.MRS.UserControls.ChatChannelControls
{
    public partial class ChatChannelActiveAgentsGrid : System.Web.UI.UserControl
    {
        /// <summary>
        /// Row bound to the grid; its property names must match the field names given to the
        /// columns in GenerateGrid.
        /// </summary>
        private class GIActiveAgent
        {
            public string DisplayName { get; set; }
            public string Username { get; set; }
            public string Status { get; set; }
            public TimeSpan Duration { get; set; }
            public TimeSpan Idle { get; set; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Populates the grid with all the active agents
        /// </summary>
        public int GenerateGrid(ChatChannelEntity chatChannel)
        {
            // Columns are cleared first so that calling GenerateGrid more than once does not add
            // duplicate columns.
            HyperGrid1.Columns.Clear();

            HyperGrid1.Columns.Add(new HGDataColumn("DisplayName", GlobalStrings.DisplayName));                     
            // LastColumn is the DisplayName column just added, so this setting applies only to
            // that column.
            HyperGrid1.LastColumn.DashOnEmpty = true;
            HyperGrid1.Columns.Add(new HGDataColumn("Username", GlobalStrings.Username));
            HyperGrid1.Columns.Add(new HGDataColumn("Status", GlobalStrings.Status));
            // Duration and Idle are both shown at minute resolution.
            HyperGrid1.Columns.Add(new HGTimeSpanColumn("Duration", GlobalStrings.Duration, HGTimeSpanColumn.Resolutions.Minutes));
            HyperGrid1.Columns.Add(new HGTimeSpanColumn("Idle", GlobalStrings.Idle, HGTimeSpanColumn.Resolutions.Minutes));
            
            List<GIActiveAgent> lstActiveAgents = new List<GIActiveAgent>();

            foreach (AgentTrackingItem ati in AgentTrackingItemList.GetCurrent(AgentTrackingItemList.SearchType.Inner, chatChannel.ChatChannelID))
            {
                // The out parameter replaces this instance; agents with no participation in this
                // channel are skipped.
                AgentChannelParticipation acp = new AgentChannelParticipation();

                if (ati.TryGetParticipation(chatChannel.ChatChannelID, out acp))
                {
                    GIActiveAgent gi = new GIActiveAgent();
                    gi.Duration = acp.Duration;
                    gi.Idle = acp.Idle;                    
                    gi.DisplayName = ati.User.DisplayName;
                    gi.Username = ati.User.UserName;
                    // The AFK flag picks between the AFK and Active labels.
                    gi.Status = (acp.IsAfk) ? GlobalStrings.AFK : GlobalStrings.Active;
                    lstActiveAgents.Add(gi);                
                }
                
            }           
            HyperGrid1.DataSource = lstActiveAgents;
            HyperGrid1.DataBind();
            // The count is that of the bound rows, so it is 0 when no agent qualifies.
            return lstActiveAgents.Count;
        }

        public HyperGrid HG
        {
            get
            {
                return HyperGrid1;
            }
        }
    }
}
