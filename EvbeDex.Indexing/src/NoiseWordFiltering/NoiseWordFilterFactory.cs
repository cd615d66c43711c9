namespace EvbeDex.Indexing.NoiseWordFiltering
{
    /// <summary>
    /// Used to build the appropriate noise word filter given a language
    /// </summary>
    public class NoiseWordFilterFactory
    {
        /// <summary>
        /// Creates a language specific noise word filter
        /// </summary>
        public static INoiseWordFilter Create(string language)
        {
            // The language argument is ignored, so an English filter is always returned.
            return new EnglishNoiseWordFilter();
        }
    }

}
