/*
 * Settings page for creating or editing one custom data field. The column id comes from the query
 * string, the matching entity is fetched during init, and the form is filled from it on first
 * load. Choosing a data type posts back and toggles which default-value and options inputs are
 * shown. Save reads only the input that fits the type, checks the options for duplicates, persists
 * the entity, clears the custom field cache and returns to the field list. Fields with a special
 * mapping open read-only, with the save button hidden.
 */
#region ° Using Directives °

using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using EvbeDex.Common;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using EvbeDex.HyperControls;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Interface;
using BridaNix.Data;
using BridaNix.Business;
using BridaNix.Data.Caching;
using BridaNix.MRS.HelperClasses;

#endregion

namespace BridaNix.MRS.Settings.CustomFields
{
    public class frmFieldDefinition : CustomPage
    {
        /// <summary>
        /// A zero id leaves TheColumn null, which the page treats as creating a new field.
        /// </summary>
        private int ColumnID;
        /// <summary>
        /// Loaded in OnInit, so both the first load and every postback see the same entity; it
        /// stays null for a new field until save creates one.
        /// </summary>
        private CustomDataFieldEntity TheColumn;
        protected ButtonBarIcon SaveIcon;
        protected ButtonBarIcon CancelIcon;
        protected System.Web.UI.UpdatePanel UpdatePanel1;
        protected WarningMessage StaticFieldTable;
        protected SettingsContainer SettingsContainer1;
        protected TextSetting txtFieldID;
        protected DropDownSetting ddlDataType;
        protected CheckBoxSetting chkIsOrganizational;
        protected TextSettingEx txtDefaultValueText;
        protected DropDownSetting ddlDefaultValueBool;
        protected CheckBoxSetting chkDefaultUseCurrentDate;
        protected MultiLineTextSettingEx txtDataOptions;

