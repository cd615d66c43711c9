namespace EvbeDex.Indexing.Stemming
{
    /// <summary>
    /// Use StemmerFactory to create specific language word stemmers
    /// </summary>
    public class StemmerFactory
    {
        /// <summary>
        /// Builds the stemmer of the default language, English
        /// </summary>
        public static IStemmer Create()
        {
            return Create("en-US");
        }

        /// <summary>
        /// Builds a stemmer appropriate for the specified language
        /// </summary>
        /// <param name="Language">Language to create a stemmer for</param>
        public static IStemmer Create(string Language)
        {
            // The language argument is never read, so every call returns an English stemmer.
            return new EnglishStemmer();
        }
    }

}
