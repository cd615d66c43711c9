/*
 * Lays out a branded chat popup page. On load it registers shared stylesheets, points the logo
 * image and link at the current brand's settings, fills the footer links and adds a web service
 * reference to the script manager. At render time it shows the button row only when its
 * placeholder holds content.
 */
using System;

using EvbeDex.Web;
using EvbeDex.Web.Controls;
using EvbeDex.Web.HttpHandlers;

using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Interface;

namespace EvbeDex.MasterPages.V5
{
	public partial class ChatPopup : BridaNix.HelperClasses.CustomMasterPage
	{
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Register the common CSS files.
			CommonCssHandler.RegisterCommonCssFile(this, "Portal/Cust");
			CommonCssHandler.RegisterCommonCssFile(this, "SV5_Searchbar");

			// Set up the logo for the custom brand
			BrandEntity TheBrand = BrandCache.GetCurrentBrandFromContext(Context);
			// A brand with no logo file ID gives logoid=0, because GetValueOrDefault turns a null
			// into zero.
			LogoImage2.ImageUrl = WebPath.VirtualAppPath + "AvatarHandler.ashx?logoid=" + TheBrand.PublicSiteLogoFileID.GetValueOrDefault();
			LogoHyperlink.NavigateUrl = TheBrand.PublicSiteLogoNavigateUrl;
			LogoHyperlink.Visible = TheBrand.PublicSiteLogoEnabled;

			CustomerServiceLabel.Text = "";
			PoweredBy.EnableViewState = false;
			PoweredBy.Text = InterfaceItems.GetPipedContentLinks();

			ScriptManager1.Services.Add(new System.Web.UI.ServiceReference("~/Services/svcLocalChat.asmx"));
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
		}

		protected override void Render(System.Web.UI.HtmlTextWriter writer)
		{

			// Hide the button row if there is no content to display.
			if (BPH.HasControls())
				ButtonRow.Visible = true;
			else
				ButtonRow.Visible = false;

			base.Render(writer);
		}
	}
}
