using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace EvbeDex.HyperControls
{
    /// <summary>
    /// One menu entry rendered as an li element, with its sub-items in a nested list. The link
    /// runs the client-side command, or goes to NavigateUrl, or else posts back to the owning
    /// HyperMenu with the item's ClientID, which raises the menu's Clicked event.
    /// </summary>
    [ToolboxData("<{0}:HyperMenuItem runat=server></{0}:HyperMenuItem>")]
    [ParseChildren(true)]
    [PersistChildren(false)]
    [ToolboxBitmap(typeof(System.Web.UI.WebControls.Image))]
    public class HyperMenuItem : Control, INamingContainer
    {
        private HyperMenuItemCollection items;

        public string Text { get; set; }
        public string ClientSideCommand { get; set; }
        public string NavigateUrl { get; set; }
        public string Value { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
         PersistenceMode(PersistenceMode.InnerProperty)]
        public HyperMenuItemCollection Items
        {
            get { return items ?? (items = new HyperMenuItemCollection(this)); }
        }

        public HyperMenuItem Clone()
        {
            return Clone(false);
        }

        /// <summary>
        /// Copies the item without its sub-items; keepID also copies the ID, so a copy placed in
        /// another menu still names the original item.
        /// </summary>
        public HyperMenuItem Clone(bool keepID)
        {
            HyperMenuItem item = new HyperMenuItem();
            if (keepID)
                item.ID = ID;
            item.Text = Text;
            item.ClientSideCommand = ClientSideCommand;
            item.NavigateUrl = NavigateUrl;
            item.Value = Value;
            item.Visible = Visible;
            return item;
        }

        /// <summary>
        /// The script run on click: the client-side command, or a postback to the owning menu.
        /// </summary>
        private string GetClickScript()
        {
            if (!string.IsNullOrEmpty(ClientSideCommand))
                return ClientSideCommand;
            Control menu = Parent;
            while (menu != null && !(menu is HyperMenu))
                menu = menu.Parent;
            if (menu == null || Page == null || !string.IsNullOrEmpty(NavigateUrl))
                return string.Empty;
            return Page.ClientScript.GetPostBackEventReference(menu, ClientID) + ";";
        }

        public virtual void Render(HtmlTextWriter writer, string adtlClasses)
        {
            if (!Visible)
                return;
            string css = "hmItem" + adtlClasses + (Items.Count > 0 ? " hmParent" : "");
            string click = GetClickScript();
            writer.Write("<li class='{0}' id='{1}'><a class='hmA' href=\"{2}\"", css, ClientID,
                HttpUtility.HtmlAttributeEncode(string.IsNullOrEmpty(NavigateUrl) ? "#" : NavigateUrl));
            if (click.Length > 0)
                writer.Write(" onclick=\"{0} return false;\"", HttpUtility.HtmlAttributeEncode(click));
            writer.Write(">{0}</a>", Text);
            if (Items.Count > 0)
            {
                writer.WriteLine();
                writer.WriteLine("<ul class='hmSub hmList'>");
                writer.Indent++;
                Items.Render(writer);
                writer.Indent--;
                writer.Write("</ul>");
            }
            writer.WriteLine("</li>");
        }
    }
}
