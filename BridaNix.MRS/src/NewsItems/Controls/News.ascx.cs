/*
 * Sets up the news panel's tree: header text, client script for expand and collapse, and the brand
 * menu for the news section. The tree root is built in OnPreRender, after the load events.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using BridaNix.MRS.Common.Controls;
using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses.Tree.Menus;

namespace BridaNix.MRS.NewsItems.Controls
{
    public partial class News: EvbeDex.Web.SmarterPanelItem
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            HeaderText.Text = PanelText;
            treeView.Options.ClientExpanded = "RecordTreeExpanded";
            treeView.Options.ClientCollapsed = "RecordTreeCollapsed";
            BrandTreeMenuNews.Initialize(BrandTreeSectionID.News);
        }

        protected override void OnPreRender(EventArgs e)
        {
            NewsMenu.CreateTreeRoot(Page, treeView);
            base.OnPreRender(e);
        }
    }
}
