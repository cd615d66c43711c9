using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using EvbeDex.Web;
using BridaNix.Data;

namespace BridaNix.HelperClasses.Translation
{
    public class GoogleTranslation
    {
        /// <summary>
        /// Get a culture that is supported by google (args: inputCulture): https://developers.google.com/translate/v2/using_rest#language-params
        /// </summary>
        public static string GetGoogleSafeCulture(string inputCulture)
        {
            // An empty string comes back when the culture has no translation match; callers must
            // handle it.
            string result = "";

            // these are the supported google languages:  
            List<string> googleLanguages = new List<string>() { "ar", "bg", "ca", "hr", "cs", "da", "nl", "en", "tl", "fi", "fr", "de", "el", "iw", "hi", "id", "it", "ja", "ko", "lv", "lt", "no", "pl", "ro", "ru", "es", "sr", "sk", "sl", "sv", "uk", "vi"};
            //straight up supported languages
            // zh-CN = chinese (Simplified)
            //zh-TW = Chinese (Traditional)
            //pt-PT = Portuguese

            if (googleLanguages.Contains(inputCulture.ToLowerInvariant().Split('-')[0]))
            {
                // doing this so that the culture we return isn't a specific culture
                result = inputCulture.ToLowerInvariant().Split('-')[0];   
            }
            else if (inputCulture.ToLowerInvariant() == "zh-cn" || inputCulture.ToLowerInvariant() == "zh")
            {
                // CN is assumed if just ZH shows up
                result = "zh-CN";
            }
            else if (inputCulture.ToLowerInvariant() == "zh-tw")
            {
                result = "zh-TW";
            }
            else if (inputCulture.ToLowerInvariant().StartsWith("pt"))
            {
                result = "pt-PT";
            }
            
            return result;
        }

        /// <summary>
        /// Returns cultures for installed languages that translation supports, sorted by display
        /// name; unsupported languages are left out.
        /// </summary>
        public static List<CultureInfo> GetGoogleTranslateList()
        {
            List<CultureInfo> languageOut = new List<CultureInfo>();
            List<LanguageEntity> languageDisplayList = LanguageEntity.GetAll();

            // loop through each language supported by google and find a matching, official culture
            foreach (LanguageEntity language in languageDisplayList.OrderBy(p => p.DisplayName))
            {
                string cultureName = "";

                // The case list repeats the googleLanguages list in GetGoogleSafeCulture, so a
                // language added to one must be added to the other.
                switch (language.CultureName.ToLowerInvariant())
                {
                    case "ar":
                    case "bg":
                    case "ca":
                    case "hr":
                    case "cs":
                    case "da":
                    case "nl":
                    case "en":
                    case "tl":
                    case "fi":
                    case "fr":
                    case "de":
                    case "el":
                    case "iw":
                    case "hi":
                    case "id":
                    case "it":
                    case "ja":
                    case "ko":
                    case "lv":
                    case "lt":
                    case "no":
                    case "pl":
                    case "ro":
                    case "ru":
                    case "es":
                    case "sr":
                    case "sk":
                    case "sl":
                    case "sv":
                    case "uk":
                    case "vi":
                        cultureName = language.CultureName.ToLowerInvariant();
                        break;

                    // A "zh" culture name becomes "zh-TW" unless FullCultureName is "zh-cn" or
                    // "zh".
                    case "zh":
                        // assumes CN, if just ZH
                        if (language.FullCultureName.ToLowerInvariant() == "zh-cn" ||
                            language.FullCultureName.ToLowerInvariant() == "zh")
                        {
                            cultureName = "zh-CN";    
                        }
                        else
                        {
                            cultureName = "zh-TW";
                        }
                        break;

                    case "pt":
                        // assumes PT, if just PT
                        cultureName = "pt-PT";
                        break;

                    default:
                        
                        break;
                }

                // add it if we found a matching culture
                if (cultureName.HasValue())
                {
                    // GetCultureInfo returns a cached read-only CultureInfo for each name.
                    languageOut.Add(CultureInfo.GetCultureInfo(cultureName));   
                }
            }

            return languageOut;
        }
        
        /// <summary>
        /// Gets all languages supported by Google, and their culture names.  (Culture Name will be the key, the language will be the value) https://developers.google.com/translate/v2/using_rest#language-values
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> GetAllGoogleTranslations()
        {
            Dictionary<string, string> output = new Dictionary<string,string>();
            output["ar"] = "Arabic";
            output["bg"] = "Bulgarian";
            output["ca"] = "Catalan";
            output["hr"] = "Croatian";
            output["cs"] = "Czech";
            output["da"] = "Danish";
            output["nl"] = "Dutch";
            output["en"] = "English";
            output["tl"] = "Filipino";
            output["fi"] = "Finnish";
            output["fr"] = "French";
            output["de"] = "German";
            output["el"] = "Greek";
            output["iw"] = "Hebrew";
            output["hi"] = "Hindi";
            output["id"] = "Indonesian";
            output["it"] = "Italian";
            output["ja"] = "Japanese";
            output["ko"] = "Korean";
            output["lv"] = "Latvian";
            output["lt"] = "Lithuanian";
            output["no"] = "Norwegian";
            output["pl"] = "Polish";
            output["ro"] = "Romanian";
            output["ru"] = "Russian";
            output["es"] = "Spanish";
            output["sr"] = "Serbian";
            output["sk"] = "Slovak";
            output["sl"] = "Slovenian";
            output["sv"] = "Swedish";
            output["uk"] = "Ukranian";
            output["vi"] = "Vietnamese";
            output["zh-CN"] = "Chinese (Simplified)";
            output["zh-TW"] = "Chinese (Traditional)";
            output["pt-PT"] = "Portuguese";

            // The result is sorted by display name into a new Dictionary; the order holds only
            // while the dictionary is never written to.
            return output.OrderBy(p => p.Value).ToDictionary(p => p.Key, p => p.Value);
        }
    }
}
