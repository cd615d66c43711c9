/*
 * Lays out preview pages around the content page's placeholders, showing or hiding the header,
 * buttons, tab strip, search row, tip and share areas from flags it reads on the content page as a
 * CustomPage. OnLoad registers the shared stylesheets and the two chat service references.
 * OnPreRender does the visibility work and, on the first request only, builds the header tables
 * from the content page's HeaderLabels and AltHeaderLabels dictionaries into literals. Because
 * this runs in the master's PreRender, labels the content page adds during its Load are already
 * present. Content pages can also switch padding and page methods through the public members.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using BridaNix.Data.Caching;
using BridaNix.Data;
using BridaNix.HelperClasses;
using EvbeDex.Web.HttpHandlers;

namespace EvbeDex.MasterPages.V5
{
    /// <summary>
    /// This master page is for the Preview pages, that are embedded within the aspx page being requested
    /// </summary>
	public class InnerPreview : CustomMasterPage
	{
        protected HtmlHead head1;
        protected HtmlForm form1;
        protected BridaNix.MRS.UserControls.CommonScripts Scripts1;
        protected ScriptManager ScriptManager1;
        protected HtmlGenericControl HeaderPanel;
        protected EvbeDex.Web.Controls.CustomPageTitle CustomPageTitle1;
        protected HtmlGenericControl ButtonRow;
        protected ContentPlaceHolder BPH;
        protected ContentPlaceHolder BrPH2;
        protected HtmlGenericControl PreviewGap;
        protected HtmlGenericControl Header;
        protected Literal FieldData;
        protected HtmlTableRow PreviewButtons;
        protected ContentPlaceHolder BrPH;
        protected Literal AltFieldData;
        protected Literal FullLengthData;
        protected HtmlGenericControl ShareInfo;
        protected ContentPlaceHolder ShPH;
        protected HtmlGenericControl trTabStrip;
        protected ContentPlaceHolder TPH;
        protected HtmlGenericControl trTabStripBreak;
        protected EvbeDex.Web.Controls.SpacerImage Spacer1;
        protected HtmlGenericControl PTAB;
        protected ContentPlaceHolder MPH;
        protected ContentPlaceHolder Scripts;
        protected HtmlGenericControl SearchRow;
        protected ContentPlaceHolder SPH;
        protected UpdatePanel UpdatePanel1;
        protected HtmlGenericControl TipTextDiv;
        protected Literal litTipText;

        /// <summary>
        /// Extra CSS class appended to the tip box's existing class in OnPreRender when tip text is
        /// shown; left empty it adds only a trailing space.
        /// </summary>
        public string TipTextCssClass = "";

        /// <summary>
        /// Gets or sets whether the contents are padded at top and bottom.
        /// </summary>
        public bool ShouldPadContents
        {
            get
            {
                // True only when the class is exactly "PadTopAndBottom"; an unset class or any
                // other value reads as false.
                return PTAB.Attributes["class"] == "PadTopAndBottom";
            }
            set
            {
                // Writing false sets the explicit "DoNotPadTopAndBottom" class rather than
                // removing the attribute.
                PTAB.Attributes["class"] = (value ? "PadTopAndBottom" : "DoNotPadTopAndBottom");
            }
        }

        public void EnablePageMethods()
        {
            // Lets client script call the content page's page methods; it affects output only if
            // called before the script manager renders its scripts.
            ScriptManager1.EnablePageMethods = true;
        }

        protected override void OnInit(System.EventArgs e)
        {
            base.OnInit(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // One call with a semicolon-separated list of stylesheet names.
            CommonCssHandler.RegisterCommonCssFile(this, "ST3;SV5;temp;Telerik");
            // Each reference gives client script a generated proxy for that service; both are
            // added on every load, postbacks included.
            this.ScriptManager1.Services.Add(new ServiceReference("~/Services/svcLocalChat.asmx"));
            this.ScriptManager1.Services.Add(new ServiceReference("~/Services/svcAgentChat.asmx"));
        }

        private bool GenerateTables()
        {
            BridaNix.MRS.HelperClasses.CustomPage p = Page as BridaNix.MRS.HelperClasses.CustomPage;
            // With no header labels there is no header at all: both literals stay untouched and
            // the false result hides Header, even if AltHeaderLabels has entries.
            if (p.HeaderLabels.Count == 0)
            {
                return false; 
            }

            //Generate Things, first part
            StringBuilder sb = new StringBuilder();
            sb.Append("<table class=\"PreviewHeaderLeftFloat\">");
            foreach (string key in p.HeaderLabels.Keys)
            {
                // The "!scripts" entry is not shown as a label; its value fills one row spanning
                // both columns under its own CSS class.
                if (key == "!scripts")
                {
                    sb.Append("<tr>");
                    sb.Append("<td class=\"ReadMailDangerousField\" colspan=\"2\">");
                    sb.Append(p.HeaderLabels[key]);
                    sb.Append("</td>");
                    sb.Append("</tr>");
                }
                else
                {
                    sb.Append("<tr>");
                    sb.Append("<td class=\"PreviewHeaderLabelFloat\">");
                    sb.Append(key);
                    sb.Append("</td>");
                    sb.Append("<td class=\"PreviewHeaderField\">");
                    sb.Append(p.HeaderLabels[key]);
                    sb.Append("</td>");
                    sb.Append("</tr>");
                }
            }
            sb.Append("</table>");
            FieldData.Text = sb.ToString();

            //Generate Things, second part
            sb = new StringBuilder();
            // Only rows are produced here, with no enclosing table, so the markup around
            // AltFieldData must supply it. For example, key "Date" with value "x" becomes one row
            // whose single cell holds the span "Date: " followed by "x".
            foreach (string key in p.AltHeaderLabels.Keys)
            {
                sb.Append("<tr>");
                sb.Append("<td class=\"PreviewHeaderFieldAlt\">");
                sb.Append("<span class=\"PreviewHeaderLabelAlt\">" + key + ": &nbsp;</span>");
                sb.Append(p.AltHeaderLabels[key]);
                sb.Append("</td>");
                sb.Append("</tr>");
            }
            AltFieldData.Text = sb.ToString();

            return true;
        }

        protected override void OnPreRender(System.EventArgs e)
        {
            //Render search row yes or no
            BridaNix.MRS.HelperClasses.CustomPage cp = Page as BridaNix.MRS.HelperClasses.CustomPage;
            if (!cp.ShowSearchRow)
            {
                SearchRow.Style["display"] = "none";
            }
            else
            {
                // An empty value removes the inline display rule so the stylesheet decides again.
                SearchRow.Style["display"] = "";
            }

            //Check For Tip
            if (cp.TipText.Length > 0)
            {
                litTipText.Text = (Page as BridaNix.MRS.HelperClasses.CustomPage).TipText;
                TipTextDiv.Visible = true;
                TipTextDiv.Attributes["class"] = TipTextDiv.Attributes["class"] + " " + TipTextCssClass;
            }
            else
            {
                TipTextDiv.Visible = false;
            }

            //Turn off PreviewButtons if no controls are present
            if (!BrPH.HasControls())
            {
                // BrPH hosts the preview buttons; with nothing placed in it the whole button row
                // is dropped.
                PreviewButtons.Visible = false;
            }

            //Header and buttons
            HeaderPanel.Visible = false;
            // Any "popup" query value hides the header panel; otherwise it follows NotAPreview.
            // The button row and gap below follow NotAPreview even in a popup, so ?popup=1 with
            // NotAPreview true hides HeaderPanel but shows ButtonRow.
            if (Context.Request.QueryString["popup"] == null)
            {
                HeaderPanel.Visible = cp.NotAPreview;
            }
            ButtonRow.Visible = cp.NotAPreview;
            PreviewGap.Visible = cp.NotAPreview;

            if (!IsPostBack)
            {
                // Built only on the first request; postbacks do not rebuild the tables.
                Header.Visible = GenerateTables(); //this one needs to be at the very end of the preview page load
            }

            //Tab Strip
            trTabStrip.Visible = TPH.HasControls();
            // Must come after the line above so the break row copies the tab strip's final
            // visibility.
            trTabStripBreak.Visible = trTabStrip.Visible;

            //Share Info
            if ((Page as BridaNix.MRS.HelperClasses.CustomPage).ShowShareInfo)
            {
                ShareInfo.Visible = true;
            }
            else
            {
                ShareInfo.Visible = false;
            }
            
            // Called last, after all visibility flags are settled.
            base.OnPreRender(e);
        }

        /// <summary>
        /// Gets the SearchRow ClientID.
        /// </summary>
        public string SearchRowClientID
        {
            get
            {
                // Lets script on content pages locate the rendered search row.
                return SearchRow.ClientID;
            }
        }

        /// <summary>
        /// Gets the HeaderPanel ClientID.
        /// </summary>
        public string HeaderPanelClientID
        {
            get
            {
                return HeaderPanel.ClientID;
            }
        }
    }
}
