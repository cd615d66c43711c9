/*
 * Runs the agent logout dialog, which offers to stop receiving tickets or chats and to hand off
 * open work before the session ends. The static ShouldShowLogoutWindow decides whether the dialog
 * is needed at all. Page_Load stores the current user ID, fills and shows only the options that
 * have something to act on, and logs out straight away when none apply or building them throws.
 * The OK handler applies the checked options and then logs out. Every exit path goes through the
 * shared static KillSessionAndRedirect.
 */
using EvbeDex.Web;

namespace BridaNix.MRS.UserControls.Popups
{
	#region Using Directives

	using System;
	using System.Web;
	using System.Web.SessionState;
	using EvbeDex.Web.Controls;
	using BridaNix.Data;
	using BridaNix.Data.Caching;
	using BridaNix.HelperClasses;
	using BridaNix.HelperClasses.BusinessLogic;
	using MRS.HelperClasses;
	using BridaNix.Data.HelperClasses;


	#endregion

	/// <summary>
	/// The logout page for agents.  If this is not shown, they will be logged out with no notice of open tickets.
	/// </summary>
	public class frmLogout : CustomPage
	{
		#region Private Variables

		/// <summary>
		/// Set in Page_Load on every request; ASP.NET runs Load before postback click handlers, so
		/// OKButton_Click sees the current value.
		/// </summary>
		private int UserID;

		#endregion

		#region Protected Variables and Controls

		protected System.Web.UI.WebControls.Label InjectScript;
		protected EvbeDex.Web.Controls.ButtonBarIcon CancelIcon;
		protected EvbeDex.Web.Controls.ButtonBarIcon CompleteLogoutButton;
		protected EvbeDex.HyperControls.CheckBoxSetting chkStopTickets;
		protected EvbeDex.HyperControls.CheckBoxSetting chkHandoffTickets;
		protected EvbeDex.HyperControls.CheckBoxSetting chkStopChats;
		protected EvbeDex.HyperControls.CheckBoxSetting chkHandoffChats;
		protected EvbeDex.HyperControls.TextSetting txtRedistributeChatWarning;



		#endregion

		#region Constructor

		/// <summary>
		/// Default
		/// </summary>
		public frmLogout()
		{

		}

		#endregion

		#region Event Handlers

		#region Public Static Methods

		/// <summary>
		/// Should we show the agent logout window?
		/// </summary>
		public static bool ShouldShowLogoutWindow()
		{
			// Non-agents never get the dialog. For agents, it is shown as soon as one active group
			// membership, active ticket count or active chat count is found.
			if (UserHelper.ManagementUser.IsAgent == false)
				return false;
			
			foreach (UserInGroupEntity uig in UserInGroupCache.GetByUserID(UserHelper.ManagementUser.UserID))
				if (uig.IsActiveForTickets || uig.IsActiveForChats)
					return true;

			foreach (var ticketCount in TicketCountCache.Instance.GetByUser(UserHelper.ManagementUser.UserID))
				if (ticketCount.ActiveTickets > 0)
					return true;

			foreach (var chatCount in ChatCountCache.Instance.GetByUser(UserHelper.ManagementUser.UserID))
				if (chatCount.ActiveChats > 0)
					return true;

			return false;
		}

		#endregion



		/// <summary>
		/// Page_Load
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			this.PopupStyle = PopupType.Simple;
			AddNoCacheHeadItems();

			UserID = UserHelper.ManagementUser.UserID;


		    // The queue user and ID zero skip the dialog and are logged out at once; the return
		    // stops the rest of the load.
		    if (UserID == UserEntity.User_Queue || UserID == 0)
		    {
		        KillSessionAndRedirect(this, true);
		        return;
		    }

			// The handlers test Visible along with Checked, so an option hidden on this load is
			// never acted on.
			if (!IsPostBack)
			{
				try
				{
					ShowHideStopReceivingOptions();
					ShowHandoffTicketOptions();
					ShowHandoffChatOptions();

					// If no option is visible, there is nothing to ask, so the user is logged out
					// without the dialog.
					if (!chkHandoffTickets.Visible && !chkStopTickets.Visible && !chkHandoffChats.Visible && !chkStopChats.Visible)
						KillSessionAndRedirect(this, true);
				}
				catch (Exception)
				{
					// Any failure while building the options falls back to a plain logout.
					KillSessionAndRedirect(this, true);
				}
			}
		}

		/// <summary>
		/// Click event for the OK button that will log active agents out
		/// </summary>
		protected void OKButton_Click(object sender, System.EventArgs e)
		{
			PerformStopReceivingOptions();

			/* Redistribute active tickets if prompted */
			if (chkHandoffTickets.Visible && chkHandoffTickets.Checked)
			{
				// Tickets are redistributed separately for each group the user belongs to.
				foreach (GroupEntity ge in GroupCache.GetByUser(this.UserID))
					TicketHandling.RedistributeTickets(this.UserID, ge, InterfaceUsedTypes.AgentWebInterface, false);
			}

			if (chkHandoffChats.Visible && chkHandoffChats.Checked)
				BridaNix.HelperClasses.Chat.ChatManager.UnassignChatsByUser(UserID);
			KillSessionAndRedirect(this, true);
		}

