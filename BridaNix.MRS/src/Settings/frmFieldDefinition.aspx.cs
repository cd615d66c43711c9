/*
 * Edits one custom data field definition in a popup form. OnInit reads the "columnid" query value
 * and loads the matching entity. On first load, Page_Load fills the data-type and Yes/No lists and
 * copies the entity into the controls. btnSave_Click copies the controls back, validates, saves
 * and closes the popup. The data-type list posts back on change, so
 * ddlDataType_SelectedIndexChanged shows only the default-value control that fits the chosen type.
 * TheColumn is shared by every step: it stays null for a new field, and fields with a special
 * mapping are shown read-only with Save hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using EvbeDex.HyperControls;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.Tickets;

namespace BridaNix.MRS.Settings
{
    public partial class frmFieldDefinition : CustomPage
    {
        #region Private Members

        /// <summary>
        /// Id taken from the "columnid" query value; zero means a new field is being created.
        /// </summary>
        private int ColumnID;
        /// <summary>
        /// Field being edited; null when ColumnID is zero, in which case btnSave_Click creates a
        /// new entity.
        /// </summary>
        private CustomDataFieldEntity TheColumn;

        #endregion
        #region Protected Members

        protected EvbeDex.Web.Controls.ButtonBarIcon btnCancel;
        protected EvbeDex.Web.Controls.ButtonBarIcon btnSave;
        protected System.Web.UI.UpdatePanel UpdatePanel1;
        protected EvbeDex.Web.Controls.WarningMessage StaticFieldTable;
        protected EvbeDex.HyperControls.SettingsContainer SettingsContainer1;
        protected EvbeDex.HyperControls.TextSetting txtFieldID;
        protected EvbeDex.HyperControls.DropDownSetting ddlDataType;
        protected EvbeDex.HyperControls.CheckBoxSetting chkIsOrganizational;
        protected EvbeDex.HyperControls.SettingsContainer SettingsContainer2;
        protected EvbeDex.HyperControls.TextSettingEx txtDefaultValueText;
        protected EvbeDex.HyperControls.DropDownSetting ddlDefaultValueBool;
        protected EvbeDex.HyperControls.CheckBoxSetting chkDefaultUseCurrentDate;
        protected EvbeDex.HyperControls.MultiLineTextSettingEx txtDataOptions;

        #endregion

        protected override void OnInit(EventArgs e)
        {
            // Sends the user to the home page when custom fields are switched off, before anything
            // is loaded.
            if (Global.Settings.CustomFieldsEnabled == false)
            {
                Response.Redirect("~/default.aspx");
            }

            //Query string
            ColumnID = GetQueryInt("columnid");

            //Load column
            if (ColumnID != 0)
            {
                TheColumn = CustomDataFieldEntity.Get(ColumnID);
            }

            //Setup the autopostback
            ddlDataType.AutoPostBack = true;
            // Wiring the handler on every request means a change of data type on postback re-runs
            // the visibility logic.
            ddlDataType.DropDownList.SelectedIndexChanged += new EventHandler(ddlDataType_SelectedIndexChanged);

            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.CustomField;
            if (!IsPostBack)
            {
                //set focus
                txtFieldID.Focus();

                InitDropDowns();
                LoadColumn();

                // Called directly with null arguments to set the initial control visibility for
                // the loaded type, or for the first list item on a new field; the handler ignores
                // its arguments.
                ddlDataType_SelectedIndexChanged(null, null);

                // Built-in fields also hide the free-text default and the organizational checkbox;
                // this runs after the handler call so the handler cannot make them visible again.
                if ((TheColumn != null) && (TheColumn.SpecialMapping != string.Empty))
                {
                    txtDefaultValueText.Visible = false;
                    chkIsOrganizational.Visible = false;
                }
            }
        }

        /// <summary>
        /// The order of these calls is the order shown in the list, and each item's value is the
        /// enum's integer, which LoadColumn and btnSave_Click convert back and forth.
        /// </summary>
        private void InitDropDowns()
        {
            AddDataType(CustomDataFieldEntity.DataTypes.Text);
            AddDataType(CustomDataFieldEntity.DataTypes.Integer);
            AddDataType(CustomDataFieldEntity.DataTypes.DropDown);
            AddDataType(CustomDataFieldEntity.DataTypes.MultiLevelRelationship);
            AddDataType(CustomDataFieldEntity.DataTypes.MultilineText);
            AddDataType(CustomDataFieldEntity.DataTypes.Date);
            AddDataType(CustomDataFieldEntity.DataTypes.DateTime);
            AddDataType(CustomDataFieldEntity.DataTypes.Time);
            AddDataType(CustomDataFieldEntity.DataTypes.Boolean);
            AddDataType(CustomDataFieldEntity.DataTypes.Decimal);
            AddDataType(CustomDataFieldEntity.DataTypes.Money);

            // The empty value means no default and is stored unchanged into DefaultValue on save.
            ddlDefaultValueBool.Items.Add(GlobalStrings.ChooseOne, "");
            ddlDefaultValueBool.Items.Add(GlobalStrings.Yes, "true");
            ddlDefaultValueBool.Items.Add(GlobalStrings.No, "false");
        }

        private void LoadColumn()
        {
            // For a new field the controls keep their initial values.
            if (TheColumn == null)
            {
                return;
            }

            txtFieldID.Text = TheColumn.DisplayName;
            chkIsOrganizational.Checked = TheColumn.IsGlobal;
            //Remove global string marks from the field name
            if (txtFieldID.Text.StartsWith("@"))
            {
                // A name beginning with "@" is passed through the resource manager for display;
                // saving writes back whatever text is then in the box.
                txtFieldID.Text = EvbeDex.Common.ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(txtFieldID.Text);
            }
            // Selects the item whose value is the enum's integer written as a string, the same
            // form AddDataType uses.
            ddlDataType.SelectedValue = ((int)TheColumn.DataType).ToString();
            switch (TheColumn.DataType)
            {
                case CustomDataFieldEntity.DataTypes.Date:
                case CustomDataFieldEntity.DataTypes.DateTime:
                case CustomDataFieldEntity.DataTypes.Time:
                    // Date-like types store the text "DateTime.Now" as their default, and the
                    // checkbox is ticked only for that exact text.
                    chkDefaultUseCurrentDate.Checked = (TheColumn.DefaultValue == "DateTime.Now");
                    break;
                case CustomDataFieldEntity.DataTypes.Boolean:
                    ddlDefaultValueBool.SelectedValue = TheColumn.DefaultValue;
                    break;
                // DropDown, MultiLevelRelationship, MultilineText, Decimal and Money also fall
                // here and use the free-text default.
                default: //both Text and Integer are "default"
                    txtDefaultValueText.Text = TheColumn.DefaultValue;
                    break;
            }

            txtDataOptions.Text = TheColumn.Options;

            //Row is 'Built In'
            bool bCanEdit = string.IsNullOrEmpty(TheColumn.SpecialMapping);
            // A non-empty SpecialMapping marks a built-in field: the warning appears, name and
            // type become read-only, and Save is hidden.
            StaticFieldTable.Visible = !bCanEdit;
            txtFieldID.ReadOnly = !bCanEdit;
            ddlDataType.ReadOnly = !bCanEdit;

            btnSave.Visible = bCanEdit;
        }

        private void AddDataType(CustomDataFieldEntity.DataTypes dt)
        {
            // Item text is the translated type name, and the value is the enum integer.
            ddlDataType.Items.Add(GlobalString(CustomDataFieldEntity.GetDataTypeName(dt)), (int)dt);
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            //Validate
            if (ValidateSettings() == false)
            {
                return;
            }

            // A new field takes the organizational checkbox value directly, with no template
            // check.
            if (TheColumn == null)
            {
                TheColumn = new CustomDataFieldEntity();
                TheColumn.IsGlobal = chkIsOrganizational.Checked;
            }
            else if (chkIsOrganizational.Checked)
            {
                // An existing field may become organizational only when no custom template uses
                // it; otherwise the save stops with an error and nothing is written. Clearing the
                // checkbox needs no check.
                if (CustomDataFieldsInCustomTemplateEntity.GetByCustomFieldID(TheColumn.CustomFieldID).Count == 0)
                {
                    TheColumn.IsGlobal = true;
                }
                else
                {
                    ResultFailure = GlobalStrings.CustomFieldInTemplate;
                    return;
                }
            }
            else
            {
                TheColumn.IsGlobal = false;
            }

            TheColumn.DisplayName = txtFieldID.Text.Trim();
            // Reverses the enum-to-integer mapping used when the list was filled.
            TheColumn.DataType = (CustomDataFieldEntity.DataTypes)int.Parse(ddlDataType.SelectedValue);
            switch (TheColumn.DataType)
            {
                case CustomDataFieldEntity.DataTypes.Date:
                case CustomDataFieldEntity.DataTypes.DateTime:
                case CustomDataFieldEntity.DataTypes.Time:
                    // Only the "DateTime.Now" text or an empty string is stored for date-like
                    // types.
                    TheColumn.DefaultValue = chkDefaultUseCurrentDate.Checked ? "DateTime.Now" : string.Empty;
                    break;
                case CustomDataFieldEntity.DataTypes.Boolean:
                    TheColumn.DefaultValue = ddlDefaultValueBool.SelectedValue;
                    break;
                default: //both Text and Integer are "default"
                    TheColumn.DefaultValue = txtDefaultValueText.Text.Trim();
                    break;
            }

            if (txtDataOptions.Visible)
            {
                // Options are rewritten only while the box is visible, i.e. for DropDown and
                // MultiLevelRelationship. Splitting on CR and LF with empty entries removed drops
                // blank lines, so "a\r\n\r\nb" is saved as "a\r\nb".
                TheColumn.Options = EvbeDex.Common.TextHelper.JoinStrings(txtDataOptions.Text.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries), "\r\n");
            }

            List<string> allCustomFieldCSV = new List<string>();
            // Rejects the save when any option line repeats exactly (case-sensitive); for example
            // "Red", "Blue", "Red" fails on the second "Red" before anything is saved.
            foreach (string strField in TheColumn.Options.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (allCustomFieldCSV.Contains(strField))
                {
                    ResultFailure = GlobalStrings.DuplicateItemError;
                    return;
                }
                allCustomFieldCSV.Add(strField);
            }

            TheColumn.Save();
            
            // The entity cache is cleared after saving so later reads see the new definition; the
            // startup script then closes the popup.
            CustomDataFieldEntity.Cache.Clear();
            ClientScript.RegisterStartupScript(GetType(), "saveUrl", "ClosePopup();", true);
        }

        protected void ddlDataType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The options box appears only for DropDown and MultiLevelRelationship.
            txtDataOptions.Visible = (ddlDataType.SelectedValue == ((int)CustomDataFieldEntity.DataTypes.DropDown).ToString()) || (ddlDataType.SelectedValue == ((int)CustomDataFieldEntity.DataTypes.MultiLevelRelationship).ToString());

            // Text, numeric and list types take their default from the free-text box.
            txtDefaultValueText.Visible = (ddlDataType.SelectedValue == ((int)CustomDataFieldEntity.DataTypes.Text).ToString()) ||
                (ddlDataType.SelectedValue == ((int)CustomDataFieldEntity.DataTypes.Integer).ToString()) ||
                (ddlDataType.SelectedValue == ((int)CustomDataFieldEntity.DataTypes.DropDown).ToString()) ||
                (ddlDataType.SelectedValue == ((int)CustomDataFieldEntity.DataTypes.MultiLevelRelationship).ToString()) ||
                (ddlDataType.SelectedValue == ((int)CustomDataFieldEntity.DataTypes.MultilineText).ToString()) ||
                (ddlDataType.SelectedValue == ((int)CustomDataFieldEntity.DataTypes.Decimal).ToString()) ||
                (ddlDataType.SelectedValue == ((int)CustomDataFieldEntity.DataTypes.Money).ToString());

            // Date, DateTime and Time offer only the "use current date" default.
            chkDefaultUseCurrentDate.Visible = (ddlDataType.SelectedValue == ((int)CustomDataFieldEntity.DataTypes.Date).ToString()) ||
                (ddlDataType.SelectedValue == ((int)CustomDataFieldEntity.DataTypes.DateTime).ToString()) ||
                (ddlDataType.SelectedValue == ((int)CustomDataFieldEntity.DataTypes.Time).ToString());

            // Boolean uses the Yes/No list, whose empty item means no default.
            ddlDefaultValueBool.Visible = ddlDataType.SelectedValue == ((int)CustomDataFieldEntity.DataTypes.Boolean).ToString();
        }
    }
}
