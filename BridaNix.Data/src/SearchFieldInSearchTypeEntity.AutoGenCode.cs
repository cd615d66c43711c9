/*
 * Seeds the default pairings of search types with weighted search fields. EnsureSearchTypesCreated
 * builds a fixed list of TypeData values and passes it to CreateTypesFromList. That method loads
 * all existing rows once and saves a new row for each pair of type and field IDs not yet present.
 * Existing pairs are matched on IDs alone, so their stored weights stay unchanged, and once every
 * pair exists a further run adds nothing.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Xml.Serialization;
using BridaNix.Data.Interfaces;
using System.ComponentModel.Design;

namespace BridaNix.Data
{
    // __LLBLGENPRO_USER_CODE_REGION_START AdditionalNamespaces
    // __LLBLGENPRO_USER_CODE_REGION_END
    /// <summary>Entity class which represents the entity 'SearchFieldInSearchType'.<br/><br/></summary>
	[Serializable]
    public class SearchFieldInSearchTypeEntity : SearchFieldInSearchTypeEntityBase
	{
		// __LLBLGENPRO_USER_CODE_REGION_START PrivateMembers
		// __LLBLGENPRO_USER_CODE_REGION_END

		// __LLBLGENPRO_USER_CODE_REGION_START StaticMethods
		public static void EnsureSearchTypesCreated()
        {
            // Each entry pairs one search type with one field and a weight; for the default KB
            // article search, keywords get 3, subject 2 and body 1. The Ticket_Subject field
            // appears twice, under different search types, so each forms its own pair.
            List<TypeData> searchTypes = new List<TypeData> {
                new TypeData(SearchTypeEntity.SearchTypes.KbArticle_Default, SearchFieldEntity.SearchFields.KBArticle_Subject, 2d),
                new TypeData(SearchTypeEntity.SearchTypes.KbArticle_Default, SearchFieldEntity.SearchFields.KBArticle_Keywords, 3d),
                new TypeData(SearchTypeEntity.SearchTypes.KbArticle_Default, SearchFieldEntity.SearchFields.KBArticle_Body, 1d),
                new TypeData(SearchTypeEntity.SearchTypes.Ticket_Default, SearchFieldEntity.SearchFields.Ticket_Subject, 1.5d),
                new TypeData(SearchTypeEntity.SearchTypes.Ticket_Default, SearchFieldEntity.SearchFields.Ticket_Body, 1),
                new TypeData(SearchTypeEntity.SearchTypes.TicketComment_Default, SearchFieldEntity.SearchFields.TicketComment_Body, 1),
                new TypeData(SearchTypeEntity.SearchTypes.Ticket_Subject, SearchFieldEntity.SearchFields.Ticket_Subject, 1),
                new TypeData(SearchTypeEntity.SearchTypes.Chat_Default, SearchFieldEntity.SearchFields.Chat_Body, 1)
                };

            CreateTypesFromList(searchTypes);
        }

        private static void CreateTypesFromList(List<TypeData> searchTypes)
        {
            // Loaded once before the loop, so rows inserted here are not seen by later iterations;
            // the seed list holds no repeated pair, so none is inserted twice.
            List<SearchFieldInSearchTypeEntity> current = SearchFieldInSearchTypeEntity.GetAll();
            foreach (TypeData searchType in searchTypes)
            {
                bool found = false;
                // Scans all existing rows for each seed entry, and found is set on any row
                // matching both IDs.
                foreach (SearchFieldInSearchTypeEntity sit in current)
                    if (sit.SearchTypeID == searchType.SearchTypeID && sit.SearchFieldID == searchType.SearchFieldID)
                        found = true;

                if (!found)
                {
                    try
                    {
                        SearchFieldInSearchTypeEntity newItem = new SearchFieldInSearchTypeEntity();
                        newItem.SearchTypeID = searchType.SearchTypeID;
                        newItem.SearchFieldID = searchType.SearchFieldID;
                        // The weight is written only for new rows; a pair that already exists
                        // keeps whatever weight it has.
                        newItem.Weight = searchType.Weight;
                        newItem.Save();
                    }
                    catch { /* Although unlikely - this can fail if a conflicting search type exists. Just* ignore this situation */ }
                }
            }
        }
		// __LLBLGENPRO_USER_CODE_REGION_END

		/// <summary> Initializes a new instance of the <see cref="SearchFieldInSearchTypeEntity"/> class.</summary>
		/// <remarks>For framework usage.</remarks>
		public SearchFieldInSearchTypeEntity():base()
		{
			// __LLBLGENPRO_USER_CODE_REGION_START DefaultConstructor
			// __LLBLGENPRO_USER_CODE_REGION_END
		}
		
		// __LLBLGENPRO_USER_CODE_REGION_START CustomMethods
        // __LLBLGENPRO_USER_CODE_REGION_END

        #region Included Code

        private struct TypeData
        {
            public readonly int SearchFieldID;
            public readonly int SearchTypeID;
            public readonly double Weight;

            /// <summary>
            /// Stores the enum values as integer IDs so they compare directly with the entity's
            /// SearchTypeID and SearchFieldID.
            /// </summary>
            public TypeData(SearchTypeEntity.SearchTypes searchType, SearchFieldEntity.SearchFields searchField, double weight)
            {
                this.SearchTypeID = (int) searchType;
                this.SearchFieldID = (int) searchField;
                this.Weight = weight;
            }
        }

        #endregion

    }
}
