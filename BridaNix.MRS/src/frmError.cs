/*
 * Shows the error page. Page_Load gets a message from LogError and formats it into localized error
 * text. LogError looks up the exception stored in application state under "LastError" plus the
 * upper-cased aspxerrorpath value. It gives missing-resource errors a 404 or detail text and
 * passes all other exceptions to ProblemHandler. If any step fails, the generic text is kept.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Security.Permissions;
using BridaNix.MRS.HelperClasses;
using BridaNix.Business;
using BridaNix.Data;
using static BridaNix.Data.Strings;

namespace BridaNix.MRS
{
	/// <summary>
	/// Summary description for frmError
	/// </summary>
	public class frmError : CustomPage
	{
		protected Label lblErrorMessage;
		protected HtmlTableRow trJavaBack;
		protected Label BackLabel1;
		protected HtmlTableRow trNetBack;
		protected LinkButton btnBack;

		protected void Page_Load(object sender, EventArgs e)
		{
			Exception ex;
			string errorMessage = LogError(out ex);

			errorMessage = string.Format(BridaNix.Data.Strings.frmError.ErrorMessage, errorMessage);
			lblErrorMessage.Text = errorMessage;
		}

		private string LogError(out Exception ex)
		{
			ex = null;

			BackLabel1.Text = GlobalStrings.Back;
			btnBack.Text = GlobalStrings.Back;

			// A permerror parameter sends the visitor to login with autologin off, which ends the
			// request.
			if (Request.QueryString["permerror"] != null)
			{
				Response.Redirect("Login.aspx?autologin=false");
			}

			Title = "Error Page";
			string link = "Page not found or unknown exception";

			try
			{
				string aspxpath = Request.QueryString["aspxerrorpath"];
				// The path is upper-cased to match the key; when the parameter is absent this
				// throws and the catch keeps the default text.
				aspxpath = aspxpath.ToUpperInvariant();

				string mappedserverpath = Server.MapPath(aspxpath);

				// For example, a path of "/main/x.aspx" is looked up under the key
				// "LastError/MAIN/X.ASPX".
				ex = (Exception)Application["LastError" + aspxpath];
				if (ex is FileNotFoundException)
				{
					// If the message contains the mapped physical path, the requested page itself
					// was missing, so the 404 text is shown.
					if (((Exception)Application["LastError" + aspxpath]).Message.IndexOfInvariant(mappedserverpath) > -1)
						link = "404 - The specified resource was not found";
					else
					{
						// System administrators on either the portal or management side get the
						// full ToString text, which includes the stack trace; other users get only
						// the message. Line breaks become <br> for display.
						if (UserHelper.PortalUser.IsSysAdmin || UserHelper.ManagementUser.IsSysAdmin)
							link = Application["LastError" + aspxpath].ToString().Replace("\r\n", "<br>");
						else
							link = ((Exception)Application["LastError" + aspxpath]).Message.Replace("\r\n", "<br>");
					}
				}

				// For a missing file, the server-side back row is shown and the script back row is
				// hidden; every other value is passed to ProblemHandler.
				if (ex is FileNotFoundException)
				{
					trJavaBack.Visible = false;
					trNetBack.Visible = true;
				}
				else
					ProblemHandler.ReportProblem(ex, "Exception caught by frmError.aspx", true, false);
			}
			catch
			{
				//this is just the catch all in case we have a big problem doing anything
			}

			return link;
		}

		protected void btnBack_Click(object sender, EventArgs e)
		{
			Response.Redirect("~/default.aspx");
		}
	}
}
