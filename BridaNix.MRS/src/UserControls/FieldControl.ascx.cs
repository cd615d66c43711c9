/*
 * Renders one custom data field as a two-cell table row, with a label cell and an input cell whose
 * control depends on the field's data type. The constructor reads the field entity, resolves
 * display names that start with "@" through the resource manager, and splits the field's options
 * into a list. The caller sets flags such as InSearchPage, AutoFill and UseCustomerSideClasses
 * before OnInit runs, because OnInit reads them to build the cells. Afterwards, SetValue and
 * GetValue move string values through the same control that GetInnerControl returns. OnLoad fills
 * the open-link markup for URL fields, OnPreRender marks required labels, and CompareTo orders
 * rows by DisplayOrder and then by field ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Web.ValidatedControls;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Common;

namespace BridaNix.MRS.UserControls
{
    /// <summary>
    /// Serializable table row that can be sorted through IComparable, so a list of rows can be
    /// ordered before it is added to a table.
    /// </summary>
    [Serializable]
    public class FieldControl : TableRow, IComparable<FieldControl>
    {
        /// <summary>
        /// Read only in OnInit, for text, number, date/time and URL fields, where it overwrites the
        /// text with the current user's name or email when SpecialMapping asks for it.
        /// </summary>
        public bool AutoFill = false;
        public int DisplayOrder;
        public CustomDataFieldEntity Field;
        /// <summary>
        /// Switches Boolean fields from a checkbox to a three-item dropdown. GetInnerControl,
        /// SetValue, GetValue and OnInit all test it, so it must keep the same value across those
        /// calls.
        /// </summary>
        public bool InSearchPage = false;
        /// <summary>
        /// It also leaves the input cell with an empty class instead of "Setting", and it keeps the
        /// open link off URL fields.
        /// </summary>
        public bool UseCustomerSideClasses = false; //to remove default global cs styles from controls if set
        /// <summary>
        /// Read in OnPreRender, so it can still be set after OnInit has built the cells.
        /// </summary>
        public bool IsRequired = false;
        private string _DisplayName = "";
        /// <summary>
        /// Used by Choice fields, and by Boolean fields only on the search page.
        /// </summary>
        public DropDownList ddl = new DropDownList();
        public List<string> FieldOptions = new List<string>();
        public Literal litHyperlink = new Literal();
        public VTextBox theBox = new VTextBox();
        public CheckBox theCheckBox = new CheckBox();
        /// <summary>
        /// Has an effect only together with UseCustomerSideClasses; see the label class chosen in
        /// OnInit.
        /// </summary>
        public bool UseIndentedLabels = true;
        /// <summary>
        /// Only a placeholder until OnInit replaces it with the real label cell; OnPreRender
        /// appends to the replacement.
        /// </summary>
        public TableCell LabelCell = new TableCell();

        /// <summary>
        /// The field must not be null, because its DisplayName and Options are read right away.
        /// </summary>
        public FieldControl(CustomDataFieldEntity f)
        {
            Field = f;
            DisplayName = f.DisplayName;
            // This goes through the DisplayName setter, but no cells exist yet, so only the
            // backing field changes.
            if (DisplayName.StartsWith("@"))
            {
                DisplayName = ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(DisplayName);
            } //translation
            // A field with ID 12 gives the row "fieldcontrol12", its input "fieldcontrol12ctrl"
            // and a URL link "fieldcontrol12hyper".
            ID = "fieldcontrol" + f.CustomFieldID;
            // Splits on '\r' and '\n' as separate characters and drops empty pieces, so
            // "A\r\nB\n\nC" gives A, B, C. Pieces made only of spaces remain here and are filtered
            // out in OnInit.
            FieldOptions = new List<string>(Field.Options.Split("\r\n".ToCharArray(), StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// After OnInit has added the label cell, setting this also rewrites the text of the first
        /// cell.
        /// </summary>
        public string DisplayName
        {
            get { return _DisplayName; }
            set
            {
                _DisplayName = value;
                if (Cells != null && Cells.Count > 0 && Cells[0] != null)
                {
                    Cells[0].Text = value;
                }
            }
        }

        #region IComparable<FieldControl> Members

        /// <summary>
        /// Rows are ordered by DisplayOrder and then by CustomFieldID. For example, two rows with
        /// order 1 and IDs 7 and 3 sort with ID 3 first; if either Field is null, a tie counts as
        /// equal.
        /// </summary>
        public int CompareTo(FieldControl other)
        {
            int itest = DisplayOrder.CompareTo(other.DisplayOrder);
            if (itest != 0)
            {
                return itest;
            }
            
            if (Field != null && other.Field != null)
            {
                return Field.CustomFieldID.CompareTo(other.Field.CustomFieldID);
            }
            return 0;
        }
        #endregion

        /// <summary>
        /// Picks the same control that OnInit placed in the input cell for this data type.
        /// </summary>
        public Control GetInnerControl()
        {
            switch (Field.DataType)
            {
                case CustomDataFieldEntity.DataTypes.Choice:
                    return ddl;
                case CustomDataFieldEntity.DataTypes.Boolean:
                    if (!InSearchPage)
                    {
                        return theCheckBox;
                    }
                    return ddl;
                default:
                    return theBox;
            }
        }

        /// <summary>
        /// Loads a stored string into whichever control OnInit built, so it should run after
        /// OnInit.
        /// </summary>
        public void SetValue(string s)
        {
            switch (Field.DataType)
            {
                case CustomDataFieldEntity.DataTypes.Boolean:
                case CustomDataFieldEntity.DataTypes.Choice:
                    if (Field.DataType == CustomDataFieldEntity.DataTypes.Boolean && !InSearchPage)
                    {
                        // A case-insensitive match against five words that mean true checks the
                        // box, for example "Yes" or "-1"; any other string clears it. s must not
                        // be null here, because ToLowerInvariant is called on it.
                        switch (s.ToLowerInvariant())
                        {
                            case "yes":
                                theCheckBox.Checked = true;
                                return;
                            case "true":
                                theCheckBox.Checked = true;
                                return;
                            case "1":
                                theCheckBox.Checked = true;
                                return;
                            case "-1":
                                theCheckBox.Checked = true;
                                return;
                            case "checked":
                                theCheckBox.Checked = true;
                                return;
                        }
                        theCheckBox.Checked = false;
                        return;
                    }
                    // Items are matched by their visible Text and case counts. The Boolean search
                    // items show localized labels with values "true" and "false", so a match
                    // depends on s equalling the label.
                    bool found = false;
                    foreach (ListItem li in ddl.Items)
                    {
                        if (li.Text == s)
                        {
                            found = true;
                            li.Selected = true;
                        }
                        else
                        {
                            li.Selected = false;
                        }
                    }
                    // An unmatched string is appended as a new item, with s as both text and
                    // value, and selected, so the stored value is never lost from the list.
                    if (!found)
                    {
                        ddl.Items.Add(s);
                        ddl.SelectedValue = s;
                    }
                    break;
                default:
                    theBox.Text = s;
                    break;
            }
        }

        /// <summary>
        /// Returns "true" or "false" from the checkbox, and otherwise the dropdown value, which is
        /// "" when the leading choose-one item is selected.
        /// </summary>
        public string GetValue()
        {
            switch (Field.DataType)
            {
                case CustomDataFieldEntity.DataTypes.Boolean:
                    if (!InSearchPage)
                    {
                        return theCheckBox.Checked ? "true" : "false";
                    }
                    return ddl.SelectedValue;
                case CustomDataFieldEntity.DataTypes.Choice:
                    return ddl.SelectedValue;
                default:
                    return theBox.Text;
            }
        }

        /// <summary>
        /// Builds the label cell first and the input cell second, so Cells[0] is the label that the
        /// DisplayName setter updates.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // The label gets "MedFixedLabel" only when both UseIndentedLabels and
            // UseCustomerSideClasses are true; otherwise it gets "Indent Fixed".
            LabelCell = new TableCell() { CssClass = UseIndentedLabels && UseCustomerSideClasses ? "MedFixedLabel" : "Indent Fixed", Text = DisplayName };
            Cells.Add(LabelCell);
            var inputCell = new TableCell();
            inputCell.CssClass = UseCustomerSideClasses ? "" : "Setting";
            inputCell.HorizontalAlign = HorizontalAlign.Left;
            switch (Field.DataType)
            {
                case CustomDataFieldEntity.DataTypes.Boolean:
                    if (!InSearchPage)
                    {
                        theCheckBox.ID = ID + "ctrl";
                        if (!Field.IgnoreDefaultValue)
                        {
                            // Only the exact, case-sensitive default "true" starts the box
                            // checked.
                            theCheckBox.Checked = Field.DefaultValue == "true";
                        }
                        inputCell.Controls.Add(theCheckBox);
                    }
                    else
                    {
                        ddl.ID = ID + "ctrl";
                        ddl.Items.Add(new ListItem(GlobalStrings.ChooseOne, ""));
                        ddl.Items.Add(new ListItem(GlobalStrings.True, "true"));
                        ddl.Items.Add(new ListItem(GlobalStrings.False, "false"));
                        if (!Field.IgnoreDefaultValue)
                        {
                            // In ASP.NET, assigning a SelectedValue that is not in the list
                            // throws. Swallowing that here leaves the choose-one item selected.
                            try
                            {
                                ddl.SelectedValue = Field.DefaultValue;
                            }
                            catch
                            {
                            }
                        }
                        inputCell.Controls.Add(ddl);
                    }
                    break;
                case CustomDataFieldEntity.DataTypes.Choice:
                    ddl.ID = ID + "ctrl";
                    // The empty-valued choose-one item comes first, then each non-blank option,
                    // trimmed.
                    ddl.Items.Add(new ListItem(GlobalStrings.ChooseOne, ""));
                    foreach (string s in FieldOptions)
                    {
                        if (s.Trim().Length > 0)
                        {
                            ddl.Items.Add(s.Trim());
                        }
                    }
                    if (!Field.IgnoreDefaultValue && Field.DefaultValue != null && ddl.Items.FindByValue(Field.DefaultValue.Trim()) != null)
                    {
                        // Unlike the boolean dropdown, this assignment is not wrapped in
                        // try/catch; a null default, or one that matches none of the trimmed
                        // options, is skipped by the check above. A blank default selects the
                        // leading "choose one" item, whose value is empty.
                        ddl.SelectedValue = Field.DefaultValue.Trim();
                    }
                    inputCell.Controls.Add(ddl);
                    break;
                case CustomDataFieldEntity.DataTypes.MultipleLineText:
                    theBox.ID = ID + "ctrl";
                    theBox.Rows = 3;
                    theBox.TextMode = TextBoxMode.MultiLine;
                    // Multi-line text takes the default without checking IgnoreDefaultValue, and
                    // AutoFill does not apply to it.
                    theBox.Text = Field.DefaultValue;
                    theBox.Mode = VTextBox.Modes.Text;
                    inputCell.Controls.Add(theBox);
                    break;
                case CustomDataFieldEntity.DataTypes.Date:
                case CustomDataFieldEntity.DataTypes.Time:
                case CustomDataFieldEntity.DataTypes.DateTime:
                    theBox.ID = ID + "ctrl";
                    if (!Field.IgnoreDefaultValue)
                    {
                        // The literal default "DateTime.Now" becomes the current server time,
                        // formatted as a date, a date and time, or a time according to the field
                        // type.
                        if (Field.DefaultValue == "DateTime.Now")
                        {
                            if (Field.DataType == CustomDataFieldEntity.DataTypes.Date)
                            {
                                theBox.Text = DateTime.Now.ToShortDateString();
                            }
                            else if (Field.DataType == CustomDataFieldEntity.DataTypes.DateTime)
                            {
                                theBox.Text = DateTime.Now.ToShortDateAndTimeString();
                            }
                            else if (Field.DataType == CustomDataFieldEntity.DataTypes.Time)
                            {
                                theBox.Text = DateTime.Now.ToShortTimeString();
                            }
                        }
                        else
                        {
                            theBox.Text = Field.DefaultValue;
                        }
                    }
                    theBox.Mode = VTextBox.Modes.Text;
                    // Runs after the default is applied, so a mapped user value replaces it. When
                    // UserData is null, the default stays.
                    if (AutoFill)
                    {
                        if (Field.SpecialMapping == "UserDisplayName")
                        {
                            if (UserHelper.CurrentUser.UserData != null)
                                theBox.Text = UserHelper.CurrentUser.UserData.DisplayName;
                        }
                        if (Field.SpecialMapping == "UserEmailAddress")
                        {
                            if (UserHelper.CurrentUser.UserData != null)
                                theBox.Text = UserHelper.CurrentUser.UserData.Email;
                        }
                    }
                    inputCell.Controls.Add(theBox);
                    break;
                // Number fields share the single-line text handling, and the box mode stays Text.
                case CustomDataFieldEntity.DataTypes.Number:
                case CustomDataFieldEntity.DataTypes.SingleLineText:
                    theBox.ID = ID + "ctrl";
                    if (!Field.IgnoreDefaultValue)
                    {
                        theBox.Text = Field.DefaultValue;
                    }
                    theBox.Mode = VTextBox.Modes.Text;
                    if (AutoFill)
                    {
                        if (Field.SpecialMapping == "UserDisplayName")
                        {
                            if (UserHelper.CurrentUser.UserData != null)
                                theBox.Text = UserHelper.CurrentUser.UserData.DisplayName;
                        }
                        if (Field.SpecialMapping == "UserEmailAddress")
                        {
                            if (UserHelper.CurrentUser.UserData != null)
                                theBox.Text = UserHelper.CurrentUser.UserData.Email;
                        }
                    }
                    inputCell.Controls.Add(theBox);
                    break;
                case CustomDataFieldEntity.DataTypes.URL:
                    theBox.ID = ID + "ctrl";
                    if (!Field.IgnoreDefaultValue)
                    {
                        theBox.Text = Field.DefaultValue;
                    }
                    theBox.Mode = VTextBox.Modes.Text;
                    if (AutoFill)
                    {
                        if (Field.SpecialMapping == "UserDisplayName")
                        {
                            if (UserHelper.CurrentUser.UserData != null)
                                theBox.Text = UserHelper.CurrentUser.UserData.DisplayName;
                        }
                        if (Field.SpecialMapping == "UserEmailAddress")
                        {
                            if (UserHelper.CurrentUser.UserData != null)
                                theBox.Text = UserHelper.CurrentUser.UserData.Email;
                        }
                    }
                    inputCell.Controls.Add(theBox);
                    // The link literal follows the text box. Its markup is written in OnLoad,
                    // which reads theBox.ClientID.
                    if (!UseCustomerSideClasses)
                    {
                        litHyperlink.ID = ID + "hyper";
                        litHyperlink.Mode = LiteralMode.PassThrough;
                        inputCell.Controls.Add(litHyperlink);
                    }
                    break;
            }
            Cells.Add(inputCell);
            // The child controls, dropdown items and defaults are rebuilt in OnInit on every
            // request instead of being restored from view state.
            EnableViewState = false;
        }

        protected override void OnPreRender(EventArgs e)
        {
            // Appends a red asterisk as raw HTML to the label text.
            if (IsRequired)
                LabelCell.Text += IsRequired ? " <span style=\"color: red;\">*</span>" : String.Empty;
            base.OnPreRender(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The link opens the text box's current value in a new window. {0} is the localized
            // Open label and {1} is the box's client ID, read in the browser when the link is
            // clicked.
            if (Field.DataType == CustomDataFieldEntity.DataTypes.URL && !UseCustomerSideClasses)
            {
                litHyperlink.Text = String.Format(" <a href='#' onclick=\"window.open(document.getElementById('{1}').value, 'newWindow')\">{0}</a>", GlobalStrings.Open, theBox.ClientID);
            }
        }
    }
}
