using System;
using System.Collections.Generic;
using System.Linq;

namespace EvbeDex.Indexing.NoiseWordFiltering
{
    /// <summary>
    /// EnglishNoiseWordFilter strips common non-content words from the word list.
    /// </summary>
    internal class EnglishNoiseWordFilter : INoiseWordFilter
    {
        private static bool _loaded = false;
        private static object _lock = new object();
        private static List<string> _noiseWords;

        /// <summary>
        /// Returns true if the specified word is in the noise word list
        /// </summary>
        public bool IsNoiseWord(string testWord)
        {
            if (!_loaded)
                Load();
            // These short entries are never reported as noise, even when they appear in the
            // resource list.
            if ("ii;c;vb;mp;".IndexOf(testWord + ";") != -1) return false;
            // BinarySearch is only valid because Load sorts the list; unsorted data would give
            // wrong answers.
            if (_noiseWords.BinarySearch(testWord) < 0)
                return false;
            return true;
        }

        /// <summary>
        /// Returns true if the specified word is considered too short.
        /// </summary>
        /// <remarks>If the word is deemed too short, it should not be considered for searches.  This is normally due to the word length in most languages.</remarks>
        public bool IsShortWord(string testWord)
        {
            return (testWord.Length <= 2);
        }

        /// <summary>
        /// Double-checked locking ensures the resource is split and sorted only once across
        /// threads; _loaded is set last so readers never see a list that has not been sorted yet.
        /// </summary>
        private void Load()
        {
            if (!_loaded)
            {
                lock (_lock)
                {
                    if (!_loaded)
                    {
                        // Lines are split only on CRLF, so a resource saved with LF line endings
                        // would load as one entry.
                        _noiseWords = new List<string>(Properties.Resources.NoiseWords.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries));
                        _noiseWords.Sort();
                        _loaded = true;
                    }
                }
            }
        }
    }
}
