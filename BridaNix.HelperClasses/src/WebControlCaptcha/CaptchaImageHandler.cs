/*
 * Serves a captcha image as JPEG. With a guid query value, it takes the image stored in the
 * ASP.NET cache under that key and removes the entry, so each cached image can be fetched only
 * once. Without a guid, it renders a new CaptchaImage.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Drawing;
using System.Drawing.Imaging;
using System.Web.SessionState;
using HtmlCaptcha;

namespace WebControlCaptcha 
{
    public class CaptchaImageHandler : IHttpHandler 
    {
        public void ProcessRequest(HttpContext context) 
        {
            HttpApplication app = context.ApplicationInstance;

            string guid = Convert.ToString(app.Request.QueryString["guid"]);
            CaptchaImage ci = null;
            if (string.IsNullOrEmpty(guid))
            {
                ci = new CaptchaImage();
            }
            else
            {
                ci = (CaptchaImage)app.Context.Cache[guid];
                app.Context.Cache.Remove(guid);
            }

            // A missing or expired cache entry leaves ci null, and the response is then an empty
            // 200 with an image/jpeg content type.
            if (ci != null)
            {
                ci.Image.Save(app.Context.Response.OutputStream, ImageFormat.Jpeg);
            }

            app.Response.ContentType = "image/jpeg";
            app.Response.StatusCode = 200;
            app.Response.End();
        }

        public bool IsReusable 
        {
            get 
            {
                return true;
            }
        }
    }
}
