using System;
using System.Text;
using MimeKit;

namespace EvbeDex.SmarterMail.Mime
{
    /// <summary>
    /// One header field of a MIME part, with its value unfolded as it stands in the message.
    /// </summary>
    public class MimeHeaderField
    {
        private readonly byte[] rawValue;

        internal MimeHeaderField(string name, byte[] rawValue)
        {
            Name = name;
            this.rawValue = rawValue;
            Value = Unfold(TextDecoding.ToText(rawValue, null));
        }

        public string Name { get; private set; }

        /// <summary>The value, unfolded and trimmed, with any encoded-words left as they are.</summary>
        public string Value { get; private set; }

        /// <summary>The value with its RFC 2047 encoded-words decoded.</summary>
        public string DecodedValue
        {
            get { return EvbeDex.Common.Text.Encoder.DecodeHeaderString(Value); }
        }

        /// <summary>The value before its first parameter, e.g. "text/plain" of a Content-Type.</summary>
        public string PrimaryValue
        {
            get
            {
                int semicolon = Value.IndexOf(';');
                return (semicolon == -1 ? Value : Value.Substring(0, semicolon)).Trim();
            }
        }

        /// <summary>
        /// The value of a parameter of the field (such as "name" of a Content-Type or "filename" of
        /// a Content-Disposition), RFC 2231 continuations and charsets applied; null when absent.
        /// </summary>
        public string this[string parameterName]
        {
            get
            {
                ParameterList parameters = null;
                ContentType contentType;
                ContentDisposition disposition;
                if (Name.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
                {
                    if (ContentType.TryParse(ParserOptions.Default, rawValue, out contentType))
                        parameters = contentType.Parameters;
                }
                else if (ContentDisposition.TryParse(ParserOptions.Default, rawValue, out disposition))
                    parameters = disposition.Parameters;

                string value;
                if (parameters != null && parameters.TryGetValue(parameterName, out value))
                    return value;
                return null;
            }
        }

        private static string Unfold(string text)
        {
            StringBuilder sb = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                if (c != '\r' && c != '\n')
                    sb.Append(c);
            }
            return sb.ToString().Trim();
        }
    }
}
