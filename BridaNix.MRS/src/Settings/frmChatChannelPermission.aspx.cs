/*
 * Edits one chat channel permission kept in the SessionPage's session child list, then returns to
 * the channel settings form. OnInit wires the buttons and the criteria drop-down, and sends the
 * user to Default.aspx when enterprise functionality or agent chat rooms are off. Page_Load fills
 * the lists once and, in edit mode, preselects the stored permission's values. btnSave_Click
 * rebuilds the permission from the selected criteria, checks it with Validate against the other
 * session children, and stores it through SaveChild before redirecting.
 */
using System;
using BridaNix.HelperClasses;
using BridaNix.Data;
using EvbeDex.Web;

namespace BridaNix.MRS.Settings {
	public class frmChatChannelPermission : SessionPage<ChatChannelEntity, ChatChannelPermissionEntity> {
		protected EvbeDex.Web.Controls.ButtonBarIcon btnSave;
		protected EvbeDex.Web.Controls.ButtonBarIcon btnCancel;
		protected System.Web.UI.UpdatePanel UpdatePanel1;
		protected EvbeDex.HyperControls.SettingsContainer SettingsContainer1;
		protected EvbeDex.HyperControls.DropDownSetting ddCriteria;
		protected EvbeDex.HyperControls.DropDownSetting ddDepartments;
		protected EvbeDex.HyperControls.DropDownSetting ddGroups;
		protected EvbeDex.HyperControls.DropDownSetting ddAgents;
		protected EvbeDex.HyperControls.DropDownSetting ddAccess;

		/// <summary>
		/// On init virtual method
		/// </summary>
		/// <param name="e"></param>
		protected override void OnInit(EventArgs e) {
			btnSave.Click += new EventHandler(btnSave_Click);
			btnCancel.Click += new EventHandler(btnCancel_Click);
			ddCriteria.SelectedIndexChanged += new EventHandler(ddCriteria_SelectedIndexChanged);
			// This check runs before base.OnInit, so the page is left before any base
			// initialisation takes place.
			if (!HelperClasses.CustomPage.HasEnterpriseFunctionality || !Global.Settings.DB_EnableAgentChatRooms) {
				Response.Redirect(WebPath.VirtualAppPath + "Default.aspx");
			}
			base.OnInit(e);
		}

		private ChatChannelPermissionEntity _Permission;

		/// <summary>
		/// Gets a flag for if the editing form is in add or edit mode
		/// </summary>
		public bool IsEditing {
			get {
				// Only the presence of the scid key is tested. The value itself is read separately
				// through QSSessionChildID in Permission.
				return (Request.QueryString["scid"] != null ? true : false);
			}
		}

		/// <summary>
		/// Gets an editable instance of the permission being edited or added
		/// </summary>
		public ChatChannelPermissionEntity Permission {
			get {
				// Caching the entity makes Page_Load and btnSave_Click work on the same instance
				// within one request. In add mode it is a fresh entity with no department, group
				// or user set.
				if (_Permission != null) return _Permission;
				ChatChannelPermissionEntity p = new ChatChannelPermissionEntity();
				if (QSSessionChildID != null) {
					p = GetChild(QSSessionChildID.Value);
				}
				_Permission = p;
				return p;
			}
			set {
				_Permission = value;
			}
		}

		protected void Page_Load(object sender, EventArgs e) {
			(Master as EvbeDex.MasterPages.V5.Inner).HideTitleBar = true;
			Title = GlobalStrings.Permissions;
			if (!IsPostBack) {
				// "All" is always offered. The other criteria are added further down, only when
				// their list ended up non-empty.
				ddCriteria.Items.Add(new System.Web.UI.WebControls.ListItem(GlobalStrings.All, "All"));
				foreach (DepartmentEntity d in Data.Caching.DepartmentCache.GetAll()) {
					if (!d.IsInternal && !d.IsDeleted) {
						ddDepartments.Items.Add(new System.Web.UI.WebControls.ListItem(d.DisplayName, d.DepartmentID.ToString()));
					}
				}

				foreach (GroupEntity g in Data.Caching.GroupCache.GetAll()) {
					if (!g.IsInternal && !g.IsDeleted) {
						ddGroups.Items.Add(new System.Web.UI.WebControls.ListItem(g.GroupName, g.GroupID.ToString()));
					}
				}

				foreach (UserEntity u in Data.Caching.UserCache.GetAllAgents()) {
					if (!u.IsDeleted) {
						ddAgents.Items.Add(new System.Web.UI.WebControls.ListItem(u.UserName, u.UserID.ToString()));
					}
				}

				// For example, if every group is internal or deleted, ddGroups stays empty and
				// "ByGroup" is never offered.
				if (ddDepartments.Items.Count > 0) ddCriteria.Items.Add(new System.Web.UI.WebControls.ListItem(GlobalStrings.ByDepartment, "ByDepartment"));
				if (ddGroups.Items.Count > 0) ddCriteria.Items.Add(new System.Web.UI.WebControls.ListItem(GlobalStrings.ByGroup, "ByGroup"));
				if (ddAgents.Items.Count > 0) ddCriteria.Items.Add(new System.Web.UI.WebControls.ListItem(GlobalStrings.ByUser, "ByAgent"));

				ddAccess.Items.Add(new System.Web.UI.WebControls.ListItem(GlobalStrings.Allow, "Allow"));
				ddAccess.Items.Add(new System.Web.UI.WebControls.ListItem(GlobalStrings.Deny, "Deny"));

				if (IsEditing) {
					// The checks run in the order department, group, user. The first target that
					// is set decides the criteria, and a permission with none set is shown as All.
					if (Permission.DepartmentID != null) {
						ddCriteria.SelectedValue = "ByDepartment";
						ddDepartments.SelectedValue = Permission.DepartmentID.Value.ToString();
					} else if (Permission.GroupID != null) {
						ddCriteria.SelectedValue = "ByGroup";
						ddGroups.SelectedValue = Permission.GroupID.Value.ToString();
					} else if (Permission.UserID != null) {
						ddCriteria.SelectedValue = "ByAgent";
						ddAgents.SelectedValue = Permission.UserID.Value.ToString();
					} else {
						ddCriteria.SelectedValue = "All";
					}

					ddAccess.SelectedValue = (Permission.IsAllowed ? "Allow" : "Deny");
				} else {
					ddCriteria.SelectedValue = "All";
				}
				
				// Running this on first load makes the visible list match the preselected
				// criteria. Later changes arrive through ddCriteria_SelectedIndexChanged.
				ToggleDropDowns();
			}
		}

