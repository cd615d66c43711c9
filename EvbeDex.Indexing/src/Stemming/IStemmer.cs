namespace EvbeDex.Indexing.Stemming
{
    /// <summary>
    /// All stemmers must implement this interface
    /// </summary>
    public interface IStemmer
    {
        /// <summary>
        /// Takes a word and strips off common ending tags
        /// </summary>
        /// <param name="WordToStrip">The original word</param>
        string GetStem(string WordToStrip);
    }
}
