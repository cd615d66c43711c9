/*
 * Serves a cache manifest that lists every .png, .gif, .jpg and .ico file found under
 * Mobile/Images and its subfolders, matched by extension. Any exception while scanning is
 * swallowed, so the client still receives whatever text was built before the failure, which may be
 * empty.
 */
using System;
using System.IO;
using System.Linq;

namespace BridaNix.MRS.Mobile
{
    public partial class Manifest : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Browsers accept a cache manifest only when it is served with this content type.
            Response.ContentType = "text/cache-manifest";
            var builder = new System.Text.StringBuilder();
            try
            {
                var mobileImagesPath = EvbeDex.Web.WebPath.PhysicalAppPath + "Mobile/Images/";
                DirectoryInfo dinfo = new DirectoryInfo(mobileImagesPath);

                // This header must be the first line of the response for the file to be read as a
                // manifest.
                builder.AppendLine("CACHE MANIFEST");
                var imageFileTypes = new[]{".png", ".gif", ".jpg", ".ico"};
                string manifestEntry;
                foreach (FileInfo finfo in dinfo.GetFiles("*.*", SearchOption.AllDirectories))
                {
                    if (imageFileTypes.Any(p => finfo.Extension.EqualsInvariant(p)))
                    {
                        manifestEntry = finfo.FullName;
                        // Entries become paths relative to the Mobile folder with forward slashes.
                        // For example, "...\Mobile\Images\icons\a.png" is written as
                        // "Images/icons/a.png".
                        if (manifestEntry.Length > mobileImagesPath.Length)
                        {
                            // The length guard skips any path that is not longer than the base
                            // folder path, so Substring never runs past the end.
                            manifestEntry = manifestEntry.Substring(mobileImagesPath.Length);
                            builder.AppendLine("Images/" + manifestEntry.Replace('\\', '/'));
                        }
                    }
                }
            }
            catch //Don't need to catch it for this method
            {
            }
            // The response is written even after a failure; if scanning failed before the header
            // was added, the body is empty.
            Response.Write(builder.ToString());
            // Ending the response here keeps the page's own form markup out of the manifest text.
            Response.End();
        }
    }
}
