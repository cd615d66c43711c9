/*
 * Hooks PreRequestHandlerExecute to wrap the response filter in a compressor when the request
 * content type starts with application/json. Internet Explorer at major version 6 or lower is
 * skipped. Accept-Encoding is matched by substring after lowercasing, and gzip wins over deflate,
 * so "gzip, deflate" yields gzip.
 */
using System;
using System.Globalization;
using System.IO.Compression;
using System.Web;

public class JsonCompressionModule : IHttpModule
{
    public JsonCompressionModule()
    {
    }

    public void Dispose()
    {
    }

    public void Init(HttpApplication app)
    {
        app.PreRequestHandlerExecute += new EventHandler(Compress);
    }

    private void Compress(Object sender, EventArgs e)
    {
        HttpApplication app = ((HttpApplication)sender);
        HttpRequest request = app.Request;
        HttpResponse response = app.Response;

        // We only compress json
        if (request.ContentType.ToLower(CultureInfo.InvariantCulture).StartsWith("application/json"))
        {
            // Don't support IE 6 or lower (it's broken)
            if (!request.Browser.IsBrowser("IE") || request.Browser.MajorVersion > 6)
            {
                String acceptEncoding = request.Headers["Accept-Encoding"];
                if (!String.IsNullOrEmpty(acceptEncoding))
                {
                    acceptEncoding = acceptEncoding.ToLower(CultureInfo.InvariantCulture);
                    if (acceptEncoding.Contains("gzip"))
                    {
                        // The new stream wraps the current filter, so earlier filters still run,
                        // and the header names the encoding actually applied.
                        response.Filter = new GZipStream(response.Filter, CompressionMode.Compress);
                        response.AddHeader("Content-encoding", "gzip");
                    }
                    else if (acceptEncoding.Contains("deflate"))
                    {
                        response.Filter = new DeflateStream(response.Filter, CompressionMode.Compress);
                        response.AddHeader("Content-encoding", "deflate");
                    }
                }
            }
        }
    }
}
