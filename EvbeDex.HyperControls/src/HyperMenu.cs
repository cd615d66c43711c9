/*
 * Renders a menu as a nested list inside a wrapping div and registers a startup script that calls
 * hyperMenu on the client with the serialized Options. Before serializing, the item collection
 * fills Options.FunctionMap. Render also asks for a postback reference so the page emits its
 * postback script. On postback the event argument is taken as a menu item name, looked up in
 * Items, and whatever the lookup returns is passed to Clicked subscribers.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Common;
using System.Web.Script.Serialization;
using System.Web.UI.HtmlControls;
using System.ComponentModel;
using System.Web;
using System.Drawing;

namespace EvbeDex.HyperControls
{
    public class MenuClickedEventArgs : EventArgs {
        public HyperMenuItem clickedItem { get; private set; }

        public MenuClickedEventArgs(HyperMenuItem clickedItem) {
            this.clickedItem = clickedItem;
        }
    }

    [PersistChildrenAttribute(false),
     ParseChildrenAttribute(true),
     ToolboxData("<{0}:HyperMenu runat=server></{0}:HyperMenu>"),
     ToolboxBitmap(typeof(System.Web.UI.WebControls.Image))]
    public class HyperMenu : Control, IPostBackEventHandler, INamingContainer
    {
        HyperMenuItemCollection items = null;
        [PersistenceModeAttribute(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public HyperMenuItemCollection Items
        {
            get { return items; }
        }

        public HyperMenuOptions Options { get; set; } 

        public string CssClass { get; set; } 

        public HyperMenu() : base()
        {
            items = new HyperMenuItemCollection(this);
            Options = new HyperMenuOptions();
            CssClass = "hmMenuBar";
        }

        private string OptionsString { 
            get {
                // The function map is rebuilt from the items each time this is read, so the
                // serialized options reflect the items as they stand at render time.
                items.BuildFunctionMap(Options.FunctionMap);
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                return serializer.Serialize(Options);
            }
        }

        protected override void Render(HtmlTextWriter writer)
        { 
            // The returned reference is discarded; the call is made so that the page registers its
            // postback script for this control.
            Page.ClientScript.GetPostBackEventReference(this, "");
            ClientScriptProxy.Current.RegisterStartupScript(this, this.GetType(), this.ClientID, String.Format("$(function() {{ $('#{0}').hyperMenu({1}); }});\r\n", ClientID, OptionsString), true);
            
            writer.WriteLine("\r\n<!-- HyperMenu -->");
            // Placeholders: {0} is the list id, {1} is CssClass on both wrapper and list, {2} adds
            // the context classes, {3} adds a shadow only when DropShadows and IsContextMenu are
            // both set, and {4} puts UniqueID in the name attribute.
            writer.WriteLine("<div class='{1}{3}'><ul class='hmMenu {1} {2} hmList' id='{0}' name='{4}'>", 
                ClientID, 
                CssClass,
                Options.IsContextMenu ? "hmSub hmContext" : "",
                Options.DropShadows && Options.IsContextMenu ? " hmShadow" : "",
                this.UniqueID);
            
            writer.Indent++;
            items.Render(writer);
            writer.Indent--;
            writer.WriteLine("</ul></div>");

            if (Options.ClearFloat)
                writer.WriteLine("<div class='hmClear'></div>");
        }

        public HyperMenuItem FindMenuItemFromName(string menuName)
        {
            CreateChildControls();
            return Items.FindMenuItemByName(menuName);
        }

        public event MenuClickedEventHandler Clicked;

        protected virtual void OnClicked(MenuClickedEventArgs e) {
            if (Clicked != null) 
                Clicked(this, e);
        }
        /// <summary>
        /// The argument is used as the item name, and the lookup result goes to the event
        /// unchecked.
        /// </summary>
        public void RaisePostBackEvent(string eventArgument) { 
            HyperMenuItem resultItem = FindMenuItemFromName(eventArgument);

            OnClicked(new MenuClickedEventArgs(resultItem));
        }

    }
}
