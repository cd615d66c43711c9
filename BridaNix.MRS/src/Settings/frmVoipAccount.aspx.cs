/*
 * Edits a VoIP account in a popup, loading the account named by the VoipAccountId query value or
 * creating a new one on save when none matches. On first load the agent list is filled and the
 * account's agent is selected before the department-or-group list is built, because that list only
 * offers groups the selected agent belongs to. Each group option carries its department in its
 * value and in a did attribute, and a startup script registered on every request wraps the options
 * under their department names on the client. Saving writes every field back, takes the department
 * from the chosen group and closes the popup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using EvbeDex.Web;
using BridaNix.BusinessLogicLibrary;
using BridaNix.Data;
using System.Web.UI.WebControls;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.HelperClasses.Controls;
using BridaNix.HelperClasses.Translation;

namespace BridaNix.MRS.Settings
{
	public partial class frmVoipAccount : CustomPage
	{


		protected int? VoipAccountId { get; set; }

		protected override void OnInit(EventArgs e)
		{
			// Null when the query value is absent, in which case the Get calls look up id 0.
			VoipAccountId = GetQueryInt("VoipAccountId");

			btnSave.Click += btnSave_Click;
			ddlAgent.AutoPostBack = true;
			ddlAgent.SelectedIndexChanged += ddlAgent_SelectedIndexChanged;

			base.OnInit(e);
		}

		protected void ddlAgent_SelectedIndexChanged(object sender, EventArgs e)
		{

		}

		protected void Page_Load(object sender, EventArgs e)
		{
			Title = GlobalStrings.VoipAccount;

			// LoadAccount must run before LoadDepartments so the group filter uses the account's
			// agent, and SelectDepartmentForAccount must run after it so the option to select
			// already exists.
			if (!IsPostBack)
			{
				LoadAgents();
				LoadAccount();
				LoadDepartments();
				SelectDepartmentForAccount();
				ddlAgent_SelectedIndexChanged(null, null);

			}

			// Registered outside the postback check because a startup script is emitted only in
			// the response for which it is registered, so without it the grouping would be missing
			// after a postback.
			RegisterGroupListScript();
		}

		protected void LoadAgents()
		{
			// The current selection is kept and restored after the list is rebuilt, and the catch
			// ignores a value that is no longer in the list.
			var value = ddlAgent.SelectedValue;

			ddlAgent.Items.Clear();
			// The placeholder has no value, so SelectedValueInt is null for it, and btnSave_Click
			// treats index 0 as nothing chosen.
			ddlAgent.Items.Add(GlobalStrings.ChooseOne, (string)null);

			List<UserEntity> agents = UserEntity.Cache.GetAllAgents(false);

			foreach (UserEntity u in agents.OrderBy(p => p.FullName))
			{
				ddlAgent.Items.Add(u.FullName, u.UserID);
			}

			try
			{
				ddlAgent.SelectedValue = value;
			}
			catch (Exception)
			{

			}
		}

		protected void LoadDepartments(object sender, EventArgs e)
		{
			LoadDepartments();
		}

		private void LoadDepartments()
		{
			ddlDepartmentOrGroup.Items.Clear();
			ddlDepartmentOrGroup.Items.Add(GlobalStrings.ChooseOne, (string)null);

			List<DepartmentEntity> departments = DepartmentEntity.Cache.GetAll(false);
			List<GroupEntity> groups = GroupEntity.Cache.GetAll(false);

			// -1 stands for no agent chosen and turns off the membership filter below.
			int userId = ddlAgent.SelectedValueInt ?? -1;

			foreach (DepartmentEntity d in departments)
			{
				if (!d.IsInternal)
				{
					foreach (GroupEntity g in groups)
					{
						if (!g.IsInternal && g.DepartmentID == d.DepartmentID)
						{

							// When an agent is chosen, groups that agent is not a member of are
							// skipped.
							if (userId != -1)
							{
								bool found = false;
								foreach (UserEntity user in UserEntity.Cache.GetByGroup(g.GroupID))
								{
									if (user.UserID == userId)
									{
										found = true;
										break;
									}
								}
								if (!found)
									continue;
							}

							// Department 4 and group 17 give the value "d4|g17" and did "d4";
							// SaveAccount and SelectDepartmentForAccount depend on this value
							// format, and RegisterGroupListScript depends on the did attribute.
							var item = new ListItem(TranslationHelper.GetTranslation(g.GroupName), "d" + d.DepartmentID + "|g" + g.GroupID);
							item.Attributes["did"] = "d" + d.DepartmentID;
							ddlDepartmentOrGroup.Items.Add(item);

						}
					}
				}
			}
		}

		protected void btnSave_Click(object sender, EventArgs e)
		{
			// Index 0 in both lists is the placeholder with no value, so selecting it in either
			// list counts as a missing required field.
			if (!ValidateSettings() ||
					ddlAgent.SelectedIndex == 0 ||
					ddlDepartmentOrGroup.SelectedIndex == 0)
			{
				ResultFailure = GlobalStrings.OneOrMoreRequiredFieldsNotFilledOut;
				return;
			}



			SaveAccount();


		}

		protected void LoadAccount()
		{
			VoipAccountEntity voipAccount;

			// When no account matches, including a null id looked up as 0, the form stays empty
			// for a new account.
			voipAccount = VoipAccountEntity.Get(VoipAccountId ?? 0);
			if (voipAccount == null)
				return;

			txtPublicCountryCode.IntegerValue = voipAccount.PublicCountryCode;
			txtPublicPhoneNumber.Text = voipAccount.PublicPhoneNumber;
			txtPublicExtension.Text = voipAccount.PublicExtension;
			txtVoipUsername.Text = voipAccount.LoginUsername;
			txtVoipPassword.Text = voipAccount.LoginPassword;
			txtSipServer.Text = voipAccount.SipServer;
			txtSipDomain.Text = voipAccount.SipDomain;
			txtSipPort.Text = voipAccount.SipPort.ToString();
			txtSipAuthName.Text = voipAccount.SipAuthName;
			txtStunServer.Text = voipAccount.StunServer;
			txtStunPort.Text = voipAccount.StunPort.ToString();
			txtVoipMaxLines.Text = voipAccount.MaxPhoneLines.ToString();
			txtMinCallLogLength.Text = voipAccount.MinCallLogLength.ToString();
			chkUseSDP.Checked = voipAccount.UseSDP;
			txtSipOutboundProxyServer.Text = voipAccount.SipOutboundProxy;
			txtSipOutboundProxyPort.Text = voipAccount.SipOutboundProxyPort.ToString();




			try
			{
				// The catch ignores an agent id that is not in the list.
				ddlAgent.SelectedValue = voipAccount.UserID.ToInvariantString();
			}
			catch (Exception)
			{

			}
		}

		private void SelectDepartmentForAccount()
		{
			VoipAccountEntity voipAccount = VoipAccountEntity.Get(VoipAccountId ?? 0);
			if (voipAccount == null)
				return;

			try
			{
				// Built in the same d|g format as the options, and if that group is not listed,
				// for example because the agent is no longer in it, the catch leaves the selection
				// unchanged.
				string value = "d" + voipAccount.DepartmentID.ToInvariantString() + "|g" + voipAccount.GroupID.ToInvariantString();
				ddlDepartmentOrGroup.SelectedValue = value;
			}
			catch (Exception)
			{

			}
		}

		protected void SaveAccount()
		{
			VoipAccountEntity voipAccount;

			// Falls back to a new entity when the id is missing or unknown, so the same path both
			// updates and creates.
			voipAccount = VoipAccountEntity.Get(VoipAccountId ?? 0) ?? new VoipAccountEntity();

			// Only an account without a guid gets one, in the 32-digit hex form without hyphens,
			// so an existing guid is never replaced.
			if (voipAccount.VoipAccountGuid.IsNullOrEmpty())
				voipAccount.VoipAccountGuid = Guid.NewGuid().ToString("n");

			voipAccount.PublicCountryCode = txtPublicCountryCode.IntegerValue;
			voipAccount.PublicPhoneNumber = txtPublicPhoneNumber.Text.Trim();
			voipAccount.PublicExtension = txtPublicExtension.Text.Trim();
			voipAccount.LoginUsername = txtVoipUsername.Text.Trim();
			voipAccount.LoginPassword = txtVoipPassword.Text.Trim();
			voipAccount.SipServer = txtSipServer.Text.Trim();
			voipAccount.SipDomain = txtSipDomain.Text.Trim();
			voipAccount.SipPort = txtSipPort.IntegerValue;
			voipAccount.SipAuthName = txtSipAuthName.Text.Trim();
			voipAccount.StunServer = txtStunServer.Text.Trim();
			voipAccount.StunPort = txtStunPort.IntegerValue;
			voipAccount.MaxPhoneLines = txtVoipMaxLines.IntegerValue;
			voipAccount.MinCallLogLength = txtMinCallLogLength.IntegerValue.Value;
			voipAccount.UseSDP = chkUseSDP.Checked;
			voipAccount.SipOutboundProxy = txtSipOutboundProxyServer.Text.Trim();
			voipAccount.SipOutboundProxyPort = txtSipOutboundProxyPort.IntegerValue;
			voipAccount.UserID = ddlAgent.SelectedValueInt ?? 0;
			int groupId = 0;
			// "d4|g17" splits into "d4" and "g17", and removing "g" gives group 17; a value
			// without "|" leaves groupId at 0.
			string[] parts = ddlDepartmentOrGroup.SelectedValue.Split('|');

			if (parts.Length >= 2)
				int.TryParse(parts[1].Replace("g", ""), out groupId);

			voipAccount.GroupID = groupId;

			// The department comes from the cached group, not from the d part of the value, and if
			// the group is not found DepartmentID keeps its previous value.
			GroupEntity group = GroupEntity.Cache.Get(voipAccount.GroupID);
			if (group != null)
			{
				voipAccount.DepartmentID = group.DepartmentID;
			}

			voipAccount.Save();

			ScriptManager.RegisterStartupScript(this, GetType(),
				"CloseWindow", "ClosePopup();", true);
		}

		public void RegisterGroupListScript()
		{
			// Wrapped in a jQuery ready handler so the select exists before its options are
			// grouped.
			StringBuilder groupsContent = new StringBuilder("$(function() { ");

			foreach (DepartmentEntity department in DepartmentEntity.Cache.GetAll())
			{
				if (department.IsInternal || department.IsDeleted)
					continue;

				// The name is encoded for an HTML attribute and then for a JavaScript string,
				// because it ends up in an attribute inside a string literal of the script.
				string departmentName = HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlAttributeEncode(TranslationHelper.GetTranslation(department.DisplayName)));

				// Finds the options whose did matches this department in the select whose id is
				// the control's ClientID plus "_SettingDropDown" and wraps them in an optgroup
				// labelled with the department name; a department with no matching options adds
				// nothing.
				groupsContent.AppendFormat("$(\"select#{0}_SettingDropDown option[did='d{1}']\").wrapAll(\"<optgroup label='{2}'>\");",
						ddlDepartmentOrGroup.ClientID, department.DepartmentID, departmentName);
			}

			groupsContent.Append(" });");
			ScriptManager.RegisterStartupScript(this, GetType(), "GroupItems", groupsContent.ToString(), true);
		}

	}
}
