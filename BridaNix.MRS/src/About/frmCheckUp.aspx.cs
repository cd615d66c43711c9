/*
 * Code-behind page holding a DiagnosticControl field and a refresh click handler with an empty
 * body.
 */
using System;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.UserControls;

namespace BridaNix.MRS.About
{
	public partial class frmCheckUp : CustomPage
	{
        protected DiagnosticControl DiagnosticControl1;
		
		/// <summary>
		/// The click's postback still runs the full page lifecycle.
		/// </summary>
		protected void RefreshIcon_Click(object sender, EventArgs e)
		{
		}
	}
}
