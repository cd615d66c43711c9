using System;
using System.Web.UI.WebControls;
using System.Linq;
using BridaNix.Data;
using BridaNix.HelperClasses;
using EvbeDex.Common;
using EvbeDex.Web;

namespace BridaNix.MRS.Settings.CustomFields {
	/// <summary>
	/// Form to edit the definition of a template field (defined by how it is used in a specific custom template)
	/// </summary>
	public class frmTemplateField : SessionPage<CustomTemplateEntity, CustomDataFieldInCustomTemplateEntity> {
		protected EvbeDex.Web.Controls.ButtonBarIcon btnSave;
		protected EvbeDex.Web.Controls.ButtonBarIcon btnCancel;
		protected System.Web.UI.UpdatePanel UpdatePanel1;
		protected EvbeDex.HyperControls.SettingsContainer SettingsContainer1;
		protected EvbeDex.HyperControls.DropDownSetting ddlCustomFields;
		protected EvbeDex.HyperControls.TextSetting lblCustomFieldNA;
		protected EvbeDex.HyperControls.TextSetting lblCustomField;
		protected EvbeDex.HyperControls.TextSettingEx txtDisplayName;
		protected EvbeDex.HyperControls.DropDownSetting ddlVisibility;
		protected EvbeDex.HyperControls.CheckBoxListSetting chkListOptions;

		private CustomDataFieldInCustomTemplateEntity _FieldInTemplate;

		/// <summary>
		/// Gets the child object of the form that is also the field being used in the specific template.
		/// </summary>
		public CustomDataFieldInCustomTemplateEntity FieldInTemplate {
			get {
				if (_FieldInTemplate != null) return _FieldInTemplate;
				CustomDataFieldInCustomTemplateEntity p = new CustomDataFieldInCustomTemplateEntity();
				if (QSSessionChildID != null) {
					p = GetChild(QSSessionChildID.Value);
				}
				_FieldInTemplate = p;
				return p;
			}
		}
		private CustomDataFieldEntity _Field;

		/// <summary>
		/// Gets the custom data field that this template field is using in the specific template field
		/// </summary>
		public CustomDataFieldEntity Field {
			get {
				if (_Field != null) return _Field;
				// Loaded by CustomFieldID; in add mode the new child has CustomFieldID 0 until
				// save.
				_Field = CustomDataFieldEntityBase.Get(FieldInTemplate.CustomFieldID);
				return _Field;
			}
		}

		/// <summary>
		/// Gets a flag indicating if we are editing a template field.
		/// </summary>
		public bool IsEditMode {
			get { return (Request.QueryString["scid"] != null); }
		}

		/// <summary>
		/// Overrides the OnInit event for adding page events
		/// </summary>
		/// <param name="e">Event Arguments</param>
		protected override void OnInit(EventArgs e) {
			ddlCustomFields.SelectedIndexChanged += new EventHandler(ddlCustomFields_SelectedIndexChanged);
			btnSave.Click += new EventHandler(btnSave_Click);
			btnCancel.Click += new EventHandler(btnCancel_Click);
			
			base.OnInit(e);
		}

		/// <summary>
		/// Processes a change in selected custom field when adding a new field.  We update the default display name with the name of the field chosen.
		/// </summary>
		protected void ddlCustomFields_SelectedIndexChanged(object sender, EventArgs e) {
			// Make sure that the name isn't what the specific field already has.
			bool nameIsDefaultFromDDL = false;
			// The display name is replaced only if it still equals some field's name in the list,
			// so a name the user typed by hand is kept.
			for (int i = 0; i < ddlCustomFields.Items.Count; i++) {
				if (ddlCustomFields.Items[i].Text == txtDisplayName.Text) {
					nameIsDefaultFromDDL = true;
					break;
				}
			}

			// If they use the default, we can update the name
			if (nameIsDefaultFromDDL) {
				txtDisplayName.Text = ddlCustomFields.SelectedItem.Text;
			}
		}

