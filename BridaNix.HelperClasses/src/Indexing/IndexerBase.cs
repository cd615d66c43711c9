/*
 * Turns free text into counted word stems for indexing. GetWordList first runs Clean, which
 * converts HTML to plain text, replaces non-letters with spaces (digits too, unless numbers are
 * allowed) and lower-cases the result. It then splits on spaces, stems each word and drops noise
 * words and, optionally, short words. The three-argument Clean can also keep one leading + or -
 * per word.
 */
using System;
using System.Collections.Generic;
using EvbeDex.Indexing.NoiseWordFiltering;
using EvbeDex.Indexing.Stemming;
using BridaNix.Data;

namespace BridaNix.HelperClasses.Indexing
{
    public class IndexerBase
    {
        protected Dictionary<string, int> GetWordList(string myString,
                                                      bool excludeShortWords,
                                                      bool allowNumbers)
        {
            // Both are created with en-US on every call, so each call pays for their creation.
            INoiseWordFilter noiseWordFilter = NoiseWordFilterFactory.Create("en-US");
            IStemmer stemmer = StemmerFactory.Create("en-US");

            var words = new Dictionary<string, int>();
            string[] split = {" "};
            string cleanString = Clean(myString, allowNumbers);
            string[] splitString = cleanString.Split(split, StringSplitOptions.RemoveEmptyEntries);
            foreach (string s in splitString)
            {
                // The length limits apply to the cleaned word before stemming: "to" (2) is
                // skipped, "cat" (3) is kept, and words of 50 or more characters are skipped.
                if (s.Length <= 2)
                    continue;
                if (s.Length >= 50)
                    continue;
                string stem = stemmer.GetStem(s);
                // The short-word and noise checks run on the stem, and counts are keyed by stem,
                // so different words with the same stem are counted together.
                if (excludeShortWords && noiseWordFilter.IsShortWord(stem))
                    continue;
                if (noiseWordFilter.IsNoiseWord(stem))
                    continue;
                if (!words.ContainsKey(stem))
                    words.Add(stem, 1);
                else
                    words[stem]++;
            }

            return words;
        }

        public string Clean(string aString, bool allowNumbers, bool allowLeadingModifier)
        {
            aString = EvbeDex.Web.HtmlConverter.HtmlToPlainText(aString);
            var c = aString.ToCharArray();
            // True at the start of the text and after each character turned into a space, so a +
            // or - is kept only when it opens a word: "+a -b" stays "+a -b", but in "++a" the
            // second + becomes a space.
            bool foundLeading = true;
            for (int i = 0;
                 i < c.Length;
                 i++)
            {
                char testChar = c[i];
                if (allowLeadingModifier)
                {
                    if (foundLeading)
                    {
                        if (testChar == '+'
                            || testChar == '-')
                        {
                            foundLeading = false;
                            continue;
                        }
                    }
                }

                if (!Char.IsLetter(testChar))
                {
                    // Characters counted by Char.IsNumber survive only with allowNumbers; every
                    // other non-letter, including punctuation, becomes a space.
                    if (!allowNumbers
                        || !Char.IsNumber(testChar))
                    {
                        c[i] = ' ';
                        foundLeading = true;
                    }
                    else
                    {
                        foundLeading = false;
                    }
                }
                else
                {
                    foundLeading = false;
                }
            }
            // Lower-cased with the invariant culture and trimmed at the ends. Runs of spaces
            // inside the text remain, and GetWordList's RemoveEmptyEntries drops the resulting
            // empty pieces.
            return new string(c).ToLowerInvariant().Trim();
        }

        public string Clean(string aString, bool allowNumbers)
        {
            return Clean(aString, allowNumbers, false);
        }
    }
}