        protected override void OnInit(EventArgs e)
        {
            // With custom fields turned off, the page redirects home before any control is set up.
            if (!Global.Settings.CustomFieldsEnabled)
                Response.Redirect("~/default.aspx");
            ColumnID = GetQueryInt("columnid");
            if (ColumnID != 0)
                TheColumn = CustomDataFieldEntity.Get(ColumnID);

            // Hooking the inner drop-down's event in OnInit, before postback data is processed,
            // lets the handler run on the postback that AutoPostBack triggers.
            ddlDataType.AutoPostBack = true;
            ddlDataType.DropDownList.SelectedIndexChanged += new EventHandler(ddlDataType_SelectedIndexChanged);
            base.OnInit(e);
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                txtFieldID.Focus();
                InitDropDowns();
                LoadColumn();
                // Called directly because no change event fires on the first load, yet the inputs
                // must match the loaded type.
                ddlDataType_SelectedIndexChanged(null, null);
                // A mapped field also loses the default text box and organizational checkbox, on
                // top of the read-only state that LoadColumn sets.
                if (TheColumn != null && TheColumn.SpecialMapping != string.Empty)
                {
                    txtDefaultValueText.Visible = false;
                    chkIsOrganizational.Visible = false;
                }
            }
        }
        /// <summary>
        /// Initializes the DataType drop down control
        /// </summary>
        private void InitDropDowns()
        {
            AddDataType(CustomDataFieldEntity.DataTypes.Number);
            AddDataType(CustomDataFieldEntity.DataTypes.URL);
            AddDataType(CustomDataFieldEntity.DataTypes.Choice);
            AddDataType(CustomDataFieldEntity.DataTypes.ChoiceWithFillIn);
            AddDataType(CustomDataFieldEntity.DataTypes.SingleLineText);
            AddDataType(CustomDataFieldEntity.DataTypes.Date);
            AddDataType(CustomDataFieldEntity.DataTypes.Time);
            AddDataType(CustomDataFieldEntity.DataTypes.DateTime);
            AddDataType(CustomDataFieldEntity.DataTypes.Boolean);
            AddDataType(CustomDataFieldEntity.DataTypes.MultipleLineText);
            AddDataType(CustomDataFieldEntity.DataTypes.PictureURL);

            // The first item has an empty value, so a boolean field can be saved with no default.
            ddlDefaultValueBool.Items.Add(GlobalStrings.ChooseOne, "");
            ddlDefaultValueBool.Items.Add(GlobalStrings.Yes, "true");
            ddlDefaultValueBool.Items.Add(GlobalStrings.No, "false");
        }
        private void LoadColumn()
        {
            if (TheColumn == null) return;
            txtFieldID.Text = TheColumn.DisplayName;
            chkIsOrganizational.Checked = TheColumn.IsGlobal;
            // Names starting with @ are treated as resource keys and shown as their localized
            // text.
            if (txtFieldID.Text.StartsWith("@"))
                txtFieldID.Text = ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(txtFieldID.Text);
            // Item values are the enum's integer values as AddDataType adds them, so the stored
            // type is selected by its number as a string.
            ddlDataType.SelectedValue = ((int)TheColumn.DataType).ToString();
            switch (TheColumn.DataType)
            {
                case CustomDataFieldEntity.DataTypes.Date:
                case CustomDataFieldEntity.DataTypes.Time:
                case CustomDataFieldEntity.DataTypes.DateTime:
                    // Date-like types keep the literal text DateTime.Now as their default when the
                    // checkbox is on; any other stored value leaves it unchecked.
                    chkDefaultUseCurrentDate.Checked = TheColumn.DefaultValue == "DateTime.Now";
                    break;
                case CustomDataFieldEntity.DataTypes.Boolean:
                    ddlDefaultValueBool.SelectedValue = TheColumn.DefaultValue;
                    break;
                default:
                    txtDefaultValueText.Text = TheColumn.DefaultValue;
                    break;
            }
            txtDataOptions.Text = TheColumn.Options;
            bool isEditable = String.IsNullOrEmpty(TheColumn.SpecialMapping);
            StaticFieldTable.Visible = !isEditable;
            txtFieldID.ReadOnly = !isEditable;
            ddlDataType.ReadOnly = !isEditable;
            SaveIcon.Visible = isEditable;
        }
        private void AddDataType(CustomDataFieldEntity.DataTypes dt)
        {
            // The visible text is the localized type name, and the item value is the enum number
            // that save parses back with Int32.Parse.
            ddlDataType.Items.Add(GlobalString(CustomDataFieldEntity.GetDataTypeName(dt)), (int)dt);
        }
        protected void SaveTextImageButton_Click(object sender, EventArgs e)
        {
            if (!ValidateSettings()) return;
            if (TheColumn == null)
                TheColumn = new CustomDataFieldEntity();
            TheColumn.DisplayName = txtFieldID.Text.Trim();
            TheColumn.DataType = (CustomDataFieldEntity.DataTypes)Int32.Parse(ddlDataType.SelectedValue);
            switch (TheColumn.DataType)
            {
                case CustomDataFieldEntity.DataTypes.Date:
                case CustomDataFieldEntity.DataTypes.Time:
                case CustomDataFieldEntity.DataTypes.DateTime:
                    // An unchecked date-like field stores an empty default, so this form offers no
                    // way to set a fixed date.
                    TheColumn.DefaultValue = chkDefaultUseCurrentDate.Checked ? "DateTime.Now" : "";
                    break;
                case CustomDataFieldEntity.DataTypes.Boolean:
                    TheColumn.DefaultValue = ddlDefaultValueBool.SelectedValue;
                    break;
                default:
                    TheColumn.DefaultValue = txtDefaultValueText.Text.Trim(); ;
                    break;
            }
            TheColumn.IsGlobal = chkIsOrganizational.Checked;
            // Options are read only while the options box is shown (choice types). Lines are split
            // on CR or LF, blanks dropped, and joined with CRLF, e.g. "a\n\nb" becomes "a\r\nb".
            if (txtDataOptions.Visible) TheColumn.Options = TextHelper.JoinStrings(txtDataOptions.Text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries), "\r\n");
            // The check runs over TheColumn.Options even when the options box is hidden, so it
            // also covers options the entity already held. For example, a\r\nb\r\na fails on the
            // second a with a duplicate error, and nothing is saved.
            var OptionTexts = new List<string>();
            foreach (var OptionText in TheColumn.Options.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (OptionTexts.Contains(OptionText))
                {
                    ResultFailure = GlobalStrings.DuplicateItemError;
                    return;
                }
                OptionTexts.Add(OptionText);
            }
            // The cache is cleared after saving so later reads pick up the changed definition, and
            // then the browser returns to the field list.
            TheColumn.Save();
            CustomDataFieldCache.Clear();
            Response.Redirect("frmFieldDefinitions.aspx");
        }
        protected void ddlDataType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Options apply only to the two choice types.
            txtDataOptions.Visible = (ddlDataType.SelectedValue == ((int)CustomDataFieldEntity.DataTypes.Choice).ToString() || ddlDataType.SelectedValue == ((int)CustomDataFieldEntity.DataTypes.ChoiceWithFillIn).ToString());
            // A choice with fill-in has no default value input, while a plain choice takes a free-text
            // default.
            txtDefaultValueText.Visible = (ddlDataType.SelectedValue == ((int)CustomDataFieldEntity.DataTypes.SingleLineText).ToString() || ddlDataType.SelectedValue == ((int)CustomDataFieldEntity.DataTypes.Number).ToString() || ddlDataType.SelectedValue == ((int)CustomDataFieldEntity.DataTypes.URL).ToString() || ddlDataType.SelectedValue == ((int)CustomDataFieldEntity.DataTypes.Choice).ToString() || ddlDataType.SelectedValue == ((int)CustomDataFieldEntity.DataTypes.MultipleLineText).ToString() || ddlDataType.SelectedValue == ((int)CustomDataFieldEntity.DataTypes.PictureURL).ToString());
            // Only the three date-like types show the use-current-date checkbox, matching the
            // cases that LoadColumn and save handle.
            chkDefaultUseCurrentDate.Visible = (ddlDataType.SelectedValue == ((int)CustomDataFieldEntity.DataTypes.Date).ToString() || ddlDataType.SelectedValue == ((int)CustomDataFieldEntity.DataTypes.Time).ToString() || ddlDataType.SelectedValue == ((int)CustomDataFieldEntity.DataTypes.DateTime).ToString());
            // Boolean is the only type that uses the yes/no drop-down.
            ddlDefaultValueBool.Visible = (ddlDataType.SelectedValue == ((int)CustomDataFieldEntity.DataTypes.Boolean).ToString());
        }
    }
}