		/// <summary>
		/// Page load processing
		/// </summary>
		protected void Page_Load(object sender, EventArgs e) {
			PopupStyle = PopupType.SlidingSettings;
			Title = GlobalStrings.FieldDefinitions;
			
			// If we are not in edit mode, we can select a field from the list of custom fields (using the session data to make sure that we
			// don't show ones that are in the list that have not yet been saved).
			if (IsEditMode) {
				lblCustomField.Visible = true;
			} else {
				// Note that we need data everywhere, so we are not loading this from the cache.
				var allFields = CustomDataFieldEntity.GetAllNonGlobalFields("DisplayName");
				if (!IsPostBack) {
					// Starting list is based on the fields defined at the system, we just want to remove any that was already added in the session form and are not deleted.
					ddlCustomFields.Items.Clear();
					foreach (var field in allFields) {
						bool addIt = true;
						foreach (var session in SessionChildren) {
							// Fields already in the template's session children are left out
							// unless that child is marked deleted, so one field cannot be added
							// twice.
							if (session.Value.CustomFieldID == field.CustomFieldID && (session.Value.SessionDeleted == false)) {
								addIt = false;
								break;
							}
						}
						if (addIt) {
							// Add a field
							ddlCustomFields.Items.Add((field.DisplayName.StartsWith("@") ? ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(field.DisplayName) : field.DisplayName), field.CustomFieldID);
						}
					}

					// If we don't have any left to add, we need to say that there are none.
					// If we don't have any, we dont want something that is not there.
					if (ddlCustomFields.Items.Count == 0) {
						// With nothing to add, the N/A label stays visible, which also makes the
						// save handler refuse to save.
						lblCustomFieldNA.Visible = true;
						lblCustomFieldNA.Text = GlobalStrings.NA;
						ResultFailure = Strings.Settings.CustomFields.frmTemplateField.NoFieldsToAdd;
					} else {
						ddlCustomFields.Visible = true;
						if (!IsPostBack) {
							// Defaults the display name to the first field, matching the first
							// item selected in the dropdown.
							txtDisplayName.Text = ddlCustomFields.Items[0].Text;
						}
					}
				}
			}

			if (!IsPostBack) {
				// Populate the visibility options
				ddlVisibility.Items.Add(GlobalStrings.None, "none");
				ddlVisibility.Items.Add(GlobalStrings.Users, "users");
				ddlVisibility.Items.Add(GlobalStrings.Agents, "agents");
				ddlVisibility.Items.Add(GlobalStrings.Everyone, "everyone"); // use this as the default
				ddlVisibility.SelectedValue = "everyone";

				// Populate the requirement options
				chkListOptions.CheckBoxList.Items.Add(GlobalStrings.RequiredByUsers, "requiredbyusers");
				chkListOptions.CheckBoxList.Items.Add(GlobalStrings.RequiredToAgentRespond, "requiredforresponse");
				chkListOptions.CheckBoxList.Items.Add(GlobalStrings.RequiredToAgentClose, "requiredtoclose");

				// If we have a field, we are in edit mode, so we want to load any existing values (or make a new one if we are in add mode)
				if (FieldInTemplate != null && Field != null) {
					lblCustomField.Text = (Field.DisplayName.StartsWith("@" ) ? GlobalString(Field.DisplayName) : Field.DisplayName);
					txtDisplayName.Text = (FieldInTemplate.DisplayName.StartsWith("@") ? GlobalString(FieldInTemplate.DisplayName) : FieldInTemplate.DisplayName);
					// Two flags map to four choices: IsVisible only is "users", IsVisibleToAgents
					// only is "agents", both is "everyone", neither is "none".
					if (FieldInTemplate.IsVisible && !FieldInTemplate.IsVisibleToAgents) {
						ddlVisibility.SelectedValue = "users";
					} else if (!FieldInTemplate.IsVisible && FieldInTemplate.IsVisibleToAgents) {
						ddlVisibility.SelectedValue = "agents";
					} else if (FieldInTemplate.IsVisible && FieldInTemplate.IsVisibleToAgents) {
						ddlVisibility.SelectedValue = "everyone";
					} else {
						ddlVisibility.SelectedValue = "none";
					}
					foreach (ListItem item in chkListOptions.Items) {
						switch (item.Value.ToLowerInvariant()) {
							case "requiredbyusers":
								item.Selected = FieldInTemplate.IsRequired;
								break;
							case "requiredforresponse":
								item.Selected = FieldInTemplate.IsRequiredToAgentRespondTicket;
								break;
							case "requiredtoclose":
								item.Selected = FieldInTemplate.IsRequiredToAgentCloseTicket;
								break;
							default:
								break;
						}
					}
				}
			}
		}

