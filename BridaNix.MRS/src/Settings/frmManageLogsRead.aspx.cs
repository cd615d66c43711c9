/*
 * Writes one log file to a system administrator as an HTML page, with jump links between the top
 * anchor and the bottom anchor. Only the last path segment of the filename query value is used,
 * and it is joined to the configured log directory. Both the name and the content are
 * HTML-encoded. Other users get an empty response. A failed read leaves the pre block empty, and
 * any other error is swallowed.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using BridaNix.MRS.HelperClasses;


namespace BridaNix.MRS.Settings
{
	public partial class frmManageLogsRead : Page
	{
	    protected void Page_Load(object sender, EventArgs e)
	    {
	        try
	        {
	            if (!UserHelper.ManagementUser.IsSysAdmin)
                    return;
                
                string name = Path.GetFileName(Request.QueryString["filename"]);
				string sPath = Path.Combine(GlobalSettings.DynamicSiteInfo.LogDirectory, name);
	            string encodedName = HttpUtility.HtmlEncode(name);

				Response.Write("<html><head><title>" + encodedName + "</title></head>");
				Response.Write("<body><a id=\"A\" /><h3>" + encodedName + "</h3><hr />");
				Response.Write("<a id=\"B\" href=\"#Z\">" + BridaNix.Data.GlobalStrings.JumpToBottom + "</a><pre>");

				try
				{
					StreamReader sr = new StreamReader(sPath);
					Response.Write(Server.HtmlEncode(sr.ReadToEnd()));
					sr.Close();
				}
				catch
				{}

				Response.Write("</pre><a id=\"Z\" href=\"#A\">" + BridaNix.Data.GlobalStrings.JumpToTop + "</a></body></html>");
			}
            catch
			{}
		}
	}
}
