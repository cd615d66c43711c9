using System;
using System.Data.SqlClient;

namespace BridaNix.Data
{
    /// <summary>
    /// Hand-written queries for the generated base class; they reuse its TableName and
    /// GetItemFromQuery.
    /// </summary>
    [Serializable()]
    public class TranslatedStringEntity : TranslatedStringEntityBase
    {
		#region Constructors
		/// <summary>
        /// Initializes a new instance of the TranslatedStringEntity class.
        /// </summary>
        public TranslatedStringEntity() {}
        #endregion
		
        #region Get By Unique Key Methods
        #region GetByTranslatableStringAndLanguageIDs
        /// <summary>
        /// Gets a TranslatedString entity based on the TranslatableStringID and LanguageID values
        /// </summary>
        public static TranslatedStringEntity GetByTranslatableStringAndLanguageIDs(int translatableStringID, int languageID)
        {
            // The translatable string and language together pick one translation; null means none
            // exists, and if several match only the first is returned.
            return GetItemFromQuery(@"select * from " + TableName + " where " + "TranslatableStringID" + " = " + "@TranslatableStringID" + " and " + "LanguageID" + " = " + "@LanguageID" + "", 
                new SqlParameter("@TranslatableStringID", translatableStringID), new SqlParameter("@LanguageID", languageID));
        }
        #endregion
        #endregion
    }
}
