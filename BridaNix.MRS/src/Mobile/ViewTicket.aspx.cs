/*
 * Renders one support ticket on a mobile page: header labels for the customer, number, idle time
 * and assignment, an actions menu filtered by the current user's rights, a views menu, and one
 * conversation part at a time with previous and next buttons. On the first request Page_Load fills
 * everything. On postbacks only the button handlers run: they move the part index kept in
 * ViewState, then rerun LoadTicket and SetTicketPart. The part list is fetched from the tickets
 * service at most once per request after a successful call. When the query string asks for it,
 * ownership is taken while the actions menu is being built.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using BridaNix.MRS.Mobile.HelperClasses;
using BridaNix.MRS.Services2.svcOrganization;
using BridaNix.MRS.Services2.svcTickets;
using BridaNix.MRS.Services2;

namespace BridaNix.MRS.Mobile
{
	public class ViewTicket : MobilePage
	{
		private readonly svcTickets ticketsService = new svcTickets();

		#region Private Variables
		/// <summary>
		/// Set only after a successful fetch, so a failed call is tried again on the next access in
		/// the same request.
		/// </summary>
		private bool _ticketPartsSet = false;
		private TicketPartInfo[] _ticketParts;
		/// <summary>
		/// -1 means the index has not yet been read from ViewState in this request.
		/// </summary>
		private int _currentTicketPartIndex = -1;
		#endregion

		#region Public Variables
		#endregion

		#region Protected Variables
		protected System.Web.UI.WebControls.Label lblTicketFrom;
		protected System.Web.UI.WebControls.Label lblTicketNumber;
		protected System.Web.UI.WebControls.Label lblAssignedTo;
		protected System.Web.UI.WebControls.Label lblIdleTime;
		protected System.Web.UI.WebControls.Label lblPartCounter;
		protected System.Web.UI.WebControls.Button btnPreviousTicketPart;
		protected System.Web.UI.WebControls.Button btnNextTicketPart;
		protected System.Web.UI.WebControls.Label lblTicketPartDate;
		protected System.Web.UI.WebControls.Label lblTicketPartFrom;
		protected System.Web.UI.WebControls.Label lblTicketPartSubject;
		protected System.Web.UI.WebControls.Label lblTicketPartBody;
		protected System.Web.UI.WebControls.Literal lblActionsHeader;
		protected System.Web.UI.WebControls.Literal ltrlActions;
		protected System.Web.UI.WebControls.Literal lblViewsHeader;
		protected System.Web.UI.WebControls.Literal ltrlViews;
		#endregion

		#region Private Properties
		/// <summary>
		/// Fetches the parts lazily. On a failed call it passes the code and message to
		/// HandleWebServiceFailure and returns an empty array, so callers can rely on Length and
		/// never get null.
		/// </summary>
		private TicketPartInfo[] TicketParts
		{
			get
			{
				if (!_ticketPartsSet)
				{
					TicketPartInfoArrayResult result = this.TicketsService.GetTicketConversationPartList(this.CurrentUser.UserName, this.CurrentUser.Password, this.TicketId);
					if (result.Result)
					{
						_ticketParts = result.Parts;
						_ticketPartsSet = true;
					}
					else
						this.HandleWebServiceFailure(result.ResultCode, result.Message);
				}

				return _ticketParts ?? new TicketPartInfo[0];
			}
		}

		/// <summary>
		/// The index is kept in ViewState so it survives postbacks, and it is cached in the field.
		/// When ViewState holds nothing, as on a first load, it is 0.
		/// </summary>
		private int CurrentTicketPartIndex
		{
			get
			{
				if (_currentTicketPartIndex == -1)
				{
					object oIndex = ViewState["CurrentTicketPartIndex"];
					if (oIndex != null)
						_currentTicketPartIndex = (int)oIndex;
					else
						_currentTicketPartIndex = 0;
				}
				
				return _currentTicketPartIndex;
			}
			set
			{
				_currentTicketPartIndex = value;
				ViewState["CurrentTicketPartIndex"] = value;
			}
		}
		#endregion

		#region Events
		/// <summary>
		/// Page_Load is attached here by hand, together with the button handlers, before the base
		/// class runs its own init.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			this.btnPreviousTicketPart.Click += new EventHandler(btnPreviousTicketPart_Click);
			this.btnNextTicketPart.Click += new EventHandler(btnNextTicketPart_Click);
			this.Load += new EventHandler(Page_Load);
			base.OnInit(e);
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			// Menus and labels are built only on the first request. Postbacks rely on the button
			// handlers for the values that change.
			if (!IsPostBack)
			{
				SetPageTitle(Ticket.TicketNumber);
				SetBackButtonUrl("Navigation.aspx");
				LoadTicket(Ticket);
				FillActionsMenu();
				FillViewMenu();
				SetFieldLabels();
				SetTicketPart();
			}
		}
		#endregion

		#region Public Methods
		#endregion

		#region Private Methods
		/// <summary>
		/// Builds the actions menu as HTML list items. Permissions are computed before any
		/// ownership transfer, so on the request that takes ownership the menu still reflects the
		/// old agent: Reply stays hidden, because CanReply checked the previous agent.
		/// </summary>
		private void FillActionsMenu()
		{
			TicketPermissions permissions = GetPermissions();
			StringBuilder sbMenu = new StringBuilder();

			if (permissions.canTakeOwnership)
			{
				// A missing or unparsable flag yields null, which counts as false.
				bool? takeOwnership = Request.QueryBool("takeownership");
				if (takeOwnership ?? false)
				{
					TakeOwnership();
				}
				else
				{
					AddNavigationItem(Data.Strings.ButtonBar.TakeOwnership, string.Format("ViewTicket.aspx?ticketId={0}&takeownership=true", TicketId), sbMenu);
				}
			}
				
			if (permissions.canReply)
				AddNavigationItem(Data.Strings.ButtonBar.Reply, string.Format("TicketReply.aspx?ticketId={0}", TicketId), sbMenu);
			if (permissions.canAddNote)
				AddNavigationItem(Data.GlobalStrings.Comment, string.Format("TicketComment.aspx?ticketId={0}", TicketId), sbMenu);
			// Transfer and status change are offered for any ticket that is not deleted. Delete
			// also needs a role permission.
			if (Ticket.IsDeleted == false)
			{
				AddNavigationItem(Data.Strings.ButtonBar.Transfer, string.Format("SelectGroup.aspx?ticketId={0}&page=transferticket", TicketId), sbMenu);
				AddNavigationItem(Data.Strings.ButtonBar.ChangeStatus, string.Format("TicketStatus.aspx?ticketId={0}", TicketId), sbMenu);

				if (CanDelete())
					AddNavigationItem(Data.Strings.Mobile.TicketDelete.DeleteTicket, string.Format("TicketDelete.aspx?ticketId={0}", TicketId), sbMenu);
			}
				
			ltrlActions.Text = sbMenu.ToString();
		}

		/// <summary>
		/// Keeps the ticket in its current group and assigns it to the current user. The status
		/// string is derived from the ticket's flags, for example IsActive false and IsOpen true
		/// gives "waiting", and neither gives "closed".
		/// </summary>
		private void TakeOwnership()
		{
			string trackingID = Ticket.TicketNumber;
			int transferToGroupID = Ticket.IdGroup;
			string status = (Ticket.IsActive ? "active" : (Ticket.IsOpen ? "waiting" : "closed"));
			BridaNix.MRS.Services2.svcTickets.GenericResult result = this.TicketsService.TransferTicket(CurrentUser.UserName, CurrentUser.Password, trackingID, transferToGroupID, CurrentUser.UserID, "", status);
			if (result.Result)
				this.ResultSuccess = string.Format(Data.Strings.Mobile.ViewTicket.TakenTicket, CurrentUser.UserName);
			else
				this.HandleWebServiceFailure(result.ResultCode, result.Message);
		}

		private void SetFieldLabels()
		{
			btnNextTicketPart.Text = Data.GlobalStrings.Next;
			btnPreviousTicketPart.Text = Data.GlobalStrings.Previous;
			lblActionsHeader.Text = Data.GlobalStrings.Actions;
			lblViewsHeader.Text = Data.GlobalStrings.Views;
		}

		/// <summary>
		/// Cell text is set as given, with no encoding, so callers must encode any user data.
		/// </summary>
		private void AddTableRow(System.Web.UI.WebControls.Table table, params string[] cellValues)
		{
			System.Web.UI.WebControls.TableRow row = new System.Web.UI.WebControls.TableRow();
			foreach (string value in cellValues)
			{
				System.Web.UI.WebControls.TableCell cell = new System.Web.UI.WebControls.TableCell();
				cell.Text = value;
				row.Cells.Add(cell);
			}

			table.Rows.Add(row);
		}

		private void FillViewMenu()
		{
			StringBuilder sbMenu = new StringBuilder();
			AddNavigationItem("Custom Fields", string.Format("CustomFields.aspx?ticketId={0}", TicketId), sbMenu);
			AddNavigationItem(Data.GlobalStrings.Details, string.Format("TicketDetails.aspx?ticketId={0}", TicketId), sbMenu);
			AddNavigationItem(Data.GlobalStrings.FilesOneWord, string.Format("TicketFiles.aspx?ticketId={0}", TicketId), sbMenu);
			AddNavigationItem(Data.GlobalStrings.TimeLogs, string.Format("TimeLogs.aspx?ticketId={0}", TicketId), sbMenu);

			ltrlViews.Text = sbMenu.ToString();
		}

		/// <summary>
		/// Looks up the department in Departments, the group among that department's groups and the
		/// agent among that group's agents. Each line is added only if a match is found, and the
		/// first match is used. If nothing matches, lblAssignedTo keeps its current text.
		/// </summary>
		private void LoadTicket(TicketInfo ticket)
		{
			lblTicketFrom.Text = string.Format(Data.GlobalStrings.PrefixFormatter, Data.GlobalStrings.Email, HttpUtility.HtmlEncode(ticket.CustomerEmailAddress));
			lblTicketNumber.Text = string.Format(Data.GlobalStrings.PrefixFormatter, Data.GlobalStrings.TicketNumber, ticket.TicketNumber);
			// Idle time is the UTC gap between now and the last reply.
			lblIdleTime.Text = string.Format(Data.GlobalStrings.PrefixFormatter, Data.GlobalStrings.Idle, new EvbeDex.Common.TimeSpanMinutesOnly(DateTime.UtcNow - Ticket.LastReplyDateUtc).ToString());

			StringBuilder sbAssignedTo = new StringBuilder();
			DepartmentInfo[] depts = this.Departments.Where(d => d.ID == Ticket.IdDepartment).ToArray();
			if (depts.Length > 0)
				sbAssignedTo.AppendFormat(Data.GlobalStrings.PrefixFormatter + "<br />", Data.GlobalStrings.Department, HttpUtility.HtmlEncode(depts[0].Name));

			GroupInfo[] groups = this.GetGroupsForDepartment(Ticket.IdDepartment);
			groups = groups.Where(g => g.ID == Ticket.IdGroup).ToArray();
			if (groups.Length > 0)
				sbAssignedTo.AppendFormat(Data.GlobalStrings.PrefixFormatter + "<br />", Data.GlobalStrings.Group, HttpUtility.HtmlEncode(groups[0].Name));

			AgentInfo[] agents = this.GetAgentsForGroup(Ticket.IdGroup);
			agents = agents.Where(a => a.ID == Ticket.IdAgent).ToArray();
			if (agents.Length > 0)
				sbAssignedTo.AppendFormat(Data.GlobalStrings.PrefixFormatter + "<br />", Data.GlobalStrings.Agent, HttpUtility.HtmlEncode(agents[0].UserName));

			string sbAssignedToString = sbAssignedTo.ToString();
			if (sbAssignedToString.HasValue())
				lblAssignedTo.Text = sbAssignedToString;
		}

		/// <summary>
		/// Neither text nor url is encoded. Callers pass resource strings and ticket IDs.
		/// </summary>
		private void AddNavigationItem(string text, string url, StringBuilder sbMenu)
		{
			sbMenu.AppendFormat("<li class=\"menu\"><a href=\"{0}Mobile/{1}\"><span class=\"name\">{2}</span><span class=\"arrow\"></span></a></li>", EvbeDex.Web.WebPath.VirtualAppPath, url, text);
		}

		/// <summary>
		/// A single GetGroupsForUser call is shared by the three checks. CanReply does not use it.
		/// </summary>
		private TicketPermissions GetPermissions()
		{
			TicketPermissions permissions = new TicketPermissions();
			svcOrganization orgService = new svcOrganization();
			GroupInfoArrayResult result = orgService.GetGroupsForUser(this.CurrentUser.UserName, this.CurrentUser.Password, this.CurrentUser.UserID);
			permissions.canTakeOwnership = this.CanTakeOwnership(this.Ticket, ref result);
			permissions.canAddNote = this.CanAddNote(this.Ticket, ref result);
			permissions.canReply = this.CanReply(this.Ticket, Ticket.IdAgent, ref result);
			return permissions;
		}

		/// <summary>
		/// False when the ticket is already the current user's. Otherwise true only if the ticket's
		/// group is among the user's groups. A failed group call gives false.
		/// </summary>
		private bool CanTakeOwnership(TicketInfo ticket, ref GroupInfoArrayResult result)
		{
			if (ticket.IdAgent == CurrentUser.UserID)
				return false;

			if (result.Result)
			{
				foreach (GroupInfo group in result.Groups)
				{
					if (ticket.IdGroup == group.ID)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Deleted tickets take no notes. Managers may always comment, and other users need
		/// membership in the ticket's group.
		/// </summary>
		private bool CanAddNote(TicketInfo ticket, ref GroupInfoArrayResult result)
		{
			if (ticket.IsDeleted)
				return false;

			if (this.CurrentUser.IsManager)
				return true;

			if (result.Result)
			{
				foreach (GroupInfo group in result.Groups)
				{
					if (ticket.IdGroup == group.ID)
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Only the assigned agent may reply, and only when the ticket is not deleted.
		/// </summary>
		private bool CanReply(TicketInfo ticket, int ticketAgentID, ref GroupInfoArrayResult result)
		{
			if (ticket.IsDeleted)
				return false;

			if (ticketAgentID == this.CurrentUser.UserID)
				return true;
			return false;
		}

		/// <summary>
		/// A single nonzero role that grants DeleteTickets is enough. Role 0 is skipped.
		/// </summary>
		private bool CanDelete()
		{
			foreach (short roleId in CurrentUser.Roles)
			{
				if (roleId != 0)
				{
					if (BridaNix.HelperClasses.Security.EffectiveRolePermissions.HasPermission(roleId, Data.Enums.RolePermissionsArea.PageActions, Data.Enums.RolePageActionPermissionTypes.DeleteTickets))
						return true;
				}
			}
			return false;
		}
		#endregion

		#region Event handlers

		private void btnPreviousTicketPart_Click(object sender, EventArgs e)
		{
			// The index never goes below 0. The header labels and the current part are then
			// rendered again.
			if (CurrentTicketPartIndex > 0)
				CurrentTicketPartIndex--;
			LoadTicket(Ticket);
			SetTicketPart();
		}

		private void btnNextTicketPart_Click(object sender, EventArgs e)
		{
			// Reading TicketParts.Length here triggers the service fetch on this postback.
			if (CurrentTicketPartIndex < (TicketParts.Length - 1))
				CurrentTicketPartIndex++;
			LoadTicket(Ticket);
			SetTicketPart();
		}

		/// <summary>
		/// Clamps the index into 0..Length-1 before use, so if 5 is stored and 3 parts exist, it
		/// shows part 3 of 3. Previous is disabled on the first part and Next on the last. With no
		/// parts, both buttons are disabled and the labels are left as they are.
		/// </summary>
		private void SetTicketPart()
		{
			this.btnPreviousTicketPart.Enabled = true;
			this.btnNextTicketPart.Enabled = true;
			if (this.TicketParts.Length == 0)
			{
				btnPreviousTicketPart.Enabled = false;
				btnNextTicketPart.Enabled = false;
				return;
			}

			if (CurrentTicketPartIndex < 0)
				CurrentTicketPartIndex = 0;
			else if (CurrentTicketPartIndex >= TicketParts.Length)
				CurrentTicketPartIndex = TicketParts.Length - 1;

			btnPreviousTicketPart.Enabled = (CurrentTicketPartIndex != 0);
			btnNextTicketPart.Enabled = (CurrentTicketPartIndex < (TicketParts.Length - 1));

			lblPartCounter.Text = String.Format(Data.Strings.Mobile.ViewTicket.PartFormatter, (CurrentTicketPartIndex + 1), TicketParts.Length);
			TicketPartInfo ticketPart = TicketParts[CurrentTicketPartIndex];
			lblTicketPartDate.Text = String.Format(Data.GlobalStrings.PrefixFormatter, Data.GlobalStrings.Date, ticketPart.CreationDateUtc.ToShortDateAndTimeString());
			lblTicketPartFrom.Text = String.Format(Data.GlobalStrings.PrefixFormatter, Data.GlobalStrings.From, HttpUtility.HtmlEncode(ticketPart.Sender));

			// Types below 10 load their body from the service as plain text. Types 10 to 19 show
			// the description as sanitized HTML. Types 20 and above leave the subject and body
			// labels untouched.
			if (ticketPart.Type < 10)
			{
				lblTicketPartSubject.Text = String.Format(Data.GlobalStrings.PrefixFormatter, Data.GlobalStrings.Subject, HttpUtility.HtmlEncode(ticketPart.Description));
				TicketMessageBodyResult messageBodyResult = this.TicketsService.GetTicketMessagePlainText(this.CurrentUser.UserName, this.CurrentUser.Password, ticketPart.PartId);
				// After a failed body call the code goes on, and a null body becomes an empty
				// string in FixPlainTextPart.
				if (!messageBodyResult.Result)
					this.HandleWebServiceFailure(messageBodyResult.ResultCode, messageBodyResult.Message);
				// Encoding happens before line breaks become <br /> tags, so those tags stay as
				// markup.
				lblTicketPartBody.Text = HttpUtility.HtmlEncode(FixPlainTextPart(messageBodyResult.messageBody)).Replace("\r\n", "<br />");
			}
			else if (ticketPart.Type < 20)
			{
				lblTicketPartSubject.Text = "";
				lblTicketPartBody.Text = EvbeDex.Common.XSS.XSSHelper.SanitizeForHtml(ticketPart.Description);
			}
		}

		private string FixPlainTextPart(string input)
		{
			// Collapses any run of line breaks, including lines that hold only whitespace, into
			// one blank line. For example "a\r\n\r\n  \r\nb" becomes "a\r\n\r\nb". The result is
			// trimmed.
			System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("(\\r\\n)(\\s*\\r\\n)+");
			return regex.Replace(input ?? "", "\r\n\r\n").Trim();
		}
		#endregion

		protected override void HandleWebServiceFailure(int resultCode, string resultMessage)
		{
			base.HandleWebServiceFailure(resultCode, resultMessage);
		}

		#region Structures
		/// <summary>
		/// Every flag starts false, so a permission is granted only when GetPermissions sets it.
		/// </summary>
		private class TicketPermissions
		{
			public bool canTakeOwnership = false;
			public bool canAddNote = false;
			public bool canReply = false;
		}
		#endregion
	}
}
