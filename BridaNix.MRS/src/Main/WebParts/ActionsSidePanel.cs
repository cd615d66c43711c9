/*
 * Side panel that turns the comma-separated ItemsToShow setting into a table of action links.
 * GetItemList normalizes the setting and is called by both OnPreRender and RenderChildren.
 * OnPreRender registers the JavaScript functions for print and bookmark, and the rendered links
 * call those functions by the same names. The two places must therefore keep the function names
 * identical.
 */
namespace BridaNix.MRS.Main.WebParts
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;

    using EvbeDex.Web;

    using BridaNix.Data;
    using BridaNix.MRS.HelperClasses;

    #endregion Using Directives

    public class ActionsSidePanel : CustomerSidePanelBase
    {
        #region Properties

        [WebBrowsable, Category("Functionality"), Personalizable, Description("Comma separated list - can contain print,email,addbookmark,kbsearch"), Bindable(true)]
        public string ItemsToShow
        {
            get { return _ItemsToShow; }
            set { _ItemsToShow = value; }
        }
        private string _ItemsToShow = "print,email,addbookmark,kbsearch";

        #endregion Properties

        #region Events

        protected override void OnLoad(EventArgs e)
        {
            // The title is set before base.OnLoad runs, so the base class already sees the
            // localized caption.
            Title = GlobalStrings.Actions;
            base.OnLoad(e);
        }

        protected override void OnPreRender(EventArgs e)
        {
            List<string> ItemList = GetItemList();

            if (ItemList.Contains("print"))
            {
                // The registered function name must match the href written for the print row in
                // RenderChildren.
                Page.ClientScript.RegisterStartupScript(GetType(), "print", "function f2AFB3BD445C5432c9EDB9DCC9A585F0E() { window.focus(); window.print(); }", true);
            }
            if (ItemList.Contains("addbookmark"))
            {
                // The page title is inserted twice between double quotes. Browsers exposing
                // window.sidebar use addPanel, and those with document.all use AddFavorite.
                Page.ClientScript.RegisterStartupScript(GetType(), "addbookmark", "function fB65FAA141D124aab92B01BB55279B126() { if (window.sidebar) window.sidebar.addPanel(\"" + SubjectOfBookmark() + "\", window.location, \"\"); else if( document.all ) window.external.AddFavorite(window.location, \"" + SubjectOfBookmark() + "\"); }", true);
            }

            // Visibility follows the raw setting, not the filtered list. A setting of "email"
            // alone leaves the panel visible, but GetItemList returns nothing and RenderChildren
            // writes no table.
            Visible = !string.IsNullOrEmpty(ItemsToShow);

            base.OnPreRender(e);
        }

        #endregion Events

        #region Methods

        private string SubjectOfBookmark()
        {
            return Page.Title;
        }

        #endregion Methods

        #region Private Methods

        /// <summary>
        /// Splits on commas, drops empty entries, then trims and lower-cases each entry. "email" is
        /// always discarded. For example, " Print, EMAIL,,kbsearch" becomes ["print", "kbsearch"].
        /// </summary>
        private List<string> GetItemList()
        {
            List<string> RetVal = new List<string>();
            foreach (string ItemString in ItemsToShow.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string Item = ItemString.Trim().ToLowerInvariant();
                if (Item != "email")
                    RetVal.Add(Item);
            }

            return RetVal;
        }

        #endregion Private Methods

        #region Protected Methods

        protected override void RenderChildren(HtmlTextWriter writer)
        {
            List<string> ItemList = GetItemList();
            // An empty list writes nothing at all, not even the table tags.
            if (ItemList.Count == 0)
                return;

            writer.Write("<table class='cDataTable'>");
            foreach (string item in ItemList)
            {
                string linkpath;
                // Entries with no matching case, such as an unknown name, produce no row.
                switch (item)
                {
                    case "print":
                        writer.Write("<tr><td><a href='javascript:f2AFB3BD445C5432c9EDB9DCC9A585F0E()'><img src='{0}' align='absmiddle' /></a> &nbsp;",
                            UserHelper.SelectedSkinVPath + "Images/16x16/Print.gif");
                        writer.Write("<a href='javascript:f2AFB3BD445C5432c9EDB9DCC9A585F0E()'>{0}</a></td></tr>",
                            GlobalStrings.PrintThisPage);
                        break;
                    case "addbookmark":
                        writer.Write("<tr><td><a href='javascript:fB65FAA141D124aab92B01BB55279B126()'><img src='{0}' align='absmiddle' /></a> &nbsp;",
                            UserHelper.SelectedSkinVPath + "Images/16x16/Favorites.gif");
                        writer.Write("<a href='javascript:fB65FAA141D124aab92B01BB55279B126()'>{0}</a></td></tr>",
                            GlobalStrings.AddToFavorites);
                        break;
                    case "kbsearch":
                        // Inside the foreach, continue skips to the next item, so users without
                        // any KB permission get no search row.
                        if (!UserHelper.PortalUser.HasAnyKbPermissions())
                            continue;
                        linkpath = string.Format("{0}Main/frmKBSearch.aspx", WebPath.VirtualAppPath);
                        writer.Write("<tr><td><a href='{0}'><img src='{2}' align='absmiddle' /></a> &nbsp;<a href='{0}'>{1}</a></td></tr>", linkpath, BridaNix.Data.Strings.Main.WebParts.ActionsSidePanel.SearchKB, UserHelper.SelectedSkinVPath + "Images/16x16/search.gif");
                        break;
                }
            }
            writer.Write("</table>");
        }

        #endregion Protected Methods
    }
}
