/*
 * Lets a user add or edit one custom data field's placement inside a custom template that is being
 * edited in the session, and returns to the template page afterwards. On first load, Page_Load
 * fills the field picker (add mode only), the visibility list and the option checkboxes, then
 * copies the stored values into them; btnSave_Click does the reverse mapping and stores the result
 * through SaveChild. FieldInTemplate and Field are loaded lazily and cached in private fields for
 * the rest of the request, so every member reads the same child record. Both Save and Cancel
 * redirect to frmTemplate.aspx with the same SessionGUID, so the parent template's session edits
 * carry on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using BridaNix.Data;
using EvbeDex.Common;
using EvbeDex.HyperControls;

namespace BridaNix.MRS.Settings
{
    public class frmTemplateField : HelperClasses.SessionPage<CustomTemplateEntity, CustomDataFieldsInCustomTemplateEntity>
    {
        /// <summary>
        /// Cache behind FieldInTemplate; null until the property is first read in this request.
        /// </summary>
        private CustomDataFieldsInCustomTemplateEntity _FieldInTemplate;
        /// <summary>
        /// Cache behind Field, filled from FieldInTemplate.CustomFieldID on first read.
        /// </summary>
        private CustomDataFieldEntity _Field;

        protected EvbeDex.Web.WebControls.MenuBar menuBarTemplateField;
        protected EvbeDex.Web.WebControls.MenuItem btnSave;
        protected EvbeDex.Web.WebControls.MenuItem btnCancel;
        protected UpdatePanel UpdatePanel1;
        protected SettingsContainer SettingsContainer1;
        protected DropDownSetting ddlCustomFields;
        protected TextSetting lblCustomFieldNA;
        protected TextSetting lblCustomField;
        protected TextSettingEx txtDisplayName;
        protected DropDownSetting ddlVisibility;
        protected CheckBoxListSetting chkListOptions;

        protected override void OnInit(EventArgs e)
        {
            // Handlers are attached before base.OnInit so they are in place before postback events
            // are raised.
            ddlCustomFields.SelectedIndexChanged += ddlCustomFields_SelectedIndexChanged;
            btnSave.Click += btnSave_Click;
            btnCancel.Click += btnCancel_Click;
            base.OnInit(e);
        }

        #region Properties
        /// <summary>
        /// The CustomDataFieldInTemplate from the session, or a new one if not applicable.
        /// </summary>
        public CustomDataFieldsInCustomTemplateEntity FieldInTemplate
        {
            get
            {
                // After the first call, the same instance is returned, so changes made in
                // btnSave_Click land on the object that SaveChild receives.
                if (_FieldInTemplate != null)
                    return _FieldInTemplate;

                CustomDataFieldsInCustomTemplateEntity child = new CustomDataFieldsInCustomTemplateEntity();
                // Without a session child ID in the request, the page works on a fresh entity,
                // which btnSave_Click treats as an add.
                if (QSSessionChildID != null)
                    child = GetChild(QSSessionChildID.Value);

                _FieldInTemplate = child;
                return child;
            }
        }

        /// <summary>
        /// The CustomField.
        /// </summary>
        public CustomDataFieldEntity Field
        {
            get
            {
                if (_Field != null)
                    return _Field;

                // Depends on FieldInTemplate, so reading Field also loads and caches the child
                // record.
                _Field = CustomDataFieldEntity.Get(FieldInTemplate.CustomFieldID);

                return _Field;
            }
        }

        /// <summary>
        /// Indicates whether the page is in edit mode.
        /// </summary>
        public bool IsEditMode
        {
            get
            {
                // Edit mode is decided only by whether the "scid" query key is present, not by its
                // value.
                return Request.QueryString["scid"] != null;
            }
        }
        #endregion


        protected void ddlCustomFields_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The display name is replaced only if it still equals one of the listed field names,
            // so a name the user typed is kept. Example: "Priority" matches an item, so choosing
            // "Region" sets it to "Region"; "My label" matches none and stays.
            bool canOverwriteDescription = false;
            for (int i = 0; i < ddlCustomFields.Items.Count; i++)
            {
                if (ddlCustomFields.Items[i].Text == txtDisplayName.Text)
                {
                    canOverwriteDescription = true;
                    break;
                }
            }

            if (canOverwriteDescription)
                txtDisplayName.Text = ddlCustomFields.SelectedItem.Text;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            PopupStyle = PopupType.Large;
            Title = GlobalStrings.FieldDefinitions;
            if (IsEditMode)
            {
                // In edit mode the field cannot be changed, so only its name is shown as a label
                // and the picker is not filled.
                lblCustomField.Visible = true;
            }
            else
            {
                List<CustomDataFieldEntity> templates = CustomDataFieldEntity.GetAllNonGlobalFields("DisplayName");
                if (!IsPostBack)
                {
                    ddlCustomFields.Items.Clear();
                    foreach (CustomDataFieldEntity custom in templates)
                    {
                        bool canUseField = true;
                        // A field is left out of the picker when a session child that is not
                        // marked SessionDeleted already uses it, so a template cannot hold the
                        // same field twice; deleted children free their field again.
                        foreach (KeyValuePair<int, CustomDataFieldsInCustomTemplateEntity> entry in SessionChildren)
                        {
                            if (entry.Value.CustomFieldID == custom.CustomFieldID && !entry.Value.SessionDeleted)
                            {
                                canUseField = false;
                                break;
                            }
                        }
                        if (canUseField)
                            ddlCustomFields.Items.Add(custom.DisplayName.StartsWith("@") ? ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(custom.DisplayName) : custom.DisplayName, custom.CustomFieldID);
                    }
                    // With nothing left to add, the N/A label is shown and the failure message is
                    // set; btnSave_Click checks that label's visibility and refuses to save.
                    if (ddlCustomFields.Items.Count == 0)
                    {
                        lblCustomFieldNA.Visible = true;
                        lblCustomFieldNA.Text = GlobalStrings.NA;
                        ResultFailure = Strings.Settings.frmTemplateField.NoFieldsToAdd;
                    }
                    else
                    {
                        ddlCustomFields.Visible = true;
                        if (!IsPostBack)
                            txtDisplayName.Text = ddlCustomFields.Items[0].Text;
                    }
                }
            }

            if (!IsPostBack)
            {
                // List items are added only on the first load; on postback the values the user
                // chose are kept.
                ddlVisibility.Items.Add(GlobalStrings.None, "none");
                ddlVisibility.Items.Add(GlobalStrings.EndUsers, "users");
                ddlVisibility.Items.Add(GlobalStrings.Agents, "agents");
                ddlVisibility.Items.Add(GlobalStrings.Everyone, "everyone");
                ddlVisibility.SelectedValue = "everyone";

                chkListOptions.CheckBoxList.Items.Add(GlobalStrings.RequiredByUsers, "requiredbyusers");
                chkListOptions.CheckBoxList.Items.Add(GlobalStrings.RequiredToAgentRespond, "requiredforresponse");
                chkListOptions.CheckBoxList.Items.Add(GlobalStrings.RequiredToAgentClose, "requiredtoclose");
                chkListOptions.CheckBoxList.Items.Add(GlobalStrings.ShowInConvoWidget, "showinconvowidget");
                
                if (FieldInTemplate != null && Field != null)
                {
                    lblCustomField.Text = Field.DisplayName.StartsWith("@") ? GlobalString(Field.DisplayName) : Field.DisplayName;
                    txtDisplayName.Text = FieldInTemplate.DisplayName.StartsWith("@") ? GlobalString(FieldInTemplate.DisplayName) : FieldInTemplate.DisplayName;

                    // Two stored flags map to four choices: IsVisible means end users,
                    // IsVisibleToAgents means agents. Example: IsVisible true and
                    // IsVisibleToAgents false gives "users"; both false gives "none".
                    if (FieldInTemplate.IsVisible && !FieldInTemplate.IsVisibleToAgents)
                        ddlVisibility.SelectedValue = "users";
                    else if (!FieldInTemplate.IsVisible && FieldInTemplate.IsVisibleToAgents)
                        ddlVisibility.SelectedValue = "agents";
                    else if (FieldInTemplate.IsVisible && FieldInTemplate.IsVisibleToAgents)
                        ddlVisibility.SelectedValue = "everyone";
                    else
                        ddlVisibility.SelectedValue = "none";

                    // Each checkbox value is matched in lower case to one boolean on the child;
                    // any other value is left unchanged.
                    foreach (System.Web.UI.WebControls.ListItem li in chkListOptions.Items)
                    {                        
                        switch(li.Value.ToLowerInvariant())
                        {
                            case "requiredbyusers":
                                li.Selected = FieldInTemplate.IsRequired;
                                break;
                            case "requiredforresponse":
                                li.Selected = FieldInTemplate.IsRequiredToAgentRespondTicket;
                                break;
                            case "requiredtoclose":
                                li.Selected = FieldInTemplate.IsRequiredToAgentCloseTicket;
                                break;
                            case "showinconvowidget":
                                li.Selected = FieldInTemplate.IsVisibleInWidget;
                                break;                            
                        }
                    }
                }
            }
        }        

        protected void btnSave_Click(object sender, EventArgs e)
        {
            // The checks run in order and the first one that fails sets ResultFailure and stops;
            // nothing is written to FieldInTemplate until all pass.
            if (!ValidateSettings())
                return;

            if (lblCustomFieldNA.Visible)
            {
                ResultFailure = Strings.Settings.frmTemplateField.NoFieldsToAdd;
                return;
            }

            if (ddlCustomFields.Visible && ddlCustomFields.SelectedValueInt == null)
            {
                ResultFailure = Strings.Settings.frmTemplateField.NoFieldsToAdd;
                return;
            }

            if (string.IsNullOrEmpty(txtDisplayName.Text.Trim()))
            {
                ResultFailure = Strings.Settings.frmTemplateField.ErrorNoDisplayName;
                return;
            }

            FieldInTemplate.DisplayName = txtDisplayName.Text.Trim();
            // Reverse of the Page_Load mapping: "everyone" sets both flags, "none" clears both.
            FieldInTemplate.IsVisible = ddlVisibility.SelectedValue.EqualsInvariant("users") || ddlVisibility.SelectedValue.EqualsInvariant("everyone");
            FieldInTemplate.IsVisibleToAgents = ddlVisibility.SelectedValue.EqualsInvariant("agents") || ddlVisibility.SelectedValue.EqualsInvariant("everyone");
            foreach (System.Web.UI.WebControls.ListItem li in chkListOptions.Items)
            {
                switch (li.Value.ToLowerInvariant())
                {
                    case "requiredbyusers":
                        FieldInTemplate.IsRequired = li.Selected;
                        break;
                    case "requiredforresponse":
                        FieldInTemplate.IsRequiredToAgentRespondTicket = li.Selected;
                        break;
                    case "requiredtoclose":
                        FieldInTemplate.IsRequiredToAgentCloseTicket = li.Selected;
                        break;
                    case "showinconvowidget":
                        FieldInTemplate.IsVisibleInWidget = li.Selected;
                        break;
                }
            }
            // A CustomFieldID of 0 marks a new child; only then is the picked field assigned and
            // the child placed last. Example: three non-deleted children and one deleted child
            // give SortOrder 4.
            if (FieldInTemplate.CustomFieldID == 0 && ddlCustomFields.Visible)
            {
                FieldInTemplate.CustomFieldID = ddlCustomFields.SelectedValueInt.Value;
                FieldInTemplate.SortOrder = SessionChildren.Where(p => !p.Value.SessionDeleted).Count() + 1;
            }

            // QSSessionChildID is passed as given, so it is null for a new child and the existing
            // ID when editing.
            SaveChild(FieldInTemplate, QSSessionChildID);

            Response.Redirect(EvbeDex.Web.WebPath.VirtualAppPath + "Settings/frmTemplate.aspx?sguid=" + SessionGUID);
        }

        protected void btnCancel_Click(object sender, EventArgs e)
        {
            Response.Redirect(EvbeDex.Web.WebPath.VirtualAppPath + "Settings/frmTemplate.aspx?sguid=" + SessionGUID);
        }
    }
}
