using System;
using System.Collections.Specialized;
using System.Web;
using System.Web.UI;
using EvbeDex.Common;
using EvbeDex.HyperControls;

namespace EvbeDex.Web.WebControls
{
    public class MenuItemCollection : HyperMenuItemCollection
    {
        public MenuItemCollection(Control parent) : base(parent)
        {
        }
    }

    /// <summary>
    /// An item of a MenuBar: a command that raises Click when its postback comes back, a separator,
    /// a sub-menu, or a check item. A check item is a checkbox (a radio button when it has a
    /// Checkgroup) whose state is read back from the posted form.
    /// </summary>
    public class MenuItem : HyperMenuItem, IPostBackDataHandler
    {
        public enum Modes
        {
            Normal,
            Separator,
            Submenu,
            Checkbox
        }

        public Modes Mode { get; set; }

        /// <summary>
        /// Check items sharing a group name allow one choice among them.
        /// </summary>
        public string Checkgroup { get; set; }

        public bool Checked
        {
            get { return (bool)(ViewState["Checked"] ?? false); }
            set { ViewState["Checked"] = value; }
        }

        /// <summary>
        /// Resource key of the text; when set it replaces Text.
        /// </summary>
        public string ResourceID { get; set; }

        public event EventHandler Click;

        public new MenuItemCollection Items
        {
            get { return (MenuItemCollection)base.Items; }
        }

        protected override HyperMenuItemCollection CreateItems()
        {
            return new MenuItemCollection(this);
        }

        public override HyperMenuItem Clone(bool keepID)
        {
            MenuItem item = new MenuItem { Mode = Mode, Checkgroup = Checkgroup, Checked = Checked, ResourceID = ResourceID };
            CopyTo(item, keepID);
            return item;
        }

        protected internal virtual void OnClick(EventArgs e)
        {
            if (Click != null)
                Click(this, e);
        }

        /// <summary>
        /// Registers a client function that runs this item's command, and returns its name.
        /// </summary>
        public string GetDeleteScriptName()
        {
            string name = ClientID + "_Delete";
            Page.ClientScript.RegisterClientScriptBlock(GetType(), name, string.Format("function {0}() {{ {1} }}", name, GetClickScript()), true);
            return name;
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (Mode == Modes.Checkbox && Page != null)
                Page.RegisterRequiresPostBack(this);
        }

        public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            bool posted = string.IsNullOrEmpty(Checkgroup)
                ? postCollection[UniqueID] != null
                : postCollection[Checkgroup] == UniqueID;
            bool changed = posted != Checked;
            Checked = posted;
            return changed;
        }

        public void RaisePostDataChangedEvent()
        {
        }

        public override void Render(HtmlTextWriter writer, string adtlClasses)
        {
            if (!Visible)
                return;
            if (!string.IsNullOrEmpty(ResourceID))
                Text = ResourceManager.GetGlobalResourceString(ResourceID);
            switch (Mode)
            {
                case Modes.Separator:
                    writer.WriteLine("<li class='hmItem hmSeparator{0}' id='{1}'></li>", adtlClasses, ClientID);
                    break;
                case Modes.Checkbox:
                    bool radio = !string.IsNullOrEmpty(Checkgroup);
                    writer.WriteLine("<li class='hmItem hmCheck{0}' id='{1}'><label><input type='{2}' name='{3}' value='{4}'{5} /> {6}</label></li>",
                        adtlClasses, ClientID, radio ? "radio" : "checkbox", HttpUtility.HtmlAttributeEncode(radio ? Checkgroup : UniqueID),
                        HttpUtility.HtmlAttributeEncode(radio ? UniqueID : "on"), Checked ? " checked='checked'" : "", Text);
                    break;
                default:
                    base.Render(writer, adtlClasses);
                    break;
            }
        }
    }
}
