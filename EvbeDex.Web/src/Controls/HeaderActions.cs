using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Common;

namespace EvbeDex.Web.Controls
{
	/// <summary>
	/// HeaderActions is the control that appears in the header once a user is logined.
	/// </summary>
	/// <example>
	/// Example Usage
	/// <pre>
	/// &lt;ST:HeaderActions
	///		runat="server"
	///		UserName="admin"
	///		AFKUrl="afk.aspx"
	///		IsAFK="true|false"
	///		LogoutURL="logout.aspx"
	///		LogoutTarget="_blank"
	///		HelpURL="help.aspx"
	///		AlertsURL="showAlerts.aspx" /&gt;
	/// </pre>
	/// </example>
	[DefaultProperty("Text"),
	ToolboxData("<{0}:HeaderActions runat=server></{0}:HeaderActions>")]
	public class HeaderActions : WebControl
	{
		/// <summary>
		/// The name of the user currently logged in
		/// </summary>
		[Bindable(true), Category("Appearance"), DefaultValue(""), Localizable(true)]
		public string UserName
		{
			get
			{
				string sValue = (string)ViewState["UserName"];
				if (sValue != null)
					return sValue;
				else
					return string.Empty;
			}
			set
			{
				ViewState["UserName"] = value;
			}
		}

		/// <summary>
		/// True if the away-from-keyboard toggle link should be shown.
		/// </summary>
		[Bindable(true), Category("Appearance"), DefaultValue(""), Localizable(true)]
		public bool ShowAFKToggle
		{
			get
			{
				// An unset flag reads as false, so every optional link stays hidden until its flag
				// is set explicitly.
				return ViewState["ShowAFKToggle"] != null && (bool)ViewState["ShowAFKToggle"];
			}
			set
			{
				ViewState["ShowAFKToggle"] = value;
			}
		}

		/// <summary>
		/// The URL to go to when changing the away-from-keyboard status.
		/// </summary>
		[Bindable(true), Category("Appearance"), DefaultValue(""), Localizable(true)]
		public string AFKUrl
		{
			get
			{
				string sValue = (string)ViewState["AFKUrl"];
				if (sValue != null)
					return sValue;
				else
					return string.Empty;
			}
			set
			{
				ViewState["AFKUrl"] = value;
			}
		}

		/// <summary>
		/// True if the user is currently away from keyboard
		/// </summary>
		[Bindable(true), Category("Appearance"), DefaultValue(""), Localizable(true)]
		public bool IsAFK
		{
			get
			{
				return ViewState["IsAFK"] != null && (bool)ViewState["IsAFK"];
			}
			set
			{
				ViewState["IsAFK"] = value;
			}
		}

		/// <summary>
		/// True if the link to Agent Status should be shown.
		/// </summary>
		[Bindable(true), Category("Appearance"), DefaultValue(""), Localizable(true)]
		public bool ShowAgentStatus
		{
			get
			{
				return ViewState["ShowAgentStatus"] != null && (bool)ViewState["ShowAgentStatus"];
			}
			set
			{
				ViewState["ShowAgentStatus"] = value;
			}
		}

		/// <summary>
		/// The URL of the agent status screen.
		/// </summary>
		[Bindable(true), Category("Appearance"), DefaultValue(""), Localizable(true)]
		public string AgentStatusURL
		{
			get
			{
				string sValue = (string)ViewState["AgentStatusURL"];
				if (sValue != null)
					return sValue;
				else
					return string.Empty;
			}
			set
			{
				ViewState["AgentStatusURL"] = value;
			}
		}

		/// <summary>
		/// The URL to go to if the user wants to logout.
		/// </summary>
		[Bindable(true), Category("Appearance"), DefaultValue(""), Localizable(true)]
		public string LogoutURL
		{
			get
			{
				string sValue = (string)ViewState["LogoutURL"];
				if (sValue != null)
					return sValue;
				else
					return string.Empty;
			}
			set
			{
				ViewState["LogoutURL"] = value;
			}
		}

		/// <summary>
		/// Where the screen should be diplayed
		/// </summary>
		[Bindable(true), Category("Appearance"), DefaultValue(""), Localizable(true)]
		public string LogoutTarget
		{
			get
			{
				string sValue = (string)ViewState["LogoutTarget"];
				if (sValue != null)
					return sValue;
				else
					return "_self";
			}
			set
			{
				ViewState["LogoutTarget"] = value;
			}
		}

		/// <summary>
		/// The URL to goto if the user wants help
		/// </summary>
		[Bindable(true), Category("Appearance"), DefaultValue(""), Localizable(true)]
		public string HelpURL
		{
			get
			{
				string sValue = (string)ViewState["HelpURL"];
				if (sValue != null)
					return sValue;
				else
					return string.Empty;
			}
			set
			{
				ViewState["HelpURL"] = value;
			}
		}

		/// <summary>
		/// The URL to goto if the user wants to view alerts
		/// </summary>
		[Bindable(true), Category("Appearance"), DefaultValue(""), Localizable(true)]
		public string AlertsURL
		{
			get
			{
				string sValue = (string)ViewState["AlertsURL"];
				if (sValue != null)
					return sValue;
				else
					return string.Empty;
			}
			set
			{
				ViewState["AlertsURL"] = value;
			}
		}

		/// <summary>
		/// The number of alerts that have fired since the last time the user logged in
		/// </summary>
		[Bindable(true), Category("Appearance"), DefaultValue(""), Localizable(true)]
		public string AlertsCount
		{
			get
			{
				string sValue = (string)ViewState["AlertsCount"];
				if (sValue != null)
					return sValue;
				else
					return string.Empty;
			}
			set
			{
				ViewState["AlertsCount"] = value;
			}
		}

