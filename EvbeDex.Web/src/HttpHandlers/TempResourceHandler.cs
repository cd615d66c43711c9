/*
 * Streams a file from a temporary folder to anonymous callers. The name comes from the "file"
 * query value. Only its final path segment is kept, and the lowercased extension must be one of
 * six image or text types, otherwise the request is forbidden. The content type chosen is kept in
 * _mimeText, and ContentMimeType reads it back. The file is copied in 4096-byte blocks. A missing
 * file or folder gives a not-found response and any other failure a 500. Successful responses are
 * marked publicly cacheable for seven days.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using EvbeDex.Common;

namespace EvbeDex.Web.HttpHandlers
{
    /// <summary>
    /// An HttpHandler for handling the TempResources being displayed when certificates are used
    /// </summary>
    public class TempResourceHandler : HttpHandlerBase
    {
        /// <summary>
        /// Set during HandleRequest from the extension; left empty for any extension outside the
        /// list.
        /// </summary>
        private string _mimeText = "";
        private static Dictionary<string, string> certs = new Dictionary<string, string>();
        /// <summary>
        /// When this has a value it replaces the default App_Data/Temp folder under the application
        /// root.
        /// </summary>
        public static string TempFolder = "";

        public static void RegisterCert(string file, string cert, TimeSpan TTL)
        {
        }

        /// <summary>
        /// Handles the web request and retrieves the file from disk if all conditions test okay.
        /// </summary>
        public override void HandleRequest(HttpContext context)
        {
            string filename = context.Request.QueryString["file"];
            string HandlerCert = context.Request.QueryString["cert"]; // ignore

            // A missing or empty "file" value ends the request as not found before any path work.
            if (string.IsNullOrEmpty(filename))
            {
                RespondFileNotFound(context);
                return;
            }

            // make sure they aren't calling for <root>\app_data\web.config
            filename = Path.GetFileName(filename);

            // Lowercasing lets ".PNG" match. For example, "../x/photo.PNG" becomes "photo.PNG" and
            // then ".png", giving image/png. A name with no extension yields "" and is forbidden.
            string ext = Path.GetExtension(filename).ToLowerInvariant();

            switch (ext)
            {
                case ".jpg":
                    _mimeText = "image/jpeg";
                    break;
                case ".jpeg":
                    _mimeText = "image/jpeg";
                    break;
                case ".gif":
                    _mimeText = "image/gif";
                    break;
                case ".png":
                    _mimeText = "image/png";
                    break;
                case ".txt":
                    _mimeText = "text/plain";
                    break;
                case ".csv":
                    _mimeText = "text/csv";
                    break;
            }

            if (string.IsNullOrEmpty(_mimeText))
            {
                // for security.  No other types allowed to be retrieved.
                RespondForbidden(context);
                return;
            }

            context.Response.ContentType = _mimeText;

            // For "a.csv", this is the physical app path followed by "App_Data/Temp/a.csv".
            string resourcePath = WebPath.PhysicalAppPath + @"App_Data/Temp/" + filename;

            if (TempFolder.HasValue())
            {
                resourcePath = Path.Combine(TempFolder, filename);
            }


            FileStream fs = null;

            try
            {

                // FileShare.Read lets other requests read the same file at the same time.
                fs = new FileStream(resourcePath, FileMode.Open, FileAccess.Read, FileShare.Read);

                byte[] buffer = new byte[4096];
                // read till EOF
                int read = 0;
                // Read returns 0 at end of file, which ends the loop; that last call writes zero
                // bytes.
                do
                {
                    read = fs.Read(buffer, 0, 4096);
                    context.Response.OutputStream.Write(buffer, 0, read);
                } while (read > 0);

            }

            catch (Exception ex)
            {
                // Clear drops any output already buffered, and NoCache keeps the error response
                // from picking up the public seven-day policy.
                context.Response.Clear();
                context.Response.Cache.SetCacheability(HttpCacheability.NoCache);
                if (ex is FileNotFoundException || ex is DirectoryNotFoundException)
                {
                    RespondFileNotFound(context);
                }
                else
                {
                    context.Response.StatusCode = 500;
                }
            }

            finally
            {
                // Runs on success and on failure, so the file handle is released either way.
                if (fs != null)
                {
                    fs.Close();
                    fs.Dispose();
                    fs = null;
                }

            }

        }

        /// <summary>
        /// Validates some parameters.
        /// </summary>
        public override bool ValidateParameters(HttpContext context)
        {
            return true;
        }

        /// <summary>
        /// Authentication is not required.
        /// </summary>
        public override bool RequiresAuthentication
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the mime internet type of the resource being requested.
        /// </summary>
        public override string ContentMimeType
        {
            get { return _mimeText; }
        }

        /// <summary>
        /// Set the cache policy.
        /// </summary>
        public override void SetResponseCachePolicy(HttpCachePolicy cache)
        {
            cache.SetCacheability(HttpCacheability.Public);
            // Expiry is set seven days after the moment of the request, in UTC.
            cache.SetExpires(System.DateTime.UtcNow.AddDays(7));
        }

        /// <summary>
        /// For serialization.
        /// </summary>
        public TempResourceHandler()
            : base()
        { }
    }
}