		protected void btnSave_Click(object sender, EventArgs e) {
			int foundId = -1;
			// All three targets are cleared first, so switching criteria does not keep the old
			// target. "All", or an ID that fails to parse, leaves the permission with no target.
			Permission.DepartmentID = null;
			Permission.GroupID = null;
			Permission.UserID = null;

			switch (ddCriteria.SelectedValue.ToUpperInvariant()) {
				case "BYDEPARTMENT":
					if (Int32.TryParse(ddDepartments.SelectedValue, out foundId)) {
						Permission.DepartmentID = foundId;
					}
					break;
				case "BYGROUP":
					if (Int32.TryParse(ddGroups.SelectedValue, out foundId)) {
						Permission.GroupID = foundId;
					}
					break;
				case "BYAGENT":
					if (Int32.TryParse(ddAgents.SelectedValue, out foundId)) {
						Permission.UserID = foundId;
					}
					break;
			}
			Permission.IsAllowed = ddAccess.SelectedValue.EqualsInvariant("Allow");

			string message = String.Empty;
			// Validate always sets a message when it fails, so in practice any failed check blocks
			// the save.
			if (!Validate(QSSessionChildID, Permission, out message) && !String.IsNullOrEmpty(message)) {
				ResultFailure = message;
				return;
			}

			SaveChild(Permission, QSSessionChildID);
			Response.Redirect(WebPath.VirtualAppPath + "Settings/frmChatChannelSettings.aspx?sguid=" + SessionGUID);
		}

		protected void btnCancel_Click(object sender, EventArgs e) {
			Response.Redirect(WebPath.VirtualAppPath + "Settings/frmChatChannelSettings.aspx?sguid=" + SessionGUID);
		}

		protected void ddCriteria_SelectedIndexChanged(object sender, EventArgs e) {
			ToggleDropDowns();
		}

		public void ToggleDropDowns() {
			ddDepartments.Visible = ddCriteria.SelectedValue.EqualsInvariant("BYDEPARTMENT");
			ddGroups.Visible = ddCriteria.SelectedValue.EqualsInvariant("BYGROUP");
			ddAgents.Visible = ddCriteria.SelectedValue.EqualsInvariant("BYAGENT");
		}

		/// <summary>
		/// Each non-deleted session child is compared in turn, except the one whose key equals
		/// scid. A match means both are IsAllowAll, or both share the same non-null department,
		/// group or user. For example, an existing Allow for group 5 and a new Deny for group 5
		/// give ChannelPermissionError, while a second Allow for group 5 gives
		/// ChannelPermDuplicateError. The loop stops at the first match.
		/// </summary>
		public bool Validate(int? scid, ChatChannelPermissionEntity permToCheck, out string message) {
			message = String.Empty;
			bool passes = true;

			//checks to see if the new permission being added conflicts with any existing permissions.
			//1st checks if there is an allow permission automatically granting access 
			//2nd over arching restriction checking for a second left to right if conflicting criteria
			foreach (var existing in SessionChildren) {
				if (!existing.Value.SessionDeleted) {
					if (scid != null && existing.Key == scid && scid != null) {
						continue;
					}

					// An entry with the same non-zero ID is treated as the permission itself and
					// is skipped. Unsaved entries have ID 0 and are always compared.
					if (permToCheck.ChatChannelPermissionID != existing.Value.ChatChannelPermissionID || permToCheck.ChatChannelPermissionID == 0) {
						bool isMatched = (
							(existing.Value.IsAllowAll && permToCheck.IsAllowAll) ||
							 (existing.Value.DepartmentID != null && existing.Value.DepartmentID == permToCheck.DepartmentID) ||
							 (existing.Value.GroupID != null && existing.Value.GroupID == permToCheck.GroupID) ||
							 (existing.Value.UserID != null && existing.Value.UserID == permToCheck.UserID));
						
						if (existing.Value.IsAllowed != permToCheck.IsAllowed && isMatched) {
							passes = false;
							message = GlobalStrings.ChannelPermissionError;
						} else if (existing.Value.IsAllowed == permToCheck.IsAllowed && isMatched) {
							passes = false;
							message = GlobalStrings.ChannelPermDuplicateError;
						}
						
						if(!passes){
							break;
						}
					}
				}
			}
			return passes;
		}
	}
}
