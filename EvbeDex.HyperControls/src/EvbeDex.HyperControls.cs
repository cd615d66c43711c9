/*
 * Turns data objects into grid cell text and defines settings-form rows that check their own input
 * on the server and set up matching checks in the browser. HGDataColumn reads one property from a
 * row object, formats it and returns the cell string, and also holds the sort expressions for its
 * header. BaseSetting is a table row with a label cell and a setting cell, built in OnInit. In
 * Render it asks the subclass to fill a ValidationSettings object, serializes it to JSON and
 * registers it as a startup script. TextSetting adds a text box with server-side Validate rules
 * that mirror the client modules it registers, and TextSettingEx adds translation popup links.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Web.Script.Serialization;
using EvbeDex.Common;
using EvbeDex.Common.Text;

namespace EvbeDex.HyperControls {
    /// <summary>
    /// Describes one grid column: which property of each row object to show, how to format and
    /// encode it, and the sort expressions sent when its header is clicked. Subclasses override the
    /// virtual Rendered* methods to emit other markup or script per cell.
    /// </summary>
    public class HGDataColumn
    {
    public HyperGrid HGGrid;

    [Obsolete("Replace with MinWidth and MaxWidth")]
    public Unit DesiredWidth = new Unit(100, UnitType.Pixel);
    public Unit MinWidth = new Unit(100, UnitType.Pixel);
    public Unit MaxWidth = new Unit(0, UnitType.Pixel);

    public bool LockedWidth = false;
    public bool Visible = true;
    public bool HtmlEncode = false;
    
    public string HeaderText = string.Empty;
    public string FooterText = string.Empty;
    public string DataField = string.Empty;
    public string DashString = "-";
    public string DataFormatString = null;
    public string CssClass = string.Empty;
    /// <summary>
    /// When set, DashString replaces an empty cell value. The replacement happens before HTML
    /// encoding, so the dash is encoded like any other value.
    /// </summary>
    public bool DashOnEmpty = false;
    public bool NoWrap = false;
    public bool SortingEnabled = false;
    public string SortOrderAsc = string.Empty;
    public string SortOrderDesc = string.Empty;
    public string SortOrderDefault = string.Empty;
    public HorizontalAlign HorizontalAlign = HorizontalAlign.NotSet;
    /// <summary>
    /// When set, the rendered string is passed to TextHelper.InsertWBRsIntoHtml with 30 after
    /// encoding, so the inserted markup is not escaped.
    /// </summary>
    public bool InsertWBRs = false;

    public HGDataColumn()
    {
    }

    public HGDataColumn(string DataField, string HeaderText) : this()
    {
        this.DataField = DataField;
        this.HeaderText = HeaderText;
    }

    /// <summary>
    /// Sorts on the DataField itself. For DataField "Name" this gives ascending "Name", descending
    /// "Name desc", and "Name" on the first click.
    /// </summary>
    public void EnableSorting()
    {
        EnableSorting(DataField, DataField + " desc", DataField);
    }

    public void EnableSorting(string asc, string desc)
    {
        EnableSorting(asc, desc, asc);
    }

    /// <summary>
    /// Sorting stays enabled unless both asc and desc are empty. defaultOnFirstClick plays no part
    /// in that check and is stored as given.
    /// </summary>
    public void EnableSorting(string asc, string desc, string defaultOnFirstClick)
    {
        SortingEnabled = true;
        SortOrderAsc = asc;
        SortOrderDesc = desc;
        SortOrderDefault = defaultOnFirstClick;

        //Disable it if all are empty
        if (string.IsNullOrEmpty(asc) && string.IsNullOrEmpty(desc))
            SortingEnabled = false;    
    }

    public string AutoSort
    {
        // A non-empty value sets all three sort strings from one expression. For example, "Date"
        // gives "Date", "Date desc" and "Date" as the default. An empty value only clears
        // SortingEnabled and leaves the stored sort strings as they were.
        set
    {
        //Disable it if all are empty
        if (string.IsNullOrEmpty(value))
        {
            SortingEnabled = false;
        }
        else
        {
            SortingEnabled = true;
            SortOrderAsc = value;
            SortOrderDesc = value + " desc";
            SortOrderDefault = SortOrderAsc;
        }
        }
    }

    /// <summary>
    /// Per-grid script hooks that return nothing here. Subclasses use them to emit script before
    /// and after the grid, keyed by the grid name.
    /// </summary>
    public virtual string RenderedJavascriptPre(string gridname)
    {
        return "";
    }

    public virtual string RenderedJavascriptPost(string gridname)
    {
        return "";
    }

    /// <summary>
    /// Builds the cell text in a fixed order: property lookup with DataFormatString, dash
    /// substitution, HTML encoding, then WBR insertion. Moving encoding after WBR insertion would
    /// escape the inserted markup. gridname and rowNum are unused here and are there for overrides.
    /// </summary>
    public virtual string RenderedString(object dataItem, string gridname, int rowNum)
    {
        string rString = string.Empty;

            if (!string.IsNullOrEmpty(DataField))
                rString = DataBinder.GetPropertyValue(dataItem, DataField, DataFormatString);

            if (DashOnEmpty && string.IsNullOrEmpty(rString))
                rString = DashString;

        if (HtmlEncode)
            rString = HttpUtility.HtmlEncode(rString);

        if (InsertWBRs)
            rString = TextHelper.InsertWBRsIntoHtml(rString, 30);

        return rString;
    }

    public virtual string RenderedJavascript(object dataItem, string gridname, int rowNum)
    {
        return "";
    }

    /// <summary>
    /// Expands an app-relative "~/" URL against the application path. For example, with
    /// ApplicationPath "/app", "~/a/b.aspx" becomes "/app/a/b.aspx" and "~/" alone becomes "/app/".
    /// With no HttpContext, a URL without "~/", or any exception, the URL comes back as given, with
    /// null turned into an empty string.
    /// </summary>
    protected string CleanUrl(string NavigateUrl)
    {
            NavigateUrl = NavigateUrl ?? string.Empty;

            //Clean up the path, if it starts with ~/
            if (NavigateUrl.StartsWith("~/") && HttpContext.Current != null)
            {
                try
                {
                    //Get the base path with a slash on the beginning and end
                    string BasePath = HttpContext.Current.Request.ApplicationPath;
                    if (!BasePath.StartsWith("/"))
                        BasePath = "/" + BasePath;
                    if (!BasePath.EndsWith("/"))
                        BasePath = BasePath + "/";

                    //Strip out the ~/
                    if (NavigateUrl.Length == 2)
                        NavigateUrl = BasePath;
                    else
                        NavigateUrl = BasePath + NavigateUrl.Substring(2);
                }
                catch
                { }
            }

        return NavigateUrl;
        }
}
    /// <summary>
    /// Sent to the browser as JSON by BaseSetting.Render through JavaScriptSerializer. The field
    /// names become the property names of the client object, so renaming a field changes what the
    /// client script receives.
    /// </summary>
    public class ValidationSettings
    {
        /// <summary>
        /// Label text of the setting being validated
        /// </summary>
        public string lt = string.Empty;

        /// <summary>
        /// VC ID, for the element to validate, vc="vcID"
        /// </summary>
        public string vcID = string.Empty;

        /// <summary>
        /// VM List, list of Validation modules to use
        /// </summary>
        public List<string> VMs = new List<string>();

        /// <summary>
        /// Validation parameters, passed through
        /// </summary>
        public Dictionary<string, object> VPs = new Dictionary<string, object>(); 
    }

    /// <summary>
    /// A form row whose label cell and setting cell are created in OnInit. Subclasses put their
    /// input controls into colSetting and describe their client checks in RegisterClientModules.
    /// Property setters only store values until _initialized is true, after which the label setters
    /// write straight into colLabel.
    /// </summary>
    public abstract class BaseSetting : TableRow
    {
        /// <summary>
        /// Shared by every instance. This prefix is stripped from the page's type name before
        /// looking up page resource strings.
        /// </summary>
        public static string BaseNamespace = "SMWeb.";
        public TableCell colLabel = new TableCell();
        public TableCell colSetting = new TableCell();
        protected bool isFocused = false;
        private string _labelText = string.Empty;
        /// <summary>
        /// Set by calling code. When true and the row is editable, Render registers the scripts
        /// that switch to the invalid tab and tell the client whether this is a postback.
        /// </summary>
        public bool RecentlyValidated;
        /// <summary>
        /// Becomes true only after CreateControls has run in OnInit. It lets the label setters tell
        /// whether colLabel already holds its text.
        /// </summary>
        protected bool _initialized;

        #region Properties

        private string _labelResourceID;
        [DefaultValue("")]
        [Bindable(true)]
        [Category("Behavior")]
        public string LabelResourceID
        {
            get { return _labelResourceID; }
            // Before Init the value is only stored, and CreateControls resolves it later. After
            // Init the label text is refreshed at once through GlobalString.
            set
            {
                _labelResourceID = value;
                if (_initialized)
                    colLabel.Text = GlobalString(LabelResourceID);
            }
        }

        [DefaultValue("")]
        [Bindable(true)]
        [Category("Appearance")]
        public string LabelColumnCssClass
        {
            get { return colLabel.CssClass; }
            set { colLabel.CssClass = value; }
        }

        [DefaultValue("")]
        [Bindable(true)]
        [Category("Appearance")]
        public string SettingColumnCssClass
        {
            get { return colSetting.CssClass; }
            set { colSetting.CssClass = value; }
        }

        [DefaultValue("")]
        [Bindable(true)]
        [Category("Behavior")]
        public string LabelText
        {
            get { return _labelText; }
            // After Init this overwrites colLabel.Text directly, even when a LabelResourceID was
            // used at creation time.
            set
            {
                _labelText = value;
                if (_initialized)
                    colLabel.Text = _labelText;
            }
        }

        [DefaultValue("")]
        [Bindable(true)]
        [Category("Behavior")]
        public string ValidationGroup { get; set; }

        [DefaultValue("")]
        [Bindable(true)]
        [Category("Behavior")]
        public bool ReadOnly
        {
            // Kept in ViewState, so the flag survives postbacks, unlike the other properties here.
            // It reads false when never set.
            get { return (bool)(ViewState["__readOnly"] ?? false); }
            set { ViewState["__readOnly"] = value; }
        }

        private bool _showLabelColumn = true;
        [DefaultValue(true)]
        [Bindable(true)]
        [Category("Behavior")]
        public bool ShowLabelColumn
        {
            get { return _showLabelColumn; }
            set { _showLabelColumn = value; }
        }

        public bool ShortLabelColumn { get; set; }

        #endregion

        #region Functions

        /// <summary>
        /// The base row has nothing to check, so it always passes with an empty reason. Subclasses
        /// return false with a localized reason on their first failing rule.
        /// </summary>
        public virtual bool Validate(string validationGroup, out string reason)
        {
            reason = string.Empty;
            return true;
        }

        /// <summary>
        /// Passes an empty validation group, which IsInValidationGroup treats as matching every
        /// row.
        /// </summary>
        public bool Validate()
        {
            string reason;
            return Validate("", out reason);
        }

        /// <summary>
        /// Uses the first child of the setting cell, and returns an empty string when the cell has
        /// no controls yet.
        /// </summary>
        public virtual string GetClientIDForFocus()
        {
            if (colSetting.Controls.Count > 0)
                return colSetting.Controls[0].ClientID;
            return string.Empty;
        }

        /// <summary>
        /// Only records the request. Render later passes it to the client $vc call as its second
        /// argument.
        /// </summary>
        public virtual void Focus()
        {
            isFocused = true;
        }

        /// <summary>
        /// Adds the label cell before the setting cell, in that order. Cell IDs come from this
        /// row's ID, so ID "Name" gives "Name_Label" and "Name_Setting". LabelResourceID wins over
        /// LabelText. The setting cell's default " Setting" is trimmed to "Setting".
        /// </summary>
        protected virtual void CreateControls()
        {
            //Labels
            if (colLabel.CssClass == string.Empty)
                colLabel.CssClass = "Indent Fixed";
            colLabel.ID = this.ID + "_Label";
            if (LabelResourceID.HasValue())
                colLabel.Text = GlobalString(LabelResourceID);
            else if (LabelText.HasValue())
                colLabel.Text = LabelText;
            Controls.Add(colLabel);

            //Setting Data
            if (colSetting.CssClass == string.Empty)
                colSetting.CssClass = " Setting";
            colSetting.CssClass = colSetting.CssClass.Trim(); //Get rid of any whitespace
            colSetting.ID = this.ID + "_Setting";
            Controls.Add(colSetting);
        }

        /// <summary>
        /// An empty requested group matches every row, and a row without a ValidationGroup matches
        /// only that empty request. Otherwise ValidationGroup is split on commas. For example,
        /// "Main, Advanced" matches a request for "Advanced".
        /// </summary>
        public bool IsInValidationGroup(string validationGroup)
        {
            if (validationGroup.IsNullOrEmpty())
                return true;
            if (ValidationGroup.IsNullOrEmpty())
                return false;

            foreach (string id in (ValidationGroup ?? string.Empty)
                .SplitAndTrim(new char[] { ',' }))
                if (id.EqualsInvariant(validationGroup))
                    return true;
            return false;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // The lt field sent to the client always comes from LabelResourceID, not from
            // LabelText.
            ValidationSettings validationSettings = new ValidationSettings
            {
                lt = GlobalString(LabelResourceID)
            };

            // Read-only rows register no client scripts at all. Only the label and cell layout
            // below still apply to them.
            if (!ReadOnly)
            {
                RegisterClientModules(validationSettings);

                //If we have been validated recently, then set the selected tab
                if (RecentlyValidated)
                {
                    // These two scripts use fixed keys that every setting on the page shares.
                    // bool.ToString gives "True" or "False", so it is lower-cased to form valid
                    // JavaScript.
                    ClientScriptProxy.Current.RegisterStartupScript(
                        this.Page, this.Page.GetType(), 
                        "SelectTab", "Sys.Application.add_init(function() {if (self.valSwitchTab) self.valSwitchTab();});", 
                        true);

                    //If this is also a postback, then we need to show the invalid label
                    ClientScriptProxy.Current.RegisterStartupScript(
                        this.Page, this.Page.GetType(),
                        "ValidationSettingsPostback", 
                        "modules['isPostBack']=" + this.Page.IsPostBack.ToString().ToLower() + ";",
                        true);
                }

                JavaScriptSerializer json = new JavaScriptSerializer();

                // The client scripts are registered only when the subclass named a client element
                // and at least one validation module. Otherwise nothing is set up on the client
                // for this row.
                if(validationSettings.vcID.HasValue() && validationSettings.VMs.Count > 0)
                {
                    foreach(string vm in validationSettings.VMs)
                    {
                        // Each module's message text is looked up under "~~Validation_" plus the
                        // module name. GlobalString strips one "~", so "vmNotBlank" looks up
                        // "~Validation_vmNotBlank". The script key is the module name, so rows
                        // that use the same module share one entry.
                        ClientScriptProxy.Current.RegisterStartupScript(
                            this.Page, this.Page.GetType(), 
                            vm, 
                            "modules['" + vm + "_txt']=" + json.Serialize(GlobalString("~~Validation_" + vm)) + ";\r\n",
                            true);
                    }

                    string settings = json.Serialize(validationSettings);
                    // Keyed by this row's ClientID, so each row gets its own $vc call. For
                    // example, a focused row emits "$(function() {$vc({...},true);});".
                    ClientScriptProxy.Current.RegisterStartupScript(
                        this.Page, this.Page.GetType(), 
                        this.ClientID + "_startup", "$(function() {$vc(" + settings + "," + isFocused.ToString().ToLower() + ");});\r\n",
                        true);
                }
            }

            // Hiding the label column replaces any SettingColumnCssClass with "Setting" or "Indent
            // Setting". This runs at render time, after CreateControls, so it overrides the CSS
            // set there.
            if (!ShowLabelColumn)
            {
                colLabel.Visible = ShowLabelColumn;
                if (ShortLabelColumn)
                    colSetting.CssClass = "Setting";
                else
                    colSetting.CssClass = "Indent Setting";
            }

            if (ShortLabelColumn)
                colLabel.CssClass = "FixedShort";

            base.Render(writer);
        }

        protected string GlobalString(string id)
        {
            if (id.IsNullOrEmpty())
                return "";

            if (id.StartsWithInvariant("@"))
                return ResourceManager.GetGlobalResourceString(id);

            if (id.StartsWithInvariant("~"))
                return ResourceManager.GetGlobalResourceString(id.Substring(1));

            return GetPageResourceString(id);
        }

        /// <summary>
        /// Uses the base type of the page's runtime type as the key prefix. For a page class
        /// "SMWeb.Admin.Settings" and ID "Title", it looks up "Admin.Settings_Title" and passes
        /// "Admin.Settings_" as the second argument.
        /// </summary>
        private string GetPageResourceString(string ID)
        {
            string name = this.Page.GetType().BaseType.ToString();
            if (name.StartsWith(BaseNamespace))
                name = name.Substring(BaseNamespace.Length);
            return ResourceManager.GetGlobalResourceString(String.Format("{0}_{1}", name, ID), String.Format("{0}_", name));
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Properties set in markup are already applied when Init runs, so CreateControls sees
        /// them. Child controls created here exist before view state and postback data are loaded.
        /// _initialized is set last so the label setters do not write into colLabel early.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            CreateControls();
            _initialized = true;
        }

        #endregion

        #region Abstract Stuff

        /// <summary>
        /// Called from Render only for editable rows. Implementations set vcID and add module names
        /// to VMs and parameters to VPs.
        /// </summary>
        protected abstract void RegisterClientModules(ValidationSettings settings);

        #endregion

        #region Protected properties

        /// <summary>
        /// Gives the application path with a leading and trailing slash. For example, "/app"
        /// becomes "/app/" and "/" stays "/". It is empty when there is no current request.
        /// </summary>
        protected string VirtualAppPath
        {
            get
            {
                string path = string.Empty;

                if (HttpContext.Current != null && HttpContext.Current.Request != null)
                {
                    string p = HttpContext.Current.Request.ApplicationPath;
                    if (!p.StartsWith("/"))
                        p = "/" + p;
                    if (!p.EndsWith("/"))
                        p += "/";

                    path = p;
                }

                return path;
            }
        }

        #endregion
    }

    [ToolboxData("<{0}:TextSetting runat=\"server\" />")]
    public class TextSetting : BaseSetting
{
        /// <summary>
        /// Text containing any of these characters fails RequiresNoInvalidChars. The second array
        /// adds the backslash for RequiresNoInvalidCharsOrBackslash.
        /// </summary>
        private static char[] InvalidChars = new char[] { '/', ':', '*', '?', '|', '<', '>', '"' };
        private static char[] InvalidCharsPlusBackslash = new char[] { '/', ':', '*', '?', '|', '<', '>', '"', '\\' };

        #region Members

        [Category("Appearance")]
        [DefaultValue("")]
        [Bindable(true)]
        public string Text
        {
        // Reads from whichever control is visible for the current mode. The setter writes both
        // controls, so switching ReadOnly later still shows the same text.
        get { return ReadOnly ? LabelForReadOnlyMode.Text : TextBox.Text; }
        set { TextBox.Text = LabelForReadOnlyMode.Text = value; }
    }

        [Category("Appearance")]
        [DefaultValue(14)]
        [Bindable(true)]
    public int Columns
    {
        get { return TextBox.Columns; }
        set { TextBox.Columns = value; }
    }

        [Category("Behavior")]
        [DefaultValue(0)]
        [Bindable(true)]
    public int MaxLength
    {
        get { return TextBox.MaxLength; }
        set { TextBox.MaxLength = value; }
    }

        [Category("Appearance")]
        [DefaultValue(false)]
        [Bindable(true)]
        public bool RequiresValue { get; set; }

        [Category("Appearance")]
        [DefaultValue(false)]
        [Bindable(true)]
        public Unit TextBoxWidth
    {
        get { return TextBox.Width; }
        set { TextBox.Width = value; }
    }

        [Category("Appearance")]
        [DefaultValue(false)]
        [Bindable(true)]
    public bool RequiresNoInvalidChars { get; set; }

        [Category("Appearance")]
        [DefaultValue(false)]
        [Bindable(true)]
    public bool RequiresNoInvalidCharsOrBackslash { get; set; }

        [Category("Appearance")]
        [DefaultValue(false)]
        [Bindable(true)]
    public bool RequiresNotEmail { get; set; }

        [Category("Appearance")]
        [DefaultValue(false)]
        [Bindable(true)]
    public bool RequiresEmail { get; set; }

        [Category("Appearance")]
        [DefaultValue("")]
        [Bindable(true)]
    public string RequiredIfChecked { get; set; }

    [Category("Appearance")]
    [DefaultValue("")]
        [Bindable(true)]
        private string _rightLabelResourceID;
    /// <summary>
    /// After Init, the right-hand literal is updated with a leading space. Before Init, the value
    /// waits for CreateControls, which creates that literal.
    /// </summary>
    public string RightLabelResourceID
    {
        get { return _rightLabelResourceID; }
        set
        {
            _rightLabelResourceID = value;
            if (_initialized)
                _rightLabelLiteral.Text = " " + GlobalString(value);
        }
    }

        /// <summary>
        /// Read only in CreateControls, so changing it after Init has no effect.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue("")]
        [Bindable(true)]
    public string RightLabelResourceID2 { get; set; }

        public TextBox TextBox { get; private set; }

        public Label LabelForReadOnlyMode { get; private set; }

        [Category("Behavior")]
        [DefaultValue(AutoCompleteType.None)]
        [Bindable(true)]
    public AutoCompleteType AutoCompleteType
    {
        get { return TextBox.AutoCompleteType; }
        set { TextBox.AutoCompleteType = value; }
    }

        private LiteralControl _rightLabelLiteral;

        #endregion

        #region Constructors

    /// <summary>
    /// The text box and read-only label are created here rather than in CreateControls. Columns,
    /// MaxLength, Text and the other delegating properties can be set from markup before Init, and
    /// they need these controls to exist.
    /// </summary>
    public TextSetting()
    {
        TextBox = new TextBox();
        LabelForReadOnlyMode = new Label();
    }

        #endregion

        #region Functions

        /// <summary>
        /// The setting cell holds, in order: the text box, the right label literal, an optional
        /// second literal, and the read-only label. For ID "Email" the IDs are "Email_SettingText"
        /// and "Email_ReadOnlyLabel". Both input controls are always added, and Render picks which
        /// one shows.
        /// </summary>
        protected override void CreateControls()
        {
        base.CreateControls();

        TextBox.ID = ID + "_SettingText";
        TextBox.CssClass = "text";
            colSetting.Controls.Add(TextBox);

            _rightLabelLiteral = new LiteralControl();
        if (RightLabelResourceID.HasValue())
            _rightLabelLiteral.Text = " " + GlobalString(RightLabelResourceID);
            colSetting.Controls.Add(_rightLabelLiteral);

        if (RightLabelResourceID2.HasValue())
                colSetting.Controls.Add(new LiteralControl(" " + GlobalString(RightLabelResourceID2)));

        LabelForReadOnlyMode.ID = ID + "_ReadOnlyLabel";
            colSetting.Controls.Add(LabelForReadOnlyMode);
        }

        public override string GetClientIDForFocus()
        {
            return TextBox.ClientID;
        }

        /// <summary>
        /// Sets the flag that Render passes to $vc and also asks the page to focus the text box
        /// itself.
        /// </summary>
        public override void Focus()
        {
            base.Focus();
            TextBox.Focus();
        }

        /// <summary>
        /// Rows that are read-only, hidden or outside the requested group pass without checks.
        /// Otherwise the rules run in a fixed order and the first failure returns its reason, so at
        /// most one message comes back.
        /// </summary>
        public override bool Validate(string validationGroup, out string reason)
        {
            reason = string.Empty;

            //See if we are in the valid validation group
            if (ReadOnly || !IsInValidationGroup(validationGroup) || Visible == false)
                return true;

            if (RequiresNoInvalidChars && TextBox.Text.IndexOfAny(InvalidChars) != -1)
            {
                reason = string.Format(GlobalString("@Validation_InvalidChars"), GlobalString(LabelResourceID));
                return false;
            }
            if (RequiresNoInvalidCharsOrBackslash && TextBox.Text.IndexOfAny(InvalidCharsPlusBackslash) != -1)
            {
                reason = string.Format(GlobalString("@Validation_InvalidCharsPlusBackslash"), GlobalString(LabelResourceID));
                return false;
            }


            // Whitespace-only text counts as blank here.
            if (RequiresValue && TextBox.Text.Trim().IsNullOrEmpty())
            {
                reason = string.Format(GlobalString("@Validation_NotBlank"), GlobalString(LabelResourceID));
                return false;
            }

            // The email format is checked only when a value is also required.
            if (RequiresValue && RequiresEmail && !EmailParser.IsValidEmail(TextBox.Text))
            {
                reason = string.Format(GlobalString("@Validation_Email"), GlobalString(LabelResourceID));
                return false;
            }

            if (RequiresNotEmail && TextBox.Text.Contains("@"))
            {
                reason = string.Format(GlobalString("@Validation_NotEmail"), GlobalString(LabelResourceID));
                return false;
            }

            // The named control is looked up through the parent. If it is missing or is not a
            // CheckBoxSetting, this rule is skipped. This check tests the untrimmed text, so a
            // value of spaces passes it.
            if (RequiredIfChecked.HasValue())
            {
                var checkBoxSetting = Parent.FindControl(RequiredIfChecked) as 
                    CheckBoxSetting;
                if(checkBoxSetting != null &&
                        checkBoxSetting.Checked && 
                        string.IsNullOrEmpty(TextBox.Text))
                {
                    reason = string.Format(GlobalString("@Validation_RequiredIfChecked"),
                        GlobalString(LabelResourceID));
                    return false;
                }
            }

            // A MaxLength of 0 means no limit. For example, with MaxLength 10, an 11-character
            // value fails, and 10 is passed as the second format argument of the message.
            if (MaxLength != 0 && TextBox.Text.Length > MaxLength)
            {
                reason = string.Format(GlobalString("@Validation_TooLong"), GlobalString(LabelResourceID), MaxLength);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Visibility is switched at render time, so a ReadOnly change made late in the page cycle
        /// still picks the right control.
        /// </summary>
        protected override void Render(HtmlTextWriter output)
        {
            TextBox.Visible = !ReadOnly;
            LabelForReadOnlyMode.Visible = ReadOnly;

            base.Render(output);
        }

        /// <summary>
        /// Exactly one of vmOptional or vmNotBlank is always added and vcID is always set, so an
        /// editable TextSetting always gets a $vc startup call. For example, RequiresValue with
        /// RequiresEmail gives VMs ["vmNotBlank","vmEmail"] and VPs {vmRequired:true}.
        /// </summary>
        protected override void RegisterClientModules(ValidationSettings settings)
        {
            if (!RequiresValue)
                settings.VMs.Add("vmOptional");

            settings.vcID = this.TextBox.ClientID;

            if (RequiresValue)
                settings.VMs.Add("vmNotBlank");

            if (RequiresNotEmail)
                settings.VMs.Add("vmNotEmail");

            if (RequiresEmail)
                settings.VMs.Add("vmEmail");

            if(RequiresNoInvalidChars)
                settings.VMs.Add("vmNoInvalidChars");

            if (RequiresNoInvalidCharsOrBackslash)
                settings.VMs.Add("vmNoInvalidCharsOrBackslash");

            // Like the server rule, the client rule is added only when the checkbox setting is
            // found. Its client ID is passed so the client script can watch it.
            if (RequiredIfChecked.HasValue())
            {
                var checkBoxSetting = Parent.FindControl(RequiredIfChecked) as 
                    CheckBoxSetting;
                if (checkBoxSetting != null)
                {
                    settings.VMs.Add("vmRequiredIfChecked");
                    settings.VPs["vmRequiredCheckbox"] = checkBoxSetting.CheckBox.ClientID;
                }
            }

            //VP-'Required' Will always exist for validation, since there are multiple different versions
            settings.VPs["vmRequired"] = RequiresValue;
        }

        #endregion
    }

    #region TextSettingEx

    /// <summary>
    /// A text setting that can add two image links after the text box. One opens a popup to insert
    /// an existing translatable token, and the other opens a popup to create a new one.
    /// </summary>
    public class TextSettingEx : TextSetting
    {
        private readonly Image CreateNewImage;
        private readonly HyperLink CreateNewLink;
        private readonly Image InsertExistingImage;
        private readonly HyperLink InsertExistingLink;
        private readonly Literal Spacer1;
        private readonly Literal Spacer2;

        [Bindable(true), Category("Appearance"), DefaultValue("")]
        public string AddTranslatedImageUrl
        {
            get { return InsertExistingImage.ImageUrl; }
            set { InsertExistingImage.ImageUrl = value; }
        }

        [Bindable(true), Category("Appearance"), DefaultValue(false)]
        public bool ShowTranslationControls { get; set; }

        [Bindable(true), Category("Appearance"), DefaultValue("")]
        public string NewTranslationImageUrl
        {
            get { return CreateNewImage.ImageUrl; }
            set { CreateNewImage.ImageUrl = value; }
        }

        /// <summary>
        /// The links and spacers are built here so the image URL properties can be set from markup
        /// before Init. They keep no view state, so their URLs must be set on every request.
        /// </summary>
        public TextSettingEx()
        {
            Spacer1 = new Literal {Text = "&nbsp;", Mode = LiteralMode.PassThrough, EnableViewState = false};
            Spacer2 = new Literal {Text = "&nbsp;", Mode = LiteralMode.PassThrough, EnableViewState = false};

            InsertExistingImage = new Image {ImageAlign = ImageAlign.AbsMiddle, EnableViewState = false};
            InsertExistingLink = new HyperLink {NavigateUrl = "#", EnableViewState = false};
            InsertExistingLink.Controls.Add(InsertExistingImage);

            CreateNewImage = new Image {ImageAlign = ImageAlign.AbsMiddle, EnableViewState = false};
            CreateNewLink = new HyperLink {NavigateUrl = "#", EnableViewState = false};
            CreateNewLink.Controls.Add(CreateNewImage);
        }

        /// <summary>
        /// ShowTranslationControls is read here, during OnInit, so it only takes effect when set in
        /// markup or before Init.
        /// </summary>
        protected override void CreateControls()
        {
            base.CreateControls();

            if (ShowTranslationControls)
            {
                colSetting.Controls.Add(Spacer1);
                colSetting.Controls.Add(InsertExistingLink);
                colSetting.Controls.Add(Spacer2);
                colSetting.Controls.Add(CreateNewLink);

                // The handlers pass the text box's client ID to the popup functions. Returning
                // false stops the "#" link from navigating.
                InsertExistingLink.Attributes.Add("onclick",
                    string.Format("ShowTranslationTokens('{0}'); return false;", TextBox.ClientID));
                CreateNewLink.Attributes.Add("onclick",
                    string.Format("ShowNewTranslationToken('{0}'); return false;", TextBox.ClientID));

                // The popup URLs start from VirtualAppPath. With "/app/", the first becomes
                // "/app/UserControls/Popups/frmInsertTranslatableToken.aspx".
                string script = string.Format(
                    "function ShowTranslationTokens(element)\r\n                {{ ShowGenericRadWindowByElement('{0}UserControls/Popups/frmInsertTranslatableToken.aspx', 350, 500, $get(element), null); }}\r\n                function ShowNewTranslationToken(element)\r\n                {{ ShowGenericRadWindowByElement('{0}UserControls/Popups/frmAddTranslatableString.aspx?mode=insert', 350, 500, $get(element), null); }}", 
                    VirtualAppPath);

                // Registered under this control's type and a fixed key, so the two functions are
                // defined once per page however many of these rows there are.
                Page.ClientScript.RegisterClientScriptBlock(GetType(), "translatabletokens", script, true);
            }
        }
    }

    #endregion
}
