using System.Collections.Generic;
using EvbeDex.Web.Localization;

namespace BridaNix.HelperClasses.Translation
{
    #region Using Directives

    using System.Text.RegularExpressions;

    using BridaNix.Data;
    using BridaNix.HelperClasses.Languages;
    using BridaNix.MRS.HelperClasses;

    using Translation = EvbeDex.Web.Localization.Translation;

    #endregion Using Directives


    /// <summary>
    /// Translation Helper handles the processing/parsing of translatable strings and the retrieval of translated
    /// values from the DB.
    /// </summary>
    public class TranslationHelper
    {
        #region Static Members

        /// <summary>
        /// Translation strings (keys entered for translation) should be enclosed with '@@' characters
        /// </summary>
        /// <param name="value">String value to verify.</param>
        /// <returns>True id valid, false if not.</returns>
        public static bool ValidateTranslatableString(string value)
        {
            // Requires both ends to carry "@@"; the string "@@" alone passes, since it both starts
            // and ends with it.
            return value.StartsWith("@@") && value.EndsWith("@@");
        }

        /// <summary>
        /// Checks that translation exists and has values.
        /// </summary>
        /// <param name="languageString">String to check.</param>
        /// <returns>True or False.</returns>
        public static bool TranslationExists(string languageString)
        {
            Dictionary<string, Translation> languageDictionary = Translation.GetDictionary();
            // Keys are compared in lower case, so callers may pass any casing.
            return languageDictionary.ContainsKey(languageString.ToLowerInvariant());
        }

        /// <summary>
        /// Get the Language ID for the current language.
        /// </summary>
        /// <returns>The current language ID.</returns>
        public static int GetCurrentLanguageID()
        {
            int languageId = 0;
            Translation storedTranslation = Translation.CurrentTranslation;

            // Throws if there is no current translation for the request; no fallback language is
            // applied here.
            languageId = LanguageHelper.GetLanguageId(storedTranslation.UICultureName);

            return languageId;
        }

        /// <summary>
        /// Retrieves the translated value from DB.
        /// <para>
        /// Used to retrieve a translated value based on current user/agent language
        /// setting.
        /// </para>
        /// </summary>
        /// <param name="value">The value to translate.</param>
        /// <returns>A translated string.</returns>
        public static string GetTranslation(string value)
        {
            string result = value;
            // Strings without "@@" skip all lookups and are returned unchanged, which keeps plain
            // text cheap.
            if (value.Contains("@@"))
            {
                IList<string> tokens = GetTranslationToken(result);

                IDictionary<string, string> translatedTokens;
                Translation storedTranslation = Translation.CurrentTranslation;

                int languageId = LanguageHelper.GetLanguageId(storedTranslation.UICultureName);

                // A language ID of 0 or less means the culture is unknown, and the text is
                // returned untranslated.
                if (languageId > 0)
                {
                    // look up value by languageID
                    translatedTokens = GetTranslatedTokens(tokens, languageId);

                    // If even one token translated for the chosen language, the fallback search is
                    // skipped and untranslated tokens stay as raw @@keys@@.
                    if (translatedTokens.Count > 0)
                    {
                        // got matching values - update text and return
                        result = GetTranslatedValue(translatedTokens, value);
                    }
                    else
                    {
                        // found selected languageId but no matching translation
                        // for that language ID - look up values by the other
                        // language IDs sharing the same culture.
                        List<int> langIds = LanguageHelper.GetLanguageIds(storedTranslation.UICultureName);
                        if (langIds.Count > 0)
                        {
                            // Fallback languages are tried in the order returned, and the first
                            // one that translates at least one token wins.
                            foreach (int langID in langIds)
                            {
                                translatedTokens = GetTranslatedTokens(tokens, langID);
                                if (translatedTokens.Count > 0)
                                {
                                    // got matching values - update text and return
                                    result = GetTranslatedValue(translatedTokens, value);
                                }

                                if (translatedTokens.Count > 0)
                                {
                                    break;
                                }
                            }
                        }
                    }

                    return result;
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the translated value for the given token.
        /// </summary>
        /// <param name="translationToken">The token to translate.</param>
        /// <param name="languageId">The language id to use.</param>
        /// <returns>A translated value.</returns>
        public static string GetTranslation(string translationToken, int languageId)
        {
            TranslatableStringEntity storedToken = TranslatableStringEntity.Get(translationToken);
            if (storedToken != null && storedToken.TranslatableStringID > 0)
            {
                TranslatedStringEntity storedValue = TranslatedStringEntity.GetByTranslatableStringAndLanguageIDs(
                    storedToken.TranslatableStringID,
                    languageId);

                if (storedValue != null)
                {
                    return storedValue.TranslatedValue;
                }
            }

            // An empty string signals "no translation"; callers treat it as missing rather than as
            // a real blank value.
            return string.Empty;
        }

        /// <summary>
        /// Gets a list of all the tokens in a given input string.
        /// </summary>
        /// <param name="input">String of possible tokens.</param>
        /// <returns>Collection of encountered tokens.</returns>
        public static IList<string> GetTranslationToken(string input)
        {
            // Tokens are @@, one or more word characters, then @@; the lazy match stops at the
            // first closing pair, so "@@a@@@@b@@" yields two tokens.
            const string TokenPattern = @"@{2}[\w]+?@{2}";
            IList<string> tokens = new List<string>();

            var matches = Regex.Matches(input, TokenPattern);
            foreach (Match match in matches)
            {
                tokens.Add(match.Value);
            }

            return tokens;
        }

        /// <summary>
        /// Parses a string containing any number of keys '@@keyname@@' into
        /// the translated string.
        /// </summary>
        /// <param name="translatedTokens">Collection of tokens to translate.</param>
        /// <param name="value">The string value to parse.</param>
        /// <returns>A translated and parsed string.</returns>
        private static string GetTranslatedValue(IDictionary<string, string> translatedTokens, string value)
        {
            string result = value;
            foreach (var token in translatedTokens)
            {
                // protect against blank translations
                if (token.Value != string.Empty)
                {
                    // Replace swaps every occurrence of the token, so a key repeated in the text
                    // is translated each time.
                    result = result.Replace(token.Key, token.Value);
                }
            }

            return result;
        }

        /// <summary>
        /// Retrieves a dictionary of all the translated values from a given set of tokens.
        /// </summary>
        /// <param name="tokens">Translation keys to convert.</param>
        /// <param name="languageId">Language to translate to.</param>
        /// <returns>A dictionary of key/values for the given languageId.</returns>
        private static IDictionary<string, string> GetTranslatedTokens(IList<string> tokens, int languageId)
        {
            IDictionary<string, string> result = new Dictionary<string, string>();
            foreach (string token in tokens)
            {
                string translation = GetTranslation(token, languageId);
                if (translation != string.Empty)
                {
                    // The indexer overwrites a token that appears twice in the input, since
                    // GetTranslationToken keeps duplicates.
                    result[token] = translation;
                }
            }

            return result;
        }

        #endregion
    }
}
