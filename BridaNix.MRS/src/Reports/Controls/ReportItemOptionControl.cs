/*
 * Renders a report option either as a drop-down menu of checkable items or as a link that opens a
 * modal selector and receives its choice by postback. IsMenu is true unless changed after
 * construction, and OnInit uses it to decide which child tree to build, so IsMenu, Items and Text
 * must be set before Init. In menu mode, Create turns each value set into checkbox items whose
 * Value is "variable=value", and GetValues reads the checked ones back. In link mode, OnLoad takes
 * a JSON ReportItemReturnData from the postback argument and stores its ID in a hidden field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using EvbeDex.Web.WebControls;
using EvbeDex.ReportEngine;
using System.Web.UI.WebControls;
using EvbeDex.HyperControls;
using System.Web.UI;
using System.Web.Script.Serialization;

namespace BridaNix.MRS.Reports.Controls
{
    public class ReportItemOptionControl : Control, INamingContainer
    {
        public List<ReportItemOptionControlValueSets> Items = new List<ReportItemOptionControlValueSets>();
        public Report TheReport { get; set; }

        public string Text
        {
            get { return (ViewState["Text"] as string) ?? ""; }
            set { ViewState["Text"] = value; }
        }
        public string OnClientClick { get; set; }
        public bool IsMenu;
        public int ZIndex
        {
            get { return SelectionControl.zIndex; }
            set { SelectionControl.zIndex = value; }
        }

        /// <summary>
        /// Child controls are created here so that properties such as ZIndex can be set before
        /// Init. They are added to the control tree only in OnInit.
        /// </summary>
        public ReportItemOptionControl(Report rpt)
        {
            IsMenu = true;
            PostBackLink = new Literal() { ID = "PostBackLink" };
            PostBackPanel = new UpdatePanel() { ID = "PostBackPanel" };
            SelectedValue = new HiddenField() { ID = "SelectedValue" };
            SelectionControl = new HyperInlineMenu { ID = "S", CssClass = "dropmenu", UseOffsetPosition = true };
            reportMenu = new MenuBar { ID = "reportMenu", Mode = MenuBar.Modes.Simple };
            rootMenuItem = new MenuItem();
            menuControls = new List<MenuItem>();
            TheReport = rpt;
        }
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (IsMenu)
            {
                Controls.Add(reportMenu);
                Create();
            }
            else
            {
                // The link id is ClientID plus "_S". Text is HTML-encoded and followed by an icon
                // span, while OnClientClick is placed into the onclick attribute as given.
                PostBackLink.Text = string.Format("<a href=\"#\" id=\"{0}\" onclick=\"{1}\">{2}</a>", ClientID + "_S", OnClientClick, HttpUtility.HtmlEncode(Text) + "<span class=\"icon boxicon up\"></span>");
                PostBackPanel.Attributes["class"] = "modaltrigger";
                PostBackPanel.ContentTemplateContainer.Controls.Add(SelectedValue);
                PostBackPanel.ContentTemplateContainer.Controls.Add(PostBackLink);
                Controls.Add(PostBackPanel);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            if (Page.IsPostBack)
            {
                string eventtarget = Page.Request.Form["__EVENTTARGET"] ?? "";
                string eventargs = Page.Request.Form["__EVENTARGUMENT"] ?? "";
                // Only a postback aimed at this control's update panel with a non-empty argument
                // is handled. That argument is expected to be the JSON of a ReportItemReturnData.
                if (eventtarget.EqualsInvariant(PostBackPanel.ClientID) && !eventargs.IsNullOrEmpty())
                {
                    var ser = new JavaScriptSerializer();
                    var ri = ser.Deserialize<ReportItemReturnData>(eventargs);
                    if (ri != null)
                    {
                        // Setting Text also stores it in view state. The link markup is then
                        // rebuilt so it shows the new label.
                        Text = ri.SelectedText;
                        SelectedValue.Value = ri.SelectedID;
                        PostBackLink.Text = string.Format("<a href=\"#\" id=\"{0}\" onclick=\"{1}\">{2}</a>", ClientID + "_S", OnClientClick, HttpUtility.HtmlEncode(Text) + "<span class=\"icon boxicon up\"></span>");
                    }
                }
            }
            base.OnLoad(e);
        }
        private HiddenField SelectedValue;
        private HyperInlineMenu SelectionControl;
        private MenuBar reportMenu;
        private MenuItem rootMenuItem;
        private List<MenuItem> menuControls;
        private Literal PostBackLink;
        private UpdatePanel PostBackPanel;
        /// <summary>
        /// Checks each menu item whose Value equals "groupname=value", so SelectValue("period",
        /// "week") checks "period=week". Other items are not unchecked. The hidden field is set in
        /// both modes.
        /// </summary>
        public void SelectValue(string groupname, string value)
        {
            foreach (MenuItem m in menuControls)
            {
                if (m.Value.EqualsInvariant(groupname + "=" + value))
                {
                    m.Checked = true;
                }
            }
            SelectedValue.Value = value;
        }
        /// <summary>
        /// In menu mode, returns the text after "groupname=" for each checked item, skipping items
        /// with nothing after the equals sign. In link mode, returns the hidden field's single
        /// value whatever group name is passed.
        /// </summary>
        public string[] GetValues(string groupname)
        {
            IEnumerable<string> result;
            if (IsMenu)
            {
                var stringStart = groupname + "=";
                result = from c in menuControls
                         where c.Value.StartsWithInvariant(stringStart) && c.Value.Length > stringStart.Length && c.Checked
                         select c.Value.Substring(stringStart.Length);
                return result.ToArray();
            }
            else
            {
                return new string[] { SelectedValue.Value };
            }
        }
        public void Create()
        {
            int miid = 0;
            int ctrlid = 0;
            rootMenuItem.Text = Text;
            foreach (var i in Items)
            {
                // A separator goes before every value set except the first, unless that set sets
                // NoSeparatorBefore.
                if (ctrlid > 0 && !i.NoSeparatorBefore)
                {
                    rootMenuItem.Items.Add(new MenuItem { Mode = MenuItem.Modes.Separator });
                }
                MenuItemCollection myitems = rootMenuItem.Items;
                // A set shown as a submenu gets its own submenu entry, and its items go under that
                // entry instead of the root.
                if (i.ShowAsSubMenu)
                {
                    var smi = new MenuItem { ID = "SMI", Text = i.MenuText, Mode = MenuItem.Modes.Submenu };
                    rootMenuItem.Items.Add(smi);
                    myitems = smi.Items;
                }
                foreach (var j in i.Items)
                {
                    // Items in a single-selection set share a check group named ClientID followed
                    // by the set's index. Multi-selection sets get an empty group. Menu item IDs
                    // run on across all sets, and the label falls back to Value when Text is null.
                    var m = new MenuItem { ID = "MI" + miid, Text = j.Text ?? j.Value, Mode = MenuItem.Modes.Checkbox, Checkgroup = i.AllowMultipleSelection ? "" : ClientID + ctrlid, Value = i.Variable + "=" + j.Value };
                    myitems.Add(m);
                    menuControls.Add(m);
                    miid++;
                }
                ctrlid++;
            }
            reportMenu.Items.Add(rootMenuItem);
        }
        public delegate string GetMenuTextDlg(string selectedValue);
        public event GetMenuTextDlg OnGetMenuText;
        /// <summary>
        /// Lets a subscriber derive the label from the selected value. Without a subscriber, only
        /// the link is rebuilt from the current Text.
        /// </summary>
        public void UpdateMenuText()
        {
            if (OnGetMenuText != null)
                Text = OnGetMenuText(SelectedValue.Value);

            PostBackLink.Text = string.Format("<a href=\"#\" id=\"{0}\" onclick=\"{1}\">{2}</a>", ClientID + "_S", OnClientClick, HttpUtility.HtmlEncode(Text) + "<span class=\"icon boxicon up\"></span>");
        }
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
        }
    }
    public class ReportItemOptionControlValueSets
    {
        public bool NoSeparatorBefore { get; set; }
        public string Variable { get; set; }
        public bool ShowAsSubMenu { get; set; }
        public string MenuText { get; set; }
        public bool AllowMultipleSelection { get; set; }
        public List<ReportItemOptionControlValue> Items = new List<ReportItemOptionControlValue>();
    }
    public class ReportItemOptionControlValue
    {
        public string Text;
        public string Value;
        public string ClientSideCommand;
    }
}