		/// <summary>
		/// True if the Alerts link should be shown.
		/// </summary>
		[Bindable(true), Category("Appearance"), DefaultValue(""), Localizable(true)]
		public bool ShowAlerts
		{
			get
			{
				return ViewState["ShowAlerts"] != null && (bool)ViewState["ShowAlerts"];
			}
			set
			{
				ViewState["ShowAlerts"] = value;
			}
		}

		/// <summary>
		/// The URL for where to ping the portal
		/// </summary>
		[Bindable(true), Category("Appearance"), DefaultValue(""), Localizable(true)]
		public string PortalURL
		{
			get
			{
				string sValue = (string)ViewState["PortalURL"];
				if (sValue != null)
					return sValue;
				else
					return string.Empty;
			}
			set
			{
				ViewState["PortalURL"] = value;
			}
		}

		/// <summary>
		/// Where the screen should be diplayed
		/// </summary>
		[Bindable(true), Category("Appearance"), DefaultValue(""), Localizable(true)]
		public string PortalTarget
		{
			get
			{
				string sValue = (string)ViewState["PortalTarget"];
				if (sValue != null)
					return sValue;
				else
					return "_self";
			}
			set
			{
				ViewState["PortalTarget"] = value;
			}
		}

		/// <summary>
		/// True if the Portal link should be shown.
		/// </summary>
		[Bindable(true), Category("Appearance"), DefaultValue(""), Localizable(true)]
		public bool ShowPortalLink
		{
			get
			{
				return ViewState["ShowPortalLink"] != null && (bool)ViewState["ShowPortalLink"];
			}
			set
			{
				ViewState["ShowPortalLink"] = value;
			}
		}

		/// <summary>
		/// Renders the UserName, as well as links for the away-from-keyboard toggle, Agent Status,
		/// Alerts, Portal, LogOut and Help.
		/// </summary>
		/// <param name="output">The HtmlTextWriter object that receives the server control content.</param>
		protected override void RenderContents(HtmlTextWriter output)
		{
			// An empty HelpURL falls back to a client script call that opens the help window in
			// place; only a real URL gets a new-window target.
			string help = HelpURL;
			string helpTarget = "";
			if (help == "")
				help = "javascript:ShowHelpRadWindow()";
			else
				helpTarget = " target=\"_blank\" ";

			string logout = LogoutURL;
			// An empty LogoutURL falls back to a client script call; LogoutTarget still applies
			// and defaults to "_self" when never set.
			if (logout == "")
				logout = "javascript:ShowLogoutRadWindow()";

			string logoutTarget = "";
			// LogoutTarget is never empty unless it was set to an empty string, because the getter
			// returns "_self" when unset.
			if (LogoutTarget != "")
				logoutTarget = " target=\"" + HttpUtility.HtmlAttributeEncode(LogoutTarget) + "\" ";

			string portalTarget = "";
			// The portal anchor already carries target="_blank", so a non-empty PortalTarget adds
			// a second target attribute to the same tag.
			if (PortalTarget != "")
				portalTarget = " target=\"" + HttpUtility.HtmlAttributeEncode(PortalTarget) + "\" ";

			// The user name is HTML encoded because it is written as element text; each item ends
			// with a " | " separator except Help, which is always last.
			output.Write("<span class=\"HeaderUserName\">{0}</span> | ", HttpUtility.HtmlEncode(UserName));
			if (ShowAFKToggle)
			{
				// Resource strings are written without encoding, so they must already be valid
				// HTML.
				output.Write("<span class=\"HeaderAFKToggle\"><a id=\"HeaderAFKToggleLink\" href=\"{0}\">{1} [{2}]</a></span> | ",
					HttpUtility.HtmlAttributeEncode(AFKUrl),
					ResourceManager.GetGlobalResourceString("@AFK"),
					IsAFK ? ResourceManager.GetGlobalResourceString("@Yes") : ResourceManager.GetGlobalResourceString("@No"));
			}
			if (ShowAgentStatus)
			{
				output.Write("<span class=\"HeaderAgentStatus\"><a href=\"{0}\">{1}</a></span> | ",
					HttpUtility.HtmlAttributeEncode(AgentStatusURL),
					ResourceManager.GetGlobalResourceString("@AgentStatus"));
			}
			if (ShowAlerts)
			{
				// The count is shown in parentheses only when AlertsCount is non-empty, for
				// example "Reminders(3)".
				output.Write("<span class=\"HeaderAlerts\"><a id=\"HeaderAlertsLink\" href=\"{0}\">{1}{2}</a></span> | ",
					HttpUtility.HtmlAttributeEncode(AlertsURL),
					ResourceManager.GetGlobalResourceString("@Reminders"),
					string.IsNullOrEmpty(AlertsCount) ? "" : ("(" + HttpUtility.HtmlEncode(AlertsCount) + ")"));
			}
			if (ShowPortalLink)
			{
				output.Write("<span class=\"HeaderPortalLink\"><a target=\"_blank\" href=\"{0}\"{2}>{1}</a></span> | ",
					HttpUtility.HtmlAttributeEncode(PortalURL),
					ResourceManager.GetGlobalResourceString("@Portal"),
					portalTarget);
			}
			// Logout and Help are always rendered, whatever the Show flags are set to.
			output.Write("<span class=\"HeaderLogOut\"><a href=\"{0}\"{2}>{1}</a></span> | ",
				HttpUtility.HtmlAttributeEncode(logout),
				ResourceManager.GetGlobalResourceString("@LogOut"),
				logoutTarget);
			output.Write("<span class=\"HeaderHelp\"><a href=\"{0}\"{2}>{1}</a></span>",
				HttpUtility.HtmlAttributeEncode(help),
				ResourceManager.GetGlobalResourceString("@Help"),
				helpTarget);
		}
	}
}
