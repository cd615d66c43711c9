using System.Text;

namespace EvbeDex.Common.Text
{
    /// <summary>
    /// The outcome of encoding a header or body for an outgoing message: the text to write, the
    /// character set it is in and the transfer encoding that was applied.
    /// </summary>
    public class EncodedResult
    {
        public enum TransferEncodings
        {
            /// <summary>The text is written as it is (7bit).</summary>
            SevenBit,
            /// <summary>Quoted-printable (bodies) or RFC 2047 "Q" encoded-words (headers).</summary>
            QuotedPrintable,
            QP = QuotedPrintable
        }

        public string text;
        public Encoding encoding;
        public TransferEncodings transferEncoding;

        public EncodedResult(string text, Encoding encoding, TransferEncodings transferEncoding)
        {
            this.text = text;
            this.encoding = encoding;
            this.transferEncoding = transferEncoding;
        }
    }
}
