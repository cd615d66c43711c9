using System;
using System.Text;

namespace EvbeDex.SmarterMail.Mime
{
    /// <summary>
    /// Bytes of mail text to a string: by a named charset when the platform knows it, otherwise
    /// UTF-8 when the bytes are valid UTF-8, else ISO-8859-1.
    /// </summary>
    internal static class TextDecoding
    {
        private static readonly Encoding strictUtf8 = new UTF8Encoding(false, true);

        public static string ToText(byte[] data, string charset)
        {
            if (!string.IsNullOrEmpty(charset))
            {
                try
                {
                    return Encoding.GetEncoding(charset.Trim()).GetString(data);
                }
                catch (ArgumentException)
                {
                }
                catch (NotSupportedException)
                {
                }
            }

            try
            {
                return strictUtf8.GetString(data);
            }
            catch (DecoderFallbackException)
            {
                return Encoding.GetEncoding(28591).GetString(data);
            }
        }
    }
}
