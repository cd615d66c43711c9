/*
 * Renders one script tag whose src is the link CommonJSHandler builds from the hosting page and
 * the Mask value, and writes nothing else. View state is switched off during init. ParentPage
 * walks up the control tree to the nearest CustomPage ancestor.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using EvbeDex.Web.HttpHandlers;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.UserControls
{
	[ToolboxData("<{0}:CommonScripts runat=server />")]
    [Designer(typeof(CommonScriptsDesigner))]
	public class CommonScripts : System.Web.UI.WebControls.Literal
	{

		public CommonScripts()
		{
            this.Mask = "";
		}
        [DefaultValue("")]
        [Bindable(true)]
        [Category("Behavior")]
        public string Mask { get; set; }

		/// <summary>
		/// Gets the parent page of this control.
		/// </summary>
		public CustomPage ParentPage
		{
			get
			{
				Control c = this;
				CustomPage page = null;
				// Climbs one parent per pass and stops at the first CustomPage, or returns null
				// once the chain runs out without one.
				while (!(c is CustomPage) && (c != null))
				{
					c = c.Parent;
					if (c is CustomPage)
						page = (CustomPage)c;
				}
				return page;
			}
		}

		protected override void OnInit(EventArgs e)
		{
			EnableViewState = false;
			base.OnInit (e);
		}


        protected override void Render(HtmlTextWriter output)
        {
            output.Write("<script type=\"text/javascript\" src=\"" + CommonJSHandler.GetCommonJSLink(this.Page, this.Mask) + "\"></script>");
        }
	}
}
