/*
 * Reduces an English word to a stem by lowercasing it and stripping or rewriting suffixes in a
 * fixed sequence of steps. GetStem first screens out null words, words with digits, short words
 * and two exception lists. It then runs FixY and Step1a to Step1c for plural and tense endings,
 * and Step2 to Step5b for derivational endings, gated by the shared static StemmingLevel. Most
 * steps begin by calling ComputeRV, which stores the R1 and R2 regions in instance fields that the
 * step then reads, so each step sees regions for the word as the previous step left it. Any
 * exception during stemming turns the result into a fixed marker string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvbeDex.Indexing.Stemming
{
    /// <summary>
    /// A stemmer to strip out plurals, participles, and basic roles from words
    /// </summary>
    internal class EnglishStemmer : IStemmer
    {
        #region "Variables"
        /// <summary>
        /// The level of stemming to support when processing (0-3)
        /// </summary>
        public static int StemmingLevel = 3;

        /// <summary>
        /// Region after the first consonant that follows a vowel, set by ComputeRV and read by the
        /// steps. It is always a suffix of the word it was computed for, so a suffix test on it can
        /// drive a cut measured from the end of the word.
        /// </summary>
        private string R1 = "";
        /// <summary>
        /// The same region computed again inside R1, so it is an even shorter suffix of the word.
        /// It stays empty when R1 has no vowel followed by a consonant before its last letter.
        /// </summary>
        private string R2 = "";
        /// <summary>
        /// Counts lower-case y as a vowel but not the upper-case Y written by FixY, which is how a
        /// y that FixY marks is treated as a consonant by the vowel tests.
        /// </summary>
        private static string Vowels = "aeiouy";
        /// <summary>
        /// Letters that must come just before a final li for the last rule of Step2 to drop it.
        /// </summary>
        private static string liEndings = "cdeghkmnrt";
        /// <summary>
        /// Rows of an input word and its replacement, consulted only at the top stemming level.
        /// Rows whose two columns match keep that word from any further stemming.
        /// </summary>
        private static string[,] SpecialWords = new[,] { {"skis","ski"}, 
            {"skies","sky"}, 
            {"dying","die"}, 
            {"lying","lie"}, 
            {"tying","tie"}, 
            {"idly","idl"}, 
            {"gently","gentl"}, 
            {"ugly","ugli"}, 
            {"early","earli"}, 
            {"only","onli"}, 
            {"singly","singl"}, 
            {"geece","goose"}, 
            {"mice","mouse"}, 
            {"sky","sky"}, 
            {"news","news"}, 
            {"howe","howe"}, 
            {"atlas","atlas"}, 
            {"cosmos","cosmos"}, 
            {"bias","bias"}, 
            {"andes","andes"} };
        #endregion
        #region "Public Methods"

        /// <summary>
        /// Gets a word stem from a supplied word using common english suffix removal
        /// </summary>
        /// <param name="WordToStrip">The word to turn into a stem</param>
        public string GetStem(string WordToStrip)
        {
            // Any exception thrown by a step, for example from a substring index, is caught below,
            // so the caller always gets a string back.
            try
            {
                // A null word gives an empty string rather than an exception.
                if (WordToStrip == null)
                {
                    return "";
                }
                else if (ContainsANumber(WordToStrip))
                {
                    // Words holding any digit from 0 to 9 are returned exactly as given, without
                    // lowercasing, because this check comes first.
                    return WordToStrip;
                }
                //Lowercase the word
                WordToStrip = WordToStrip.ToLowerInvariant();
                // One- and two-letter words are returned lowercased, so every step below starts
                // with at least three characters.
                if (WordToStrip.Length < 3)
                    return WordToStrip;

                //Check the exception words and special cased words
                if (StemmingLevel > 2)
                {
                    // Runs only at StemmingLevel 3. Listed words come back unchanged, and
                    // SpecialWords entries are swapped for their mapped form through the ref
                    // parameter. Level 0 only lowercases, level 1 adds steps 1a to 1c, and level 2
                    // adds steps 2 to 5b. The level is static, so changing it affects every
                    // instance.
                    if (ExceptionsSame(WordToStrip))
                        return WordToStrip;
                    if (ExceptionsSpecialCases(ref WordToStrip))
                        return WordToStrip;
                }

                //Strip extra plural and past tense suffixes
                if (StemmingLevel > 0)
                {
                    // FixY must run first so that a y acting as a consonant is already upper case
                    // before the vowel tests in the following steps.
                    WordToStrip = FixY(WordToStrip);
                    WordToStrip = Step1a(WordToStrip);
                    WordToStrip = Step1b(WordToStrip);
                    // Runs after Step1b so that a y exposed by removing ing can become i; for
                    // example, 'crying' becomes 'cry' in Step1b and then 'cri' here.
                    WordToStrip = Step1c(WordToStrip);
                }

                //Replace or strip common word endings
                if (StemmingLevel > 1)
                {
                    // Each of these steps recomputes R1 and R2 on the word the previous step left,
                    // so one removal can expose another. For example, 'relational' becomes
                    // 'relate' here, and Step5a then drops the e, which lies in R2, giving
                    // 'relat'.
                    WordToStrip = Step2(WordToStrip);
                    WordToStrip = Step3(WordToStrip);
                    WordToStrip = Step4(WordToStrip);
                    WordToStrip = Step5a(WordToStrip);
                    WordToStrip = Step5b(WordToStrip);
                    // Turns any Y written by FixY back into y. At StemmingLevel 1 this line is
                    // skipped, so such a Y stays upper case in the result.
                    WordToStrip = WordToStrip.ToLowerInvariant();
                }
            }
            catch(Exception)
            {
                // Replaces the word with a fixed marker string so that a failure still yields a
                // value.
                WordToStrip = "xstemmingerrorx";
            }
            return WordToStrip;
        }
        #endregion
        #region "Private Methods"
        /// <summary>
        /// Changes the y to Y if it is at the start of the word or follows a vowel
        /// </summary>
        private string FixY(string WordToTest)
        {
            if (WordToTest.StartsWith("y"))
            {
                // A leading y is marked as a consonant by upper-casing it.
                WordToTest = WordToTest.Remove(0, 1);
                WordToTest = WordToTest.Insert(0, "Y");
            }
            // Starts at 1 because position 0 was handled above. The word is updated while it is
            // scanned, so in a run such as 'ayy' only the first y becomes Y: the second y follows
            // Y, which is not in Vowels.
            for (int i = 1; i < WordToTest.Length; i++)
            {
                if (WordToTest.Substring(i, 1) == "y" && Vowels.Contains(WordToTest.Substring(i - 1, 1)))
                {
                    WordToTest = WordToTest.Remove(i, 1);
                    WordToTest = WordToTest.Insert(i, "Y");
                }
            }
            return WordToTest;
        }
        /// <summary>
        /// Returns true IF there is a number in the word provided
        /// </summary>
        private bool ContainsANumber(string WordToTest)
        {
            // Only the ASCII digits count, tested one character at a time.
            string nums = "1234567890";
            for (int i = 0; i < WordToTest.Length; i++)
            {
                if (nums.Contains(WordToTest.Substring(i, 1)))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Computes R1 and R2 values for a given word
        /// </summary>
        private void ComputeRV(string WordToCompute)
        {
            // Both regions are reset first, so a short word or a word with no vowel-consonant pair
            // leaves them empty rather than holding the previous word's values.
            R1 = R2 = "";
            if (WordToCompute.Length < 3)
                return;
            bool IsVowel = false;
            int i;
            // Stops one short of the last letter, so a consonant in the final position never
            // starts R1 and R1 for 'feed' stays empty. For 'beautiful' the first consonant after a
            // vowel is the t, giving R1 'iful'.
            for (i = 0; i < WordToCompute.Length - 1; i++)
            {
                if (Vowels.Contains(WordToCompute.Substring(i, 1)))
                {
                    IsVowel = true;
                }
                else
                {
                    if (IsVowel)
                    {
                        R1 = WordToCompute.Substring(i + 1);
                        break;
                    }
                    else
                    {
                        IsVowel = false;
                    }
                }
            }
            IsVowel = false;
            int x;
            // The same scan applied to R1: for R1 'iful' the f follows the vowel i, so R2 becomes
            // 'ul'.
            for (x = 0; x < R1.Length - 1; x++)
            {
                if (Vowels.Contains(R1.Substring(x, 1)))
                {
                    IsVowel = true;
                }
                else
                {
                    if (IsVowel)
                    {
                        R2 = R1.Substring(x + 1);
                        return;
                    }
                    else
                    {
                        IsVowel = false;
                    }
                }
            }
        }

        /// <summary>
        /// Computes M value for a given word
        /// </summary>
        private int ComputeM(string WordToCompute)
        {
            // Counts vowel runs that are followed by a consonant. For example, 'hop' and 'hopp'
            // both give 1, and 'tree' gives 0 because a vowel run at the very end is not counted.
            bool IsVowel = false;
            int iValue = 0;
            for (int i = 0; i < WordToCompute.Length; i++)
            {
                if (Vowels.Contains(WordToCompute.Substring(i, 1)) || (i > 0 && WordToCompute.Substring(i, 1) == "y" && !Vowels.Contains(WordToCompute.Substring(i - 1, 1))))
                {
                    IsVowel = true;
                }
                else
                {
                    if (IsVowel)
                    {
                        iValue += 1;
                    }
                    IsVowel = false;
                }
            }
            return iValue;
        }

        /// <summary>
        /// Returns true if the specified string contains a vowel
        /// </summary>
        private bool HasAVowel(string WordToTest)
        {
            // True when any letter is in Vowels, including lower-case y; an empty string gives
            // false.
            for (int x = 0; x < WordToTest.Length; x++)
            {
                if (Vowels.Contains(WordToTest.Substring(x, 1)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true if specified string contains a cvc ending
        /// </summary>
        private bool IsCVC(string WordToTest)
        {
            // A word under three letters cannot end consonant-vowel-consonant.
            if (WordToTest.Length < 3)
                return false;
            string LE = WordToTest.Substring(WordToTest.Length - 3);
            string dontendin = "wxz";
            // Tests the last three letters for consonant, vowel, then a consonant other than w, x
            // or z, so 'hop' passes while 'snow' and 'box' fail.
            if (!Vowels.Contains(LE.Substring(0, 1)) && Vowels.Contains(LE.Substring(1, 1)) && !Vowels.Contains(LE.Substring(2, 1)) && !dontendin.Contains(LE.Substring(2, 1)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Handles plural endings, and at most one branch fires. For example, 'classes' loses its
        /// final 'es' and becomes 'class'.
        /// </summary>
        private string Step1a(string WordToTest)
        {
            ComputeRV(WordToTest);
            if (WordToTest.EndsWith("sses"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 2);
            }
            else if (WordToTest.EndsWith("ies") || WordToTest.EndsWith("ied"))
            {
                // An ies or ied ending after more than one letter becomes i, as 'cries' becomes
                // 'cri'. After a single letter it becomes ie, as 'ties' becomes 'tie'.
                if (WordToTest.Substring(0, WordToTest.Length - 3).Length > 1)
                {
                    WordToTest = WordToTest.Remove(WordToTest.Length - 2);
                }
                else
                {
                    WordToTest = WordToTest.Remove(WordToTest.Length - 1);
                }
            }
            else if (WordToTest.EndsWith("s") && !WordToTest.EndsWith("ss") && HasAVowel(WordToTest.Substring(0, WordToTest.Length - 2)))
            {
                // A final s is dropped only when it is not part of ss and a vowel appears before
                // the last two letters. So 'cats' gives 'cat', while 'gas' is kept because 'g' has
                // no vowel.
                WordToTest = WordToTest.Remove(WordToTest.Length - 1);
            }
            return WordToTest;
        }
        /// <summary>
        /// Strips ed, edly, ing and ingly, then repairs the remaining stem. Words ending in eed or
        /// eedly take their own branches, so they never reach the ed rule.
        /// </summary>
        private string Step1b(string WordToTest)
        {
            ComputeRV(WordToTest);
            if (WordToTest.EndsWith("eed"))
            {
                // 'agreed' has R1 'reed', so its d is dropped to give 'agree'. 'feed' has an empty
                // R1 and is left unchanged.
                if (R1.EndsWith("eed"))
                {
                    WordToTest = WordToTest.Remove(WordToTest.Length - 1);
                }
            }
            else if (WordToTest.EndsWith("eedly"))
            {
                if (R1.EndsWith("eedly"))
                {
                    // Drops 'dly', leaving the word ending in ee.
                    WordToTest = WordToTest.Remove(WordToTest.Length - 3);
                }
            }
            else
            {
                bool found = false;
                // A suffix is removed only when a vowel remains before it, so 'bed' and 'sing'
                // keep their endings.
                if (WordToTest.EndsWith("ed") && HasAVowel(WordToTest.Substring(0, WordToTest.Length - 2)))
                {
                    found = true;
                    WordToTest = WordToTest.Remove(WordToTest.Length - 2);
                }
                else if (WordToTest.EndsWith("edly") && HasAVowel(WordToTest.Substring(0, WordToTest.Length - 4)))
                {
                    found = true;
                    WordToTest = WordToTest.Remove(WordToTest.Length - 4);
                }
                else if (WordToTest.EndsWith("ing") && HasAVowel(WordToTest.Substring(0, WordToTest.Length - 3)))
                {
                    found = true;
                    WordToTest = WordToTest.Remove(WordToTest.Length - 3);
                }
                else if (WordToTest.EndsWith("ingly") && HasAVowel(WordToTest.Substring(0, WordToTest.Length - 5)))
                {
                    found = true;
                    WordToTest = WordToTest.Remove(WordToTest.Length - 5);
                }


                // The repairs below run only when one of the four suffixes was actually removed.
                if (found)
                {
                    if (WordToTest.EndsWith("at") || WordToTest.EndsWith("bl") || WordToTest.EndsWith("iz"))
                    {
                        // 'rated' becomes 'rat' above and gets its e back here as 'rate'.
                        WordToTest += "e";
                    }
                    else if (WordToTest.Length > 1)
                    {
                        // Reached only with at least two letters, so both final letters exist.
                        string last1 = WordToTest.Substring(WordToTest.Length - 1);
                        // This is the second-to-last character, which is compared with the
                        // last one to detect a doubled letter.
                        string beforeLast = WordToTest.Substring(WordToTest.Length - 2, 1);
                        // A doubled final letter other than l, s or z is undoubled, so 'hopping'
                        // gives 'hop' while 'falling' keeps 'fall'.
                        if (last1 == beforeLast && last1 != "l" && last1 != "s" && last1 != "z")
                        {
                            WordToTest = WordToTest.Remove(WordToTest.Length - 1);
                        }
                        else if (ComputeM(WordToTest) == 1 && IsCVC(WordToTest))
                        {
                            // A stem with one vowel-consonant run and a CVC ending gets an e, so
                            // 'hoping' becomes 'hop' and then 'hope'.
                            WordToTest += "e";
                        }
                    }
                }
            }
            return WordToTest;
        }
        private string Step1c(string WordToTest)
        {
            if (WordToTest.EndsWith("y") || WordToTest.EndsWith("Y"))
            {
                // A final y or Y after a consonant becomes i when more than one letter comes
                // before it. So 'happy' gives 'happi' and 'cry' gives 'cri', while 'enjoy' keeps
                // its last letter because o is a vowel.
                if (WordToTest.Substring(0, WordToTest.Length - 1).Length > 1 && !Vowels.Contains(WordToTest.Substring(WordToTest.Length - 2, 1)))
                {
                    WordToTest = WordToTest.Remove(WordToTest.Length - 1);
                    WordToTest += "i";
                }
            }
            return WordToTest;
        }
        private string Step2(string WordToTest)
        {
            ComputeRV(WordToTest);
            // Rewrites one derivational ending found in R1. The tests run in order and the first
            // match wins, so longer endings such as ational, abli and ization must stay ahead of
            // tional, bli and ation. Because R1 is a suffix of the word, the cut is made from the
            // word's end: 'relational' has R1 'ational' and becomes 'relate'.
            if (R1.EndsWith("ational"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 7);
                WordToTest += "ate";
            }
            else if (R1.EndsWith("tional"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 6);
                WordToTest += "tion";
            }
            else if (R1.EndsWith("enci"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 4);
                WordToTest += "ence";
            }
            else if (R1.EndsWith("anci"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 4);
                WordToTest += "ance";
            }
            else if (R1.EndsWith("izer"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 4);
                WordToTest += "ize";
            }
            else if (R1.EndsWith("abli"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 4);
                WordToTest += "able";
            }
            else if (R1.EndsWith("bli"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 3);
                WordToTest += "ble";
            }
            else if (R1.EndsWith("alli"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 4);
                WordToTest += "al";
            }
            else if (R1.EndsWith("entli"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 5);
                WordToTest += "ent";
            }
            else if (R1.EndsWith("eli"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 3);
                WordToTest += "e";
            }
            else if (R1.EndsWith("ousli"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 5);
                WordToTest += "ous";
            }
            else if (R1.EndsWith("ization"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 7);
                WordToTest += "ize";
            }
            else if (R1.EndsWith("ation"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 5);
                WordToTest += "ate";
            }
            else if (R1.EndsWith("ator"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 4);
                WordToTest += "ate";
            }
            else if (R1.EndsWith("alism"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 5);
                WordToTest += "al";
            }
            else if (R1.EndsWith("iveness"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 7);
                WordToTest += "ive";
            }
            else if (R1.EndsWith("fulness"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 7);
                WordToTest += "ful";
            }
            else if (R1.EndsWith("fulli"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 5);
                WordToTest += "ful";
            }
            else if (R1.EndsWith("ousness"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 7);
                WordToTest += "ous";
            }
            else if (R1.EndsWith("aliti"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 5);
                WordToTest += "al";
            }
            else if (R1.EndsWith("iviti"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 5);
                WordToTest += "ive";
            }
            else if (R1.EndsWith("biliti"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 6);
                WordToTest += "ble";
            }
            else if (R1.EndsWith("lessli"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 6);
                WordToTest += "less";
            }
            else if (R1.EndsWith("ogi") && WordToTest.Substring(WordToTest.Length - 4, 1) == "l")
            {
                // 'analogy', already 'analogi' after Step1c, has R1 'alogi' and an l before ogi,
                // so it becomes 'analog'.
                WordToTest = WordToTest.Remove(WordToTest.Length - 3);
                WordToTest += "og";
            }
            else if (R1.EndsWith("li") && liEndings.Contains(WordToTest.Substring(WordToTest.Length - 3, 1)))
            {
                // 'quickly', already 'quickli' after Step1c, has R1 'kli' with k before li, so li
                // is dropped to give 'quick'.
                WordToTest = WordToTest.Remove(WordToTest.Length - 2);
            }
            return WordToTest;
        }
        private string Step3(string WordToTest)
        {
            ComputeRV(WordToTest);
            // The icate test stands apart from the chain below, and that chain still reads the R1
            // and R2 computed before this rewrite.
            if (R1.EndsWith("icate"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 5);
                WordToTest += "ic";
            }
            if (R1.EndsWith("ational"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 7);
                WordToTest += "ate";
            }
            else if (R1.EndsWith("tional"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 6);
                WordToTest += "tion";
            }
            else if (R2.EndsWith("ative"))
            {
                // Unlike the other endings here, ative must lie in R2 to be removed.
                WordToTest = WordToTest.Remove(WordToTest.Length - 5);
            }
            else if (R1.EndsWith("alize"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 5);
                WordToTest += "al";
            }
            else if (R1.EndsWith("iciti"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 5);
                WordToTest += "ic";
            }
            else if (R1.EndsWith("ical"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 4);
                WordToTest += "ic";
            }
            else if (R1.EndsWith("ful"))
            {
                // 'hopeful' has R1 'eful' and loses ful to give 'hope'. Likewise 'goodness' loses
                // ness below to give 'good'.
                WordToTest = WordToTest.Remove(WordToTest.Length - 3);
            }
            else if (R1.EndsWith("ness"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 4);
            }
            return WordToTest;
        }
        private string Step4(string WordToTest)
        {
            ComputeRV(WordToTest);
            // Drops one ending that lies wholly in R2, and the first match wins. ement is tested
            // before ment and ent so that the longest ending is taken.
            if (R2.EndsWith("al"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 2);
            }
            else if (R2.EndsWith("ance"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 4);
            }
            else if (R2.EndsWith("ence"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 4);
            }
            else if (R2.EndsWith("er"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 2);
            }
            else if (R2.EndsWith("ic"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 2);
            }
            else if (R2.EndsWith("able"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 4);
            }
            else if (R2.EndsWith("ible"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 4);
            }
            else if (R2.EndsWith("ant"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 3);
            }
            else if (R2.EndsWith("ement"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 5);
            }
            else if (R2.EndsWith("ment"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 4);
            }
            else if (R2.EndsWith("ent"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 3);
            }
            else if (R2.EndsWith("tion"))
            {
                // Only 'ion' is cut, keeping the t or s, so 'adoption', with R2 'tion', becomes
                // 'adopt'.
                WordToTest = WordToTest.Remove(WordToTest.Length - 3);
            }
            else if (R2.EndsWith("sion"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 3);
            }
            else if (R2.EndsWith("ism"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 3);
            }
            else if (R2.EndsWith("ate"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 3);
            }
            else if (R2.EndsWith("iti"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 3);
            }
            else if (R2.EndsWith("ous"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 3);
            }
            else if (R2.EndsWith("ive"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 3);
            }
            else if (R2.EndsWith("ize"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 3);
            }
            return WordToTest;
        }
        private string Step5a(string WordToTest)
        {
            ComputeRV(WordToTest);
            // A final e in R2 is always dropped. A final e that lies only in R1 is dropped unless
            // the rest ends consonant-vowel-consonant, so 'hope' keeps its e.
            if (R2.EndsWith("e"))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 1);
            }
            else if (R1.EndsWith("e") && !IsCVC(WordToTest.Substring(0, WordToTest.Length - 1)))
            {
                WordToTest = WordToTest.Remove(WordToTest.Length - 1);
            }
            return WordToTest;
        }
        private string Step5b(string WordToTest)
        {
            ComputeRV(WordToTest);
            // Undoubles a final ll when R2 is not empty and ends in l. For example, 'controlling'
            // reaches here as 'controll', with R2 'l', and becomes 'control'.
            if (R2.Length > 0)
            {
                string LastR2 = R2.Substring(R2.Length - 1);
                string BeforeLastInWord = WordToTest.Substring(WordToTest.Length - 2, 1);
                if (LastR2 == "l" && LastR2 == BeforeLastInWord)
                {
                    WordToTest = WordToTest.Remove(WordToTest.Length - 1);
                }
            }
            return WordToTest;
        }

        /// <summary>
        /// Check for exceptions that should not be stemmed
        /// </summary>
        private bool ExceptionsSame(string WordToTest)
        {
            // These words are returned as they are at the top level; for example, 'proceed' is not
            // cut to 'procee' by the eed rule of Step1b.
            if (WordToTest == "inning" || WordToTest == "outing" || WordToTest == "canning" || WordToTest == "earing" || WordToTest == "herring" ||
                WordToTest == "proceed" || WordToTest == "exceed" || WordToTest == "succeed")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Check for exceptions that should not be stemmed
        /// </summary>
        private bool ExceptionsSpecialCases(ref string WordToTest)
        {
            // Scans the rows in order, and the first row whose first column equals the word
            // supplies the replacement through the ref parameter.
            for (int i = 0; i < SpecialWords.GetLength(0); i++)
            {
                if (WordToTest == SpecialWords[i, 0])
                {
                    WordToTest = SpecialWords[i, 1];
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
