/*
 * Draws the navigator as a scrollable vertical sidebar. It also puts a context menu of new-item
 * links into the page. The constructor swaps the base format strings, and OnPreRender fills the
 * menu from NavigationLinks for the current Type, adds it as a child control and publishes its
 * client id to script. Render then writes that child and the base output, which comes from the
 * overridden CreateNavigator.
 */
using System;
using System.Text;
using System.Web.UI;
using EvbeDex.Common;
using EvbeDex.HyperControls;
using EvbeDex.Web;

namespace EvbeDex.Web.Controls
{
    public class HeaderNavigatorSidebar : HeaderNavigator
    {
        /// <summary>
        /// Filled and attached in OnPreRender; it is written out by the RenderChildren call in
        /// Render.
        /// </summary>
        public HyperMenu ContextMenu = new HyperMenu();

        /// <summary>
        /// Sets up the control to have its render response to the Sidebar layouts
        /// </summary>
        public HeaderNavigatorSidebar() 
        {
            //Modify the format strings then render the control in the default render method
            base.SplitterFormatString = "<div class=\"SidebarSplitter\">{0}</div>";
            // This template ignores placeholder {3}; the icon comes from the per-section CSS class
            // SidebarIcon{2} instead.
            base.IconFormatString = "<div id=\"SidebarIcon_{2}\" class=\"SidebarIcon\"><a class=\"SidebarAnchor SidebarIcon{2}\" href=\"{0}\" title=\"{1}\" onclick=\"{4}\"><div class=\"SidebarCount\"></div></a></div>";
        }

        /// <summary>
        /// Overrides the render to embed a Context Menu in the body
        /// </summary>
        /// <param name="output"></param>
        protected override void Render(HtmlTextWriter output)
        {
            // Writes the context menu before the navigator markup; the base Render then adds the
            // navigator unless in design mode.
            RenderChildren(output);
            base.Render(output);
        }

        /// <summary>
        /// Builds the context menu for some items
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreRender(EventArgs e)
        {
            //build the item menu
            ContextMenu.ID = "NewItemMenu";
            // Marked as a context menu, so it is opened from script through the sidebarContextId
            // variable, not shown inline.
            ContextMenu.Options.IsContextMenu = true;
            ContextMenu.CssClass = "hmNavMenu hmQuickNav";
            foreach(NavLink l in NavigationLinks.GetLinksForSection(Type))
            {
                // Each item gets a fresh GUID id, so item ids change on every request, and
                // clicking an item opens its URL through OpenNewMessage at 800 by 600.
                ContextMenu.Items.Add(new HyperMenuItem() { ID = Guid.NewGuid().ToString("n"), 
                                                            Text = ResourceManager.GetGlobalResourceString(l.Text),
                                                            ClientSideCommand = ("OpenNewMessage('" + WebPath.VirtualAppPathNS + l.Url + "', 800, 600); return false;") });
            }

            
            // The menu is added to the tree before its ClientID is read, so the id passed to
            // script includes its naming container.
            this.Controls.Add(ContextMenu);

            // The key "NewMenuBar" together with this type means only one such script block is
            // registered per page.
            ScriptManager.RegisterStartupScript(this,
                                                this.GetType(),
                                                "NewMenuBar", 
                                                string.Format("var sidebarContextId = '{0}';", ContextMenu.ClientID), 
                                                true);

            base.OnPreRender(e);
        }

        /// <summary>
        /// Creates the sidebar's navigation
        /// </summary>
        /// <returns></returns>
        public override String CreateNavigator()
        {
            StringBuilder builder = new StringBuilder();


            builder.AppendLine("<div class=\"SidebarWrapper\"><div id=\"NewItemBar\" class=\"NewItemBar\"></div><div id=\"SidebarScrollUp\" class=\"SidebarScrollUp\"><a></a></div><div id=\"SidebarScroller\" class=\"SidebarScroller\">");
            foreach (NavigationSection section in NavigationSection.Navigation.Values)
            {
                // Unlike the base method, splitters are skipped, and ShowCollaboration and ShowSeo
                // are not checked.
                if (section.Type.IndexOf(Type) != -1 && section.FireCheckRequirements() && !section.IsSplitter)
                {
                    String sectionUrl = section.PageURL.Replace("~", WebPath.VirtualAppPathNS);
                    // The format indexes reorder the arguments. For example, section "mail" with
                    // RecallPage true, PageURL "~/Mail.aspx" and NoLeftTree false gives
                    // "UpdateSection('mail', '<app path>/Mail.aspx', true, false); return false;".
                    String updateScript = string.Format("UpdateSection('{0}', '{2}', {1}, {3}); return false;", section.SectionName, section.RecallPage.ToString().ToLowerInvariant(), sectionUrl, section.NoLeftTree.ToString().ToLowerInvariant());
                    builder.AppendFormat(IconFormatString, WebPath.VirtualAppPath + "Default.aspx?section=" + section.SectionName,
                                ResourceManager.GetGlobalResourceString(section.LanguageEntry),
                                section.SectionName,
                                WebPath.VirtualSkinPath + Page.Theme + "/Images/Icons/IconMenu/" + section.SectionName,
                                updateScript);
                }

            }
            // Closes the scroller and wrapper opened at the start, with the scroll-down anchor
            // between them.
            builder.AppendLine("</div><div id=\"SidebarScrollDown\" class=\"SidebarScrollDown\"><a></a></div></div>");


            return builder.ToString();
        }

    }
}