		/// <summary>
		/// Saves a template field after data checking
		/// </summary>
		protected void btnSave_Click(object sender, EventArgs e) {
			if (!ValidateSettings())
				return;

			// Check for failures with display name / dropdown.
			if (lblCustomFieldNA.Visible) {
				ResultFailure = Strings.Settings.CustomFields.frmTemplateField.NoFieldsToAdd;
				return;
			}
			if (ddlCustomFields.Visible) {
				if (ddlCustomFields.SelectedValueInt == null) {
					ResultFailure = Strings.Settings.CustomFields.frmTemplateField.NoFieldsToAdd;
					return;
				}
			}

			// Validate the text setting
			if (String.IsNullOrEmpty(txtDisplayName.Text.Trim())) {
				ResultFailure = Strings.Settings.CustomFields.frmTemplateField.ErrorNoDisplayName;
				return;
			}

			// Save everything back in the form
			FieldInTemplate.DisplayName = txtDisplayName.Text;
			// Reverse of the load mapping, e.g. "everyone" sets both flags true and "none" sets
			// both false.
			FieldInTemplate.IsVisible = ddlVisibility.SelectedValue.EqualsInvariant("users") || ddlVisibility.SelectedValue.EqualsInvariant("everyone");
			FieldInTemplate.IsVisibleToAgents = ddlVisibility.SelectedValue.EqualsInvariant("agents") || ddlVisibility.SelectedValue.EqualsInvariant("everyone");
			foreach (ListItem item in chkListOptions.Items) {
				switch (item.Value.ToLowerInvariant()) {
					case "requiredbyusers":
						FieldInTemplate.IsRequired = item.Selected;
						break;
					case "requiredforresponse":
						FieldInTemplate.IsRequiredToAgentRespondTicket = item.Selected;
						break;
					case "requiredtoclose":
						FieldInTemplate.IsRequiredToAgentCloseTicket = item.Selected;
						break;
					default:
						break;
				}
			}

			// If we are adding a new field, we need to pay attention to the drop down.
			if (FieldInTemplate.CustomFieldID == 0 && ddlCustomFields.Visible) {
				FieldInTemplate.CustomFieldID = ddlCustomFields.SelectedValueInt.Value;
				// Appended after the live children, e.g. three not deleted gives SortOrder 4.
				FieldInTemplate.SortOrder = SessionChildren.Where(p => !p.Value.SessionDeleted).Count() + 1;
			}
			SaveChild(FieldInTemplate, QSSessionChildID);
			Response.Redirect(WebPath.VirtualAppPath + "Settings/CustomFields/frmTemplate.aspx?sguid=" + SessionGUID);
		}

		/// <summary>
		/// Cancels the edit and goes back to the previous form
		/// </summary>
		protected void btnCancel_Click(object sender, EventArgs e) {
			Response.Redirect(WebPath.VirtualAppPath + "Settings/CustomFields/frmTemplate.aspx?sguid=" + SessionGUID);
		}
	}
}
