/*
 * Side-panel web part that wraps a social network icon control: the control is added as a child
 * during init, configured from the global selected-networks setting and the page title, and is the
 * only thing rendered. The part hides itself when no networks are selected.
 */
using System;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI;
using BridaNix.MRS.UserControls;
using BridaNix.Data;
using BridaNix.HelperClasses;
using System.Web.UI.WebControls;
using System.ComponentModel;
using static BridaNix.Data.Strings.Main.WebParts;

namespace BridaNix.MRS.Main.WebParts
{
    public class SocialNetworkPart : CustomerSidePanelBase
    {
        public UserControls.SocialNetworkIcons SocialNetworkIcons1 = new UserControls.SocialNetworkIcons();

        /// <summary>
        /// Personalizable and browsable, so the column count can be set per user in the web part
        /// editor; it is passed straight to the icons control.
        /// </summary>
        [WebBrowsable, Personalizable, Category("Functionality"), Bindable(true)]
        public int TableColumns
        {
            get { return SocialNetworkIcons1.TableColumns; }
            set { SocialNetworkIcons1.TableColumns = value; }
        }

        protected override void OnInit(EventArgs e)
        {
            Title = global::BridaNix.Data.Strings.Main.WebParts.SocialNetworkPart.Title;
            // The child joins the control tree before base.OnInit runs and is configured only
            // after it.
            Controls.Add(SocialNetworkIcons1);
            base.OnInit(e);
            SocialNetworkIcons1.RenderAsTable = true;
            SocialNetworkIcons1.SocialSiteNames = Global.Settings.DB_SelectedSocialNetworks;
        }

        protected override void OnLoad(EventArgs e)
        {
            SocialNetworkIcons1.MyPageTitle = this.Page.Title;

            base.OnLoad(e);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            // Set after base.OnPreRender, so a null or empty setting hides the part whatever
            // earlier steps decided.
            this.Visible = !string.IsNullOrEmpty(Global.Settings.DB_SelectedSocialNetworks);
        }

        protected override void RenderChildren(HtmlTextWriter writer)
        {
            // Only the icons control is rendered; any other children of this part are skipped.
            SocialNetworkIcons1.RenderControl(writer);
        }
    }
}
