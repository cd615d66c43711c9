/*
 * Lists the child categories of the configured parent as KBCategoryResultRow controls inside a
 * table. OnLoad clears the controls and refills them on each load, private categories being added
 * only for local agents. OnPreRender hides the panel when no row was added or the user lacks the
 * knowledge-base permission. RenderChildren wraps the rows in table markup.
 */
namespace BridaNix.MRS.Main.WebParts
{
    using System;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.ComponentModel;

    using EvbeDex.Web;
    using BridaNix.MRS.HelperClasses;
    using BridaNix.Data;
    using BridaNix.HelperClasses;
    using Global;

    public class KBCategoriesWithPopularArticlesPanel : CustomerSidePanelBase
    {
        int _ParentCategoryID = 0;
        [WebBrowsable(true), Category("Functionality"), Personalizable, Bindable(true)]
        public int ParentCategoryID
        {
            get { return _ParentCategoryID; }
            set { _ParentCategoryID = value; }
        }

        protected override void OnInit(EventArgs e)
        {
            this.EnableViewState = false;
            base.OnInit(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Clearing keeps rows from an earlier pass from stacking up. With view state off,
            // nothing is restored anyway.
            Controls.Clear();
            foreach (KbCategoryEntity cat in BridaNix.HelperClasses.Caching.KBCategoryCache.GetList())
            {
                if (cat.KbCategoryID_Parent == ParentCategoryID)
                    if (!cat.IsPrivate || UserHelper.IsLocalAgent)
                    {
                        KBCategoryResultRow row = new KBCategoryResultRow(cat);
                        Controls.Add(row);
                    }
            }
            Title = Strings.Main.WebParts.KBCategoriesWithPopularArticlesPanel.Title;
            // The right-hand header labels the views column shown by the rows.
            RightHeaderText = GlobalStrings.Views;
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (Controls.Count == 0 || !UserHelper.HasPermissionType(Global.Settings.DB_WebSupportKBSystemRestriction)) Visible = false;
        }

        protected override void RenderChildren(HtmlTextWriter writer)
        {
            // The rows render inside this table element, which carries the result-list class.
            writer.Write("<table class='KBArticleResult'>");
            base.RenderChildren(writer);
            writer.Write("</table>");
        }
    }
}
