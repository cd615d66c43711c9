/*
 * A page with no logic of its own: OnInit wires Page_Load, which is empty, so only the markup
 * renders.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Web.Controls;
using BridaNix.HelperClasses;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Settings
{
	public partial class frmEmptyPreview : CustomPage
    {
		protected override void OnInit(EventArgs e)
		{
            this.Load += new EventHandler(Page_Load);
			base.OnInit(e);
		}

		protected void Page_Load(object sender, EventArgs e)
		{
		}

    }
}
