/*
 * A serializable tree-node context for one agent's chat status. GetUrl links to the channel list
 * filtered to that agent and adds isGlobal=true when flagged. GetStatusImage picks the icon from
 * whether the agent is being tracked.
 */
using System;
using System.Web;
using BridaNix.Data;
using BridaNix.HelperClasses.Tracking;
using Telerik.Web.UI;
using EvbeDex.Web;

namespace BridaNix.HelperClasses.Tree.AgentChats
{
	/// <summary>
	/// Description of AgentChatStatusContext.
	/// </summary>
	[Serializable]
	public class AgentChatStatusContext : NodeContextBase
	{
		int userID;
		bool isGlobal;
		
		public AgentChatStatusContext(int userID, bool isGlobal)
			: base()
		{
			this.userID = userID;
			this.isGlobal = isGlobal;
		}

		public override string GetUrl()
		{
			string url = WebPath.VirtualAppPath + "Chat/Channel/frmChatChannels.aspx?mode=byagent&userid=" + this.userID;
			if (isGlobal)
				url += "&isGlobal=true";
			return url;
		}

		/// <summary>
		/// An agent with an entry in AgentTrackingItemList shows the open icon; otherwise the
		/// closed icon is shown.
		/// </summary>
		public string GetStatusImage()
		{
			if (AgentTrackingItemList.Get(userID) != null)
				return "OpenStatus.gif";
			else
				return "ClosedStatus.gif";
		}
	}
}