		/// <summary>
		/// Sets the UserInGroup ReceivingTickets and ReceivingChats statuses, if required
		/// </summary>
		private void PerformStopReceivingOptions()
		{
			// An option counts only if it was shown and checked.
			bool stopTickets = chkStopTickets.Visible && chkStopTickets.Checked;
			bool stopChats = chkStopChats.Visible && chkStopChats.Checked;

			// Both choices together use the single SetReceivingAll call. Otherwise at most one of
			// the two is applied; for example, tickets checked with chats hidden calls only
			// SetReceivingTickets.
			if (stopTickets && stopChats)
			{
				UserHandling.SetReceivingAll(UserID, false);
				return;
			}
			if (stopTickets)
			{
				UserHandling.SetReceivingTickets(UserID, false);
				return;
			}
			if (stopChats)
			{
				UserHandling.SetReceivingChats(UserID, false);
				return;
			}
		}

		/// <summary>
		/// Logout a user and redirect to a page
		/// </summary>
		/// <param name="page"></param>
		/// <param name="useJSRedirect"></param>
		public static void KillSessionAndRedirect(System.Web.UI.Page page, bool useJSRedirect)
		{
			// Each part of the context is checked before the settings cookie's value is
			// overwritten with "empty".
			if (HttpContext.Current != null && HttpContext.Current.Response != null && HttpContext.Current.Response.Cookies != null)
			{
				HttpCookie cookie = HttpContext.Current.Response.Cookies["BridaNixsettings"];
				if (cookie != null)
				{
					cookie.Value = "empty";
				}
			}

			UserHelper.UserWebSessionID = 0;
			UserHelper.ManagementUser.Logout(HttpContext.Current);
			
			// The JS redirect casts the page to CustomPage, so callers passing true must supply
			// one. False does a server redirect to root.aspx instead; every call in this class
			// passes true.
			if (useJSRedirect)
				((CustomPage)page).RedirectToLoginPage(CustomPage.RedirectType.Management);
			else
				page.Response.Redirect(WebPath.VirtualAppPath + "root.aspx");
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Show the stop receiving options and show them on screen
		/// </summary>
		private void ShowHideStopReceivingOptions()
		{
			// Counts the user's groups that are active for each channel separately. The label text
			// is set even when its checkbox ends up hidden.
			int activeTicketGroups = 0, activeChatGroups = 0;
			foreach (UserInGroupEntity userInGroup in UserInGroupCache.GetByUserID(UserID))
			{
				if (userInGroup.IsActiveForTickets) activeTicketGroups++;
				if (userInGroup.IsActiveForChats) activeChatGroups++;
			}

			chkStopTickets.Visible = activeTicketGroups > 0;
			chkStopTickets.CheckBox.Text = string.Format(GetPageResourceString("StopTickets"), activeTicketGroups);

			chkStopChats.Visible = activeChatGroups > 0;
			chkStopChats.CheckBox.Text = string.Format(GetPageResourceString("StopChats"), activeChatGroups);
		}

		/// <summary>
		/// Show the redistribute options and show them on screen
		/// </summary>
		private void ShowHandoffTicketOptions()
		{
			// The handoff option appears only when the count is above zero, and the count is
			// formatted into its label.
			int openOrSnoozedTickets = TicketEntity.CountsByUser.OpenAndActiveTickets(UserID, false);
			chkHandoffTickets.Visible = openOrSnoozedTickets > 0;
			chkHandoffTickets.CheckBox.Text = string.Format(GetPageResourceString("Redistribute"), openOrSnoozedTickets);
		}

		private void ShowHandoffChatOptions()
		{
			// Handled sums the active chats across all groups. Lost adds a group's chats only when
			// no other user in that group has ChatWeight above zero. Example: group A has 2 chats
			// and another agent with weight 1, and group B has 3 chats with no other agent;
			// handled is 5 and lost is 3.
			int chatsBeingHandled = 0, chatsBeingLost = 0;

			var activeChatSessionsByGroup = ChatEntity.CountsByUser.ActiveChatSessionsByGroup(UserID);
			var activeChatAgents = UserInGroupEntity.ActiveChatAgents();

			foreach (var pair in activeChatSessionsByGroup)
			{
				chatsBeingHandled += pair.Value;

				bool hasPotential = false;

				foreach (UserInGroupEntity uig in activeChatAgents)
				{
					if (uig.GroupID == pair.Key && uig.ChatWeight > 0 && uig.UserID != UserID)
					{
						hasPotential = true;
						break;
					}
				}

				if (!hasPotential)
					chatsBeingLost += pair.Value;
			}
		    
			chkHandoffChats.Visible = chatsBeingHandled > 0;
			txtRedistributeChatWarning.Visible = chatsBeingHandled > 0;
			chkHandoffChats.CheckBox.Text = string.Format(GetPageResourceString("RedistributeChats"), chatsBeingHandled);

			// The warning control is visible whenever chats are handled, but its text is only
			// filled when some would be lost. {0} is the lost count, and {1} is the padding side,
			// right for RTL users and left otherwise.
			if (chatsBeingLost <= 0) return;
			txtRedistributeChatWarning.Text = string.Format("<div class='WarningContent' style='padding-{1}: 20px;'>" + Strings.UserControls.Popups.frmLogout.WarningChatsToBeLost + "</div>", chatsBeingLost, UserHelper.IsRTL ? "right" : "left");
		}

		#endregion

	}
}
