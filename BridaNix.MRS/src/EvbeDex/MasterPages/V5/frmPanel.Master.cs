/*
 * Lays out a splitter page in which a grid pane sits beside or above a preview pane, and registers
 * common CSS and startup scripts that pass the current URL and help ID to the parent window.
 * OnLoad sizes the panes and reads their stored values. OnPreRender then shows or hides the search
 * row, tip text and share info from properties of the content page. Every cast expects that page
 * to be a CustomPage.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using EvbeDex.Common;
using EvbeDex.Web;
using EvbeDex.Web.HttpHandlers;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.UserControls;
using EvbeDex.HyperControls;

namespace EvbeDex.MasterPages.V5
{
	public partial class InnerSplit : BridaNix.HelperClasses.CustomMasterPage
	{
        /// <summary>
        /// Static, so one value is shared by every instance and request in the application domain.
        /// </summary>
        public static string defaultContentUrl = "";

        public bool verticalSplit
        {
            get { return false; }
        }

        public bool NoPreview
        {
            get { return false; }
        }

        /// <summary>
        /// Registers the web service used for the super grid control
        /// </summary>
        public void RegisterSuperHyperGridService()
        {
            // The ScriptManager emits a client-side proxy for each registered service reference,
            // so this must be called before the ScriptManager renders.
            ScriptManager.Services.Add(new ServiceReference("~/Services/svcLocalGrid.asmx"));
        }

        protected override void OnLoad(EventArgs e)
        {
            // Three layouts. With no preview, the grid fills the width at 1600px high. With a
            // vertical split, the grid is 300px wide and the splitter is oriented vertically.
            // Otherwise the grid is a full-width 250px strip with horizontal orientation.
            if (NoPreview)
            {
                Split.Width = new Unit("100%");
                PreviewPane.Visible = false;
                RadSplitBar1.Visible = false;

                GridPane.Width = new Unit("100%");
                GridPane.Height = new Unit("1600px");
            }
            else if (verticalSplit)
            {
                GridPane.Width = new Unit("300px");
                GridPane.Height = new Unit("1600px");
                Split.Orientation = System.Web.UI.WebControls.Orientation.Vertical;
            }
            else
            {
                Split.Width = new Unit("100%");
                GridPane.Width = new Unit("100%");
                GridPane.Height = new Unit("250px");
                Split.Orientation = System.Web.UI.WebControls.Orientation.Horizontal;
                FooterVert.Visible = false;
            }

            CommonCssHandler.RegisterCommonCssFile(this, "ST3;SV5;temp;Telerik");
            RadHelper.SetupInternal(Split, Page as CustomPage);
            // The grid pane's stored values are read only when a preview exists, while the preview
            // pane's are read in every case.
            if (NoPreview == false)
                RadHelper.ReadCookiedValues(GridPane, "SplitGrid", Request);
            RadHelper.ReadCookiedValues(PreviewPane, "SplitPreview", Request);

            // Runs on the first request only, not on postbacks: if the parent window defines
            // UpdateHash, the page path and query string are passed to parent.UpdateCurrentPage.
            if (IsPostBack == false)
                Page.ClientScript.RegisterStartupScript(GetType(), "UpdateHash", "if (parent.UpdateHash) { parent.UpdateCurrentPage('" + TextHelper.EscapeString(Request.Path) + "?" + TextHelper.EscapeString(Request.QueryString.ToString()) + "'); }", true);
            // The main screen's Help link (HelpID) opens the help of the page shown in its content frame.
            Page.ClientScript.RegisterStartupScript(GetType(), "HelpID", "parent.HelpID = '" + TextHelper.EscapeString((Page as CustomPage).HelpPageID) + "';", true);

            FooterVert.Visible = false;
            base.OnLoad(e);
        }

        public string HideButtonBarIfNeeded
        {
            get
            {
                // Yields the client call GridCollapsed(); only when the SplitGridHid cookie hash
                // value is exactly "true", and an empty string otherwise, so the result can be
                // written into script either way.
                if (CookieParser.GetCookieHashValue(Request, "SplitGridHid") == "true")
                    return "GridCollapsed();";

                return "";
            }
        }

        public string TipTextCssClass = "";
        protected override void OnPreRender(EventArgs e)
        {
            // The search row is hidden through its inline display style rather than Visible, so
            // its markup is still rendered.
            if ((Page as BridaNix.MRS.HelperClasses.CustomPage).ShowSearchRow == false)
                SearchRow.Style["display"] = "none";
            else
                SearchRow.Style["display"] = "";

            if ((Page as BridaNix.MRS.HelperClasses.CustomPage).TipText.Length > 0)
            {
                litTipText.Text = (Page as BridaNix.MRS.HelperClasses.CustomPage).TipText;
                TipTextDiv.Visible = true;
                // Appends the extra class after a space, e.g. class "tip" with TipTextCssClass
                // "wide" becomes "tip wide".
                TipTextDiv.Attributes["class"] = TipTextDiv.Attributes["class"] + " " + TipTextCssClass;
            }
            else
                TipTextDiv.Visible = false;

            if ((Page as BridaNix.MRS.HelperClasses.CustomPage).ShowShareInfo == true)
                ShareInfo.Visible = true;
            else
                ShareInfo.Visible = false;

            base.OnPreRender(e);
        }
	}//class
}//namespace
