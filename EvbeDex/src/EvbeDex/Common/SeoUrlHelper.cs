using System.Globalization;
using System.Text;

namespace EvbeDex.Common
{
    /// <summary>
    /// Builds the readable part of search-engine friendly addresses, such as the
    /// "Getting-Started" in "/KB/c12/Getting-Started.aspx".
    /// </summary>
    public static class SeoUrlHelper
    {
        /// <summary>
        /// Turns a title into a file-name slug: accents are dropped ("Café" gives "Cafe"), letters
        /// and digits are kept, and every run of other characters becomes a single "-", with
        /// none at either end. "Getting Started!" gives "Getting-Started". A title with no Latin
        /// letters or digits gives "", and callers put a fixed word in its place.
        /// </summary>
        public static string MakeUrlFriendlyString(string text)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;
            string decomposed = text.Normalize(NormalizationForm.FormD);
            var sb = new StringBuilder(decomposed.Length);
            bool pendingDash = false;
            foreach (char c in decomposed)
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) == UnicodeCategory.NonSpacingMark)
                    continue;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9'))
                {
                    if (pendingDash && sb.Length > 0)
                        sb.Append('-');
                    pendingDash = false;
                    sb.Append(c);
                }
                else
                {
                    pendingDash = true;
                }
            }
            return sb.ToString();
        }
    }
}
