using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Settings
{
    /// <summary>
    /// Shows one spool file as HTML-encoded text to system administrators. Every refusal or failure
    /// produces an empty response rather than an error.
    /// </summary>
    public class frmSpoolMessage : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // A missing filename makes the IndexOf checks below throw, and the outer catch
                // turns that into an empty response.
                string filename = Request.QueryString["filename"];

                if (!UserHelper.ManagementUser.IsSysAdmin)
                    return;     // Don't return an error, just return no text if they don't have the rights to the directory

                // No directory traversal allowed
                if (filename.IndexOf("..") != -1 ||
                    filename.IndexOf("\\") != -1 ||
                    filename.IndexOf("/") != -1)
                {
                    return;     // Don't return an error, just return no text if they try to traverse directories
                }

                // Make sure we get the actual filename from the filename string (in case the string was spoofed
                // and tried to sneak some directory info into it).  It's okay, as we search the entire spool
                // directory, including the subdirectories
                string fileNameOnly = Path.GetFileName(filename);

                DirectoryInfo di = new DirectoryInfo(GlobalSettings.DynamicSiteInfo.SpoolDirectory);
                // The search covers all subdirectories, so only the bare name is needed. If
                // several files share that name, the first one returned is shown.
                FileInfo[] files = di.GetFiles(fileNameOnly, SearchOption.AllDirectories);

                if (files.Length > 0)
                {
                    string filenamefull = files[0].FullName;
                    string foundFileName = Path.GetFileName(filenamefull);

                    // The name is encoded because it is written into both the title and the
                    // heading.
                    string safeFileName = HttpUtility.HtmlEncode(foundFileName);

                    Response.Write(String.Format("<html><head><title>{0}</title></head>", safeFileName));
                    Response.Write(String.Format("<body><a id=\"A\" /><h3>{0}</h3><hr />", safeFileName));
                    Response.Write(String.Format("<a id=\"B\" href=\"#Z\">{0}</a><pre>", Data.GlobalStrings.JumpToBottom));

                    try
                    {
                        // A read failure still writes the header and footer, but leaves the body
                        // empty.
                        Response.Write(Server.HtmlEncode(File.ReadAllText(filenamefull)));
                    }
                    catch 
                    {
                    }

                    Response.Write(String.Format("</pre><a id=\"Z\" href=\"#A\">{0}</a></body></html>", Data.GlobalStrings.JumpToTop));
                }
            }
            catch
            {
                // Silence any exceptions, we don't need anyone to see this normally
            }
        }
    }
}
