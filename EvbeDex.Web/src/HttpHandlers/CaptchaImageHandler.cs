using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Security.Cryptography;
using System.Web;
using System.Web.SessionState;

namespace EvbeDex.Web.HttpHandlers
{
    /// <summary>
    /// Draws the captcha text kept in the session as a PNG image (CaptchaImage.ashx), and checks
    /// what the user typed against it.
    /// </summary>
    public class CaptchaImageHandler : HttpHandlerBase, IRequiresSessionState
    {
        private const string SessionKey = "CaptchaText";
        private const string Letters = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";

        /// <summary>
        /// Puts a new random five-letter text in the session.
        /// </summary>
        public static void RegenerateSessionCaptcha()
        {
            byte[] bytes = new byte[5];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                rng.GetBytes(bytes);
            char[] text = new char[bytes.Length];
            for (int i = 0; i < bytes.Length; i++)
                text[i] = Letters[bytes[i] % Letters.Length];
            HttpContext.Current.Session[SessionKey] = new string(text);
        }

        /// <summary>
        /// The image's address; the changing query string keeps browsers from showing an old one.
        /// </summary>
        public static string CaptchaImageUrl()
        {
            return WebPath.VirtualAppPath + "CaptchaImage.ashx?r=" + DateTime.UtcNow.Ticks;
        }

        /// <summary>
        /// Compares the typed text with the session's, ignoring case and surrounding spaces.
        /// </summary>
        public static bool CaptchaMatches(string text)
        {
            string expected = HttpContext.Current.Session[SessionKey] as string;
            return !string.IsNullOrEmpty(expected) && text != null
                && string.Equals(text.Trim(), expected, StringComparison.OrdinalIgnoreCase);
        }

        public override void HandleRequest(HttpContext context)
        {
            string text = context.Session[SessionKey] as string ?? string.Empty;
            using (Bitmap bitmap = new Bitmap(150, 50))
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Font font = new Font(FontFamily.GenericSansSerif, 24, FontStyle.Bold))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.Clear(Color.White);
                Random random = new Random();
                using (Pen pen = new Pen(Color.LightGray))
                    for (int i = 0; i < 12; i++)
                        g.DrawLine(pen, random.Next(150), random.Next(50), random.Next(150), random.Next(50));
                for (int i = 0; i < text.Length; i++)
                    g.DrawString(text[i].ToString(), font, Brushes.DarkSlateBlue, 8 + i * 27, 6 + random.Next(8));
                // PNG needs a seekable stream, which the response stream is not.
                using (MemoryStream png = new MemoryStream())
                {
                    bitmap.Save(png, ImageFormat.Png);
                    png.WriteTo(context.Response.OutputStream);
                }
            }
        }

        public override bool ValidateParameters(HttpContext context)
        {
            return true;
        }

        public override bool RequiresAuthentication
        {
            get { return false; }
        }

        public override string ContentMimeType
        {
            get { return "image/png"; }
        }

        public override void SetResponseCachePolicy(HttpCachePolicy cache)
        {
            cache.SetCacheability(HttpCacheability.NoCache);
        }
    }
}
