/*
 * Master page whose load handler is empty; it only supplies content placeholders.
 */
using System;
using System.Web.UI.WebControls;

namespace BridaNix.MRS.MasterPages
{
	public partial class Dummy : System.Web.UI.MasterPage
	{
		protected void Page_Load(object sender, EventArgs e)
		{

		}
	}
}
