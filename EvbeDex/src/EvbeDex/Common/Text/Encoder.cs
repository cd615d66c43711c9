using System;
using System.Globalization;
using System.Text;

namespace EvbeDex.Common.Text
{
    /// <summary>
    /// Encodes the text of outgoing mail: headers as RFC 2047 encoded-words, bodies as 7bit or
    /// quoted-printable, in the configured character set (UTF-8 when that set cannot hold the text).
    /// Decodes encoded-words found in stored header values.
    /// </summary>
    public static class Encoder
    {
        private const int MaxLineLength = 76;
        private const int MaxEncodedWordLength = 75;
        private const int MaxSevenBitLineLength = 998;

        /// <summary>
        /// The code pages offered for outgoing mail.
        /// </summary>
        public static readonly int[] EmailCodePages =
        {
            65001, 20127, 28591, 28592, 28593, 28594, 28595, 28596, 28597, 28598, 28599, 28603, 28605,
            1250, 1251, 1252, 1253, 1254, 1255, 1256, 1257, 1258, 874, 20866, 21866,
            932, 50220, 51932, 936, 950, 949, 51949
        };

        /// <summary>
        /// Whether this platform can encode text in the given code page.
        /// </summary>
        public static bool Available(int codePage)
        {
            try
            {
                return Encoding.GetEncoding(codePage) != null;
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (NotSupportedException)
            {
                return false;
            }
        }

        public static EncodedResult EncodeHeaderString(string text, Encoding encoding, string headerPrefix)
        {
            return EncodeHeaderString(text, encoding, headerPrefix, true);
        }

        /// <summary>
        /// Encodes a header value. Printable ASCII is returned as it is; anything else becomes a run
        /// of "Q" encoded-words. With <paramref name="foldLines"/> the words are folded onto
        /// continuation lines so that no line, the first one counted from the start of
        /// <paramref name="headerPrefix"/>, passes 76 characters; without it they are joined by
        /// single spaces (for values placed inside another construct, such as a quoted name).
        /// </summary>
        public static EncodedResult EncodeHeaderString(string text, Encoding encoding, string headerPrefix, bool foldLines)
        {
            text = text ?? "";
            Encoding enc = ChooseEncoding(text, encoding);
            if (!HeaderNeedsEncoding(text))
                return new EncodedResult(text, enc, EncodedResult.TransferEncodings.SevenBit);

            string charset = enc.WebName;
            int overhead = charset.Length + 7; // "=?" charset "?Q?" ... "?="
            int firstLineRoom = MaxLineLength - (headerPrefix ?? "").Length;

            StringBuilder result = new StringBuilder();
            int pos = 0;
            bool first = true;
            while (pos < text.Length)
            {
                int room = MaxEncodedWordLength - overhead;
                if (first && foldLines)
                    room = Math.Min(room, firstLineRoom - overhead);

                // Whole characters are added while the encoded payload still fits; each word holds
                // at least one character so that a narrow first line cannot stall the loop.
                string payload = null;
                int end = pos;
                while (end < text.Length)
                {
                    int next = end + (char.IsHighSurrogate(text[end]) && end + 1 < text.Length ? 2 : 1);
                    string candidate = QEncode(enc.GetBytes(text.Substring(pos, next - pos)));
                    if (payload != null && candidate.Length > room)
                        break;
                    payload = candidate;
                    end = next;
                }

                if (!first)
                    result.Append(foldLines ? "\r\n " : " ");
                result.Append("=?").Append(charset).Append("?Q?").Append(payload).Append("?=");
                pos = end;
                first = false;
            }

            return new EncodedResult(result.ToString(), enc, EncodedResult.TransferEncodings.QuotedPrintable);
        }

        /// <summary>
        /// Encodes a message body. Text that is plain ASCII with lines of legal length is sent 7bit
        /// as it is; anything else is quoted-printable in the returned encoding.
        /// </summary>
        public static EncodedResult EncodeBodyString(string text, Encoding encoding)
        {
            text = text ?? "";
            Encoding enc = ChooseEncoding(text, encoding);
            if (IsSevenBitClean(text))
                return new EncodedResult(text, enc, EncodedResult.TransferEncodings.SevenBit);

            return new EncodedResult(QuotedPrintable(enc.GetBytes(text)), enc, EncodedResult.TransferEncodings.QuotedPrintable);
        }

        /// <summary>
        /// Decodes the RFC 2047 encoded-words in a header value; other text is left as it is.
        /// </summary>
        public static string DecodeHeaderString(string text)
        {
            if (string.IsNullOrEmpty(text) || text.IndexOf("=?", StringComparison.Ordinal) == -1)
                return text;

            return MimeKit.Utils.Rfc2047.DecodeText(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// The requested encoding when it holds every character of the text, otherwise UTF-8.
        /// </summary>
        private static Encoding ChooseEncoding(string text, Encoding encoding)
        {
            if (encoding == null)
                return new UTF8Encoding(false);

            try
            {
                Encoding strict = Encoding.GetEncoding(encoding.CodePage, EncoderFallback.ExceptionFallback, DecoderFallback.ExceptionFallback);
                strict.GetBytes(text);
                return encoding;
            }
            catch (EncoderFallbackException)
            {
                return new UTF8Encoding(false);
            }
        }

        private static bool HeaderNeedsEncoding(string text)
        {
            foreach (char c in text)
            {
                if (c > 126 || (c < 32 && c != '\t'))
                    return true;
            }

            // Plain text that looks like an encoded-word would be misread by the receiver.
            return text.IndexOf("=?", StringComparison.Ordinal) != -1;
        }

        private static bool IsSevenBitClean(string text)
        {
            int lineLength = 0;
            foreach (char c in text)
            {
                if (c > 127 || c == '\0')
                    return false;
                if (c == '\n')
                    lineLength = 0;
                else if (c != '\r' && ++lineLength > MaxSevenBitLineLength)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// The "Q" encoding of RFC 2047: letters, digits and !*+-/ stand as they are, a space is
        /// "_", every other byte is =XX.
        /// </summary>
        private static string QEncode(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder(bytes.Length * 3);
            foreach (byte b in bytes)
            {
                if ((b >= 'A' && b <= 'Z') || (b >= 'a' && b <= 'z') || (b >= '0' && b <= '9') || b == '!' || b == '*' || b == '+' || b == '-' || b == '/')
                    sb.Append((char)b);
                else if (b == ' ')
                    sb.Append('_');
                else
                    sb.Append('=').Append(b.ToString("X2", CultureInfo.InvariantCulture));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Quoted-printable (RFC 2045): line breaks (CRLF or LF) stay hard breaks, whitespace before
        /// a break is encoded, and lines are cut with soft breaks so none passes 76 characters.
        /// </summary>
        private static string QuotedPrintable(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder(bytes.Length * 3 / 2);
            int lineLength = 0;
            for (int i = 0; i < bytes.Length; i++)
            {
                byte b = bytes[i];
                if (b == '\n' || (b == '\r' && i + 1 < bytes.Length && bytes[i + 1] == '\n'))
                {
                    if (b == '\r')
                        i++;
                    sb.Append("\r\n");
                    lineLength = 0;
                    continue;
                }

                bool endOfLine = i + 1 == bytes.Length || bytes[i + 1] == '\n' || (bytes[i + 1] == '\r' && i + 2 < bytes.Length && bytes[i + 2] == '\n');
                string token;
                if ((b >= 33 && b <= 126 && b != '=') || ((b == ' ' || b == '\t') && !endOfLine))
                    token = ((char)b).ToString();
                else
                    token = "=" + b.ToString("X2", CultureInfo.InvariantCulture);

                // A soft break is "=" at the end of the line, so 75 characters of content at most.
                if (lineLength + token.Length > MaxLineLength - 1)
                {
                    sb.Append("=\r\n");
                    lineLength = 0;
                }
                sb.Append(token);
                lineLength += token.Length;
            }
            return sb.ToString();
        }
    }
}
