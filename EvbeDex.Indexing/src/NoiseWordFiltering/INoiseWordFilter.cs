namespace EvbeDex.Indexing.NoiseWordFiltering
{
    /// <summary>
    /// All noise word filters must implement this interface
    /// </summary>
    public interface INoiseWordFilter
    {
        /// <summary>
        /// Returns true if the specified word is not considered in language processing
        /// </summary>
        bool IsNoiseWord(string word);

        /// <summary>
        /// Returns true if the specified word is considered a word that should not be used for searches
        /// </summary>
        bool IsShortWord(string word);
    }
}
