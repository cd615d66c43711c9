/*
 * Holds one translatable text token with its description and adds a translation-status summary on
 * top of the generated data layer. GetAll loads every token, counts the configured languages once,
 * then counts each token's saved translations to set the two status flags. Save and Delete run the
 * base database write and then empty Caching.TranslatableStringCache, so entries cached before the
 * change are dropped.
 */
using System;
using System.Web;
using BridaNix.Data;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace BridaNix.Data
{
    [Serializable()]
    public class TranslatableStringEntity : TranslatableStringEntityBase
    {
        /// <summary>
        /// Set only by GetAll: true when at least one translation row exists; stays false on
        /// entities loaded any other way.
        /// </summary>
        public bool HasTranslations { get; set; }

        /// <summary>
        /// Set only by GetAll when the translation count equals the language count; for example 3
        /// languages and 3 translations gives true, 2 gives false.
        /// </summary>
        public bool IsCompletelyTranslated { get; set; }

        public static List<TranslatableStringEntity> GetAll()
        {
            List<TranslatableStringEntity> translatableStrings = TranslatableStringEntityBase.GetAll();

            int languageCount = LanguageEntity.GetAll().Count;

            foreach (TranslatableStringEntity tString in translatableStrings)
            {
                int translatedStrings = TranslatedStringEntityBase.GetByTranslatableStringID(tString.TranslatableStringID).Count;
                if (languageCount == translatedStrings)
                {
                    tString.IsCompletelyTranslated = true;
                }

                if (translatedStrings > 0)
                {
                    tString.HasTranslations = true;
                }
            }

            return translatableStrings;
        }

        public override void Save()
        {
            base.Save();
            Caching.TranslatableStringCache.Clear();
        }

        public static void Delete(TranslatableStringEntity entity)
        {
            TranslatableStringEntityBase.Delete(entity.TranslatableStringID);
            Caching.TranslatableStringCache.Clear();
        }

        public static TranslatableStringEntity Get(string translationToken)
        {
            // Matches on the TranslatableString column through a parameter and returns the first
            // matching row, or null when none match.
            return GetItemFromQuery(string.Format("select * from {0} where TranslatableString = {1}", TranslatableStringEntityBase.TableName, "@TranslationToken"), new SqlParameter("@TranslationToken", translationToken));
        }
    }
}
