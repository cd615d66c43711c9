using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Indexing;

namespace BridaNix.HelperClasses
{
	/// <summary>
	/// Helper methods for dealing with delete confirmations
	/// </summary>
	public static class DeleteHelper
	{
		/// <summary>
		/// Registers a control which will show a javascript popup when it is clicked, asking the user to confirm a 
		/// delete operation.
		/// </summary>
		/// <param name="page">The containing page</param>
		/// <param name="control">The control to confirm</param>
		/// <param name="handler">The eventhandler of the control about to be deleted</param>
		/// <param name="functionName">The name of the javascript function to use</param>
		/// <param name="message">The message to display to the user.</param>
		public static void RegisterDeleteConfirmation(CustomPage page, EvbeDex.Web.Controls.ButtonBarIcon control, EventHandler handler, string functionName, string message)
		{
			// The postback runs only if the user confirms. The message is placed between double
			// quotes as given, so it must not contain double quotes or line breaks.
			string script = string.Format(@"
                    function {1}() {{
                        if (confirm(""{2}""))
                            {0};
                    }}", page.ClientScript.GetPostBackEventReference(control, ""), functionName, message);

            // The server handler fires only when the client function performs the postback.
            control.Click += handler;
            control.ClientSideScriptOnClick = functionName + "()";
			// The function name is also the script block key, so a second registration under the
			// same name on a page is ignored.
			page.ClientScript.RegisterClientScriptBlock(page.GetType(), functionName, script, true);
		}

	}
}
