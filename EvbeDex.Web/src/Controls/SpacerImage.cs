/*
 * Image control that, on init, shows a fixed app-relative image with empty alt text and no view
 * state.
 */
using System;
using System.Web.UI.WebControls;

namespace EvbeDex.Web.Controls
{
	public class SpacerImage : Image
	{
		protected override void OnInit(EventArgs e)
		{
			EnableViewState = false;
			ImageUrl = "~/s.gif";
			AlternateText = "";

			base.OnInit(e);
		} //OnInit
	} //SpacerImage
}
