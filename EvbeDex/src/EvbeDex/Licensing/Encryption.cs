// STAND-IN for the check of texts signed by the maker's licence server, whose key cannot be had
// here. No signature is ever accepted.
namespace EvbeDex.Licensing
{
    public class Encryption
    {
        /// <summary>Whether signature is the licence server's signature of text; always false here.</summary>
        public static bool Verify(string text, string signature)
        {
            return false;
        }
    }
}
