using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Globalization;

namespace BridaNix.Data
{
	/// <summary>
	/// This data class is responsible for loading and saving the data transmitted between the client and the database.
	/// There should be no sensitive data or function calls in here.
	/// </summary>
	[Serializable]
	public class LanguageEntity : LanguageEntityBase
	{
		/// <summary>
		/// Keys compare ignoring case.
		/// </summary>
		private IDictionary<string, LanguageEntity> _languages = new Dictionary<string, LanguageEntity>(StringComparer.InvariantCultureIgnoreCase);

		public LanguageEntity() { }
		/// <summary>
		/// This constructor can be used to declare any required cache objects which may be needed for lookups and database access
		/// Recommended to be called in rare circumstances where ultimate performance is desired
		/// </summary>
		/// <param name="loadLanguages">Pass true to this method in order to load all languages to be used for lookup</param>
		public LanguageEntity(bool loadLanguages)
		{
			if (loadLanguages)
			{
				// Replaces the empty dictionary with the cached one keyed by string.
				_languages = Caching.LanguageCache.GetDictionaryWithStringKey();
			}
		}

		/// <summary>
		/// Returns the English display name of the culture that the language represents
		/// </summary>
		public string DisplayName
		{
			get
			{
				// ID zero, the unsaved key, stands for the whole set of languages rather than one.
				if (LanguageID == 0)
					return GlobalStrings.AllLanguages;
				
				string name = string.Empty;
				
				if (string.IsNullOrEmpty(LanguageName))
					name = CultureName;
				else
					name = CultureName + "-" + LanguageName.ToUpperInvariant();
				
				try
				{
					CultureInfo info = CultureInfo.GetCultureInfo(name);
					return info.EnglishName;
				}
				catch (Exception)
				{
					return string.Empty;
				}
			}
		}

		/// <summary>
		/// Adds a new language to the database
		/// </summary>
		public static void Add(LanguageEntity entity)
		{
			// The old default is cleared and saved before the new entity is saved, which keeps at
			// most one default when both saves succeed.
			if (entity.IsDefault)
			{
				LanguageEntity defaultLanguage = GetDefault();
				if (defaultLanguage != null)
				{
					defaultLanguage.IsDefault = false;
					defaultLanguage.Save();
				}
			}
			
			entity.Save();
			
			// The cache is cleared after the saves so the next read picks up both changes.
			Caching.LanguageCache.Clear();
		}
		
		/// <summary>
		/// Deletes a language from the database
		/// </summary>
		public static void Delete(int id)
		{
			LanguageEntityBase.Delete(id);
			
			Caching.LanguageCache.Clear();
		}
		
		/// <summary>
		/// Returns all available languages from the database
		/// </summary>
		public static List<LanguageEntity> GetAll()
		{
			// Reads from the cache, not the database, so rows written without going through Add or
			// Delete may not show up.
			return Caching.LanguageCache.GetAll();
		}
		
		/// <summary>
		/// Returns a list of languages with the option to include the hidden languages as well
		/// </summary>
		public static List<LanguageEntity> GetAll(bool onlyVisible)
		{
			if (onlyVisible)
			{
				List<LanguageEntity> retVal = new List<LanguageEntity>();
				foreach (LanguageEntity e in GetAll())
				{
					if (e.IsVisible)
					{
						retVal.Add(e);
					}
				}
				return retVal;
			}
			else
			{
				return GetAll();
			}
		}
		

		/// <summary>
		/// Get the default language based on the IsDefault field in the database
		/// </summary>
		public static LanguageEntity GetDefault()
		{
			// If more than one row is flagged as default, the first one returned wins.
			return GetItemFromQuery(string.Format("select * from {0} where IsDefault = 1", TableName));
		}
		
		/// <summary>
		/// Gets the full culture name for the language
		/// </summary>
		public string FullCultureName
		{
			get
			{
				// Unlike DisplayName, the region part keeps its stored case.
				if (LanguageName.HasValue())
					return CultureName + "-" + LanguageName;
				else
					return CultureName;
			}
		}
	}

	/// <summary>
	/// Turns the languages kept in the database into the site's translation entries.
	/// </summary>
	public static class LanguageEntityExtensions
	{
		/// <summary>
		/// One translation per language: its lower-case culture code, with the culture's English and
		/// native names (the code itself where the culture is unknown), as the translation files give
		/// them.
		/// </summary>
		public static List<EvbeDex.Web.Localization.Translation> ToTranslationList(this List<LanguageEntity> languages)
		{
			var list = new List<EvbeDex.Web.Localization.Translation>();
			foreach (LanguageEntity language in languages)
			{
				var t = new EvbeDex.Web.Localization.Translation();
				t.LanguageCode = language.FullCultureName.ToLowerInvariant();
				t.NativeName = t.EnglishName = t.LanguageCode;
				try
				{
					CultureInfo culture = CultureInfo.GetCultureInfo(language.FullCultureName);
					t.NativeName = culture.NativeName;
					t.EnglishName = culture.EnglishName;
				}
				catch (CultureNotFoundException)
				{
				}
				list.Add(t);
			}
			return list;
		}
	}
}
