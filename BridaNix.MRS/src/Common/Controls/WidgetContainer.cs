/*
 * An ASP.NET control that collects Widget child controls and renders them inside one div. On each
 * Load it clears Items, runs the OnLoadWidgets handlers and passes the returned widgets through
 * AddRange to Add. Add places each widget both in the control tree and in the items list. Render
 * then walks that list in order, sets per-item navigation and last-item flags, and registers a
 * page startup script.
 */
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;
using System.ComponentModel;
using System;
using System.Drawing;
using EvbeDex.HyperControls;

namespace BridaNix.MRS.Common.Controls
{
    /// <summary>
    /// Simple Parent Control and ContainerControl to show Widget objects
    /// </summary>
    [PersistChildren(false)]
    [ParseChildren(true)]
    [ToolboxData("<{0}:WidgetContainer runat=server></{0}:WidgetContainer>")]
    [ToolboxBitmap(typeof(System.Web.UI.WebControls.Image))]
    public class WidgetContainer : Control, INamingContainer
    { 
        /// <summary>
        /// Render iterates this list, not Controls, so its order decides the output order.
        /// </summary>
        private List<Widget> items;
        /// <summary>
        /// returns the List of Widget objects
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public List<Widget> Items
        {
            get
            {
                return items;
            }
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool HideOnNoItems { get; set; }
        
        /// <summary>
        /// Backing delegate for OnLoadWidgets, null while no handler is subscribed.
        /// </summary>
        LoadEventHandler le = null;
        /// <summary>
        /// Event to load the items if using databinding
        /// </summary>
        public event LoadEventHandler OnLoadWidgets
        {
            add
            {
                LoadEventHandler loadEvent;
                LoadEventHandler previousLoadEvent;
                // Lock-free subscribe: if another thread changes le between the read and the
                // CompareExchange, the exchange fails and the loop retries with the newer value.
                do
                {
                    previousLoadEvent = le;
                    loadEvent = (LoadEventHandler)System.Delegate.Combine(previousLoadEvent, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref le, loadEvent, previousLoadEvent) != previousLoadEvent);
            }
            remove
            {
                LoadEventHandler loadEvent;
                LoadEventHandler previousLoadEvent;
                do
                {
                    previousLoadEvent = le;
                    // Removing the last handler returns null, so the null checks before invoking
                    // le stay accurate.
                    loadEvent = (LoadEventHandler)System.Delegate.Remove(previousLoadEvent, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref le, loadEvent, previousLoadEvent) != previousLoadEvent);
            }
        }


        public bool ShowNavigator { get; set; }

        public WidgetContainer()
            : base()
        {
            this.items = new List<Widget>();
            this.HideOnNoItems = false;
        }

        /// <summary>
        /// Event to add all Items to the Items list
        /// </summary>
        public delegate List<Widget> LoadEventHandler();

        /// <summary>
        /// Method to add an IEnumerable list to the Items list
        /// </summary>
        public void AddRange(IEnumerable<Widget> items)
        {
            foreach (Widget c in items)
            {
                this.Add(c);
            }
        }

        /// <summary>
        /// Method to add a single Widget object to the Items list
        /// </summary>
        public void Add(Widget item)
        {
            // Null widgets are skipped silently, so a handler list containing nulls still loads
            // the rest.
            if (item == null) return;
            // Joining Controls puts the widget under this naming container, which scopes its
            // client IDs.
            Controls.Add(item);
            if (item.Menu != null)
                item.Controls.Add(item.Menu);
            this.items.Add(item);
        }

        /// <summary>
        /// Reloads the Items from the Event LoadWidgets
        /// </summary>
        public void Reload()
        {
            Items.Clear();
            if (le != null)
            {
                // With several handlers combined, invoking le runs them all but returns only the
                // last handler's list.
                AddRange(le());
            }
        }
   
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);


                // Repopulates on every Load, the same way Reload does.
                Items.Clear();
                if (le != null)
                {
                    AddRange(le());
                }

                if (HideOnNoItems && this.items.Count == 0)
                {
                    // An invisible control is not rendered, so Render's own empty check covers the
                    // case where Visible was left true.
                    Visible = false;
                }
            }
            catch
            {
                //buffer for custom cls or other.. so each box is loaded or hidden even if there is a error thrown by user errors
            }
        }        
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);            
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (HideOnNoItems && items.Count == 0)
                return;
            writer.WriteLine("\r\n<!-- WidgetContainer -->");
            writer.WriteLine("<div id='{0}' class='WidgetContainer'>", ClientID);
            writer.Indent++;

            // Only reachable when HideOnNoItems is false, because the guard above returns first
            // otherwise.
            if(items.Count == 0){
                // Placeholder {1} is ClientID, so a ClientID of "box1" yields the id
                // "box1NoItemsWrapper".
                writer.Write("<div class='NoItems' id='{1}NoItemsWrapper'>{0}</div>", EvbeDex.Common.ResourceManager.GetGlobalResourceString("@NoItemsInThisView"), ClientID);
            }

            
            for (int x = 0; x < items.Count; x++)
            {
                // NavigationItem gets the zero-based position, so three items get 0, 1 and 2.
                if (ShowNavigator)
                    items[x].NavigationItem = x;
                // With three items only x = 2 sets IsLastItem; earlier items are never reset to
                // false here.
                if (x + 1 == items.Count)
                    items[x].IsLastItem = true;
                items[x].RenderControl(writer);                
                    
            }
            writer.Indent--;
            writer.WriteLine("</div>");

            // The type and key pair makes the script register once per page, even with several
            // containers. It calls RegisterViewerEvents when defined and blocks default navigation
            // on action menu links.
            ClientScriptProxy.Current.RegisterStartupScript(this, this.GetType(), "RegisterViewerEvents", "$(document).ready(function() { if (typeof RegisterViewerEvents==='function') { RegisterViewerEvents(); } $(\".WidgetActionMenu a\").click(function(e) { e.preventDefault(); }); });", true);
        }
    }
}
