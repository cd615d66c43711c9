using System.Collections.Generic;

namespace BridaNix.Data
{
    /// <summary>
    /// This class provides the model for the SearchType information.
    /// </summary>
    /// <seealso cref="BridaNix.Data.SearchTypeEntityBase" />
	[System.Serializable]
	public class SearchTypeEntity : SearchTypeEntityBase
	{
        /// <summary>
        ///   This enumeration list provides a definitive list for all search types known to the system.
        /// </summary>
        public enum SearchTypes
        {
            /// <summary>
            /// This will search the name and description of knowledgebase articles, and their additional properties and field values.
            /// </summary>
            KbArticle_Default = 1,
            /// <summary>
            /// This will search the body, subject, sender name, and sender email of tickets and ticket responses.
            /// </summary>
            Ticket_Default = 2,
            /// <summary>
            /// This will search the subject field for tickets and ticket responses.
            /// </summary>
            Ticket_Subject = 3,
            /// <summary>
            /// This will search ticket comments.
            /// </summary>
            TicketComment_Default = 4,
            /// <summary>
            /// This will search the body of chat history sessions and the name and email address of the visitor.
            /// </summary>
            Chat_Default = 5,
        }
        /// <summary>
        /// This structure provides the data for the seed list of search types.
        /// </summary>
        private struct SearchTypeData
        {
            /// <summary>
            /// Defines the display name for the structure
            /// </summary>
            public readonly string DisplayName;
            /// <summary>
            /// Defines the English name for the structure
            /// </summary>
            public readonly string EnglishName;
            /// <summary>
            /// Defines the ID for the structure, loosely bound to the <see cref="SearchTypes"/> enumeration list.
            /// </summary>
            public readonly int SearchTypeID;
            /// <summary>
            /// Creates a new search type data structure with the given search type, name, and displayname
            /// </summary>
            public SearchTypeData(SearchTypes searchType, string englishName, string displayName)
            {
                // The numeric value of the enumeration member becomes the stored ID, so
                // renumbering a member changes which row it matches.
                SearchTypeID = (int)searchType;
                EnglishName = englishName;
                DisplayName = displayName;
            }
        }
		/// <summary>
		/// This method will force creation of the default search types
		/// </summary>
		public static void EnsureSearchTypesCreated()
		{
            // Each entry pairs an enumeration member with its English name and the resource key
            // used as its display name.
            var types = new List<SearchTypeData>
                            {
                                new SearchTypeData(SearchTypes.KbArticle_Default,
                                                   "KB Article",
                                                   "SearchType_KBDefault"),
                                new SearchTypeData(SearchTypes.Ticket_Default,
                                                   "Ticket Message",
                                                   "SearchType_ReplyDefault"),
                                new SearchTypeData(SearchTypes.Ticket_Subject,
                                                   "Ticket Message Subject Only",
                                                   "SearchType_ReplySubject"),
                                new SearchTypeData(SearchTypes.TicketComment_Default,
                                                   "Ticket Comment",
                                                   "SearchType_TicketCommentDefault"),
                                new SearchTypeData(SearchTypes.Chat_Default,
                                                   "Chat",
                                                   "SearchType_ChatDefault")
                            };
            // Only IDs missing from the database are inserted; existing rows keep their names even
            // if this list changes.
            CreateSearchTypesFromList(types);
		}

        /// <summary>
        /// This method returns the current search types as a dictionary by english name
        /// </summary>
        public static Dictionary<string, SearchTypeEntity> GetDictionaryByEnglishName()
        {
            // If two rows share an English name, the one read last replaces the earlier entry
            // instead of throwing.
            var dictionary = new Dictionary<string, SearchTypeEntity>();
            var ents = GetAll();

            foreach (var e in ents)
            {
                // The indexer rather than Add lets a duplicate English name overwrite silently.
                dictionary[e.EnglishName] = e;
            }

            return dictionary;
        }

        #region Private Methods
        private static void CreateSearchTypesFromList(IList<SearchTypeData> searchTypes)
        {
            var ents = GetAll();

            // Indexed by ID so each seed entry costs one lookup; a duplicate ID keeps the last row
            // read.
            var existingDictionary = new Dictionary<int, SearchTypeEntity>();

            foreach (var e in ents)
            {
                existingDictionary[e.SearchTypeID] = e;
            }

            foreach (var s in searchTypes)
            {
                // Rows are matched by ID only, so an existing ID with a different name is left
                // untouched.
                if (!existingDictionary.ContainsKey(s.SearchTypeID))
                {
                    var searchType = new SearchTypeEntity();

                    // A failed insert is swallowed so the remaining search types are still
                    // attempted.
                    try
                    {
                        searchType.SearchTypeID = s.SearchTypeID;
                        searchType.DisplayName = s.DisplayName;
                        searchType.EnglishName = s.EnglishName;
                        searchType.Save();
                    }
                    catch { }
                }
            }
        }
	    #endregion
	}
}
