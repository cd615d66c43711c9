/*
 * Holds a fixed catalogue of search fields and makes sure each one has a row in the table.
 * EnsureSearchTypesCreated builds one TypeData per field and hands the list to
 * CreateTypesFromList. That method loads every stored row, indexes the rows by SearchFieldID and
 * saves only the entries whose id is absent. Rows already present are not updated from the
 * catalogue. GetDictionaryByEnglishName reads all rows again and keys them by English name.
 */
using System;
using System.Collections.Generic;
using Microsoft.ApplicationBlocks.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace BridaNix.Data
{
	[Serializable]
	public class SearchFieldEntity:SearchFieldEntityBase
	{
		
		/// <summary>
		/// These numbers are the stored SearchFieldID values that CreateTypesFromList matches on.
		/// Renumbering a member makes its stored row look missing, and a new row is saved under the
		/// new number.
		/// </summary>
		public enum SearchFields
		{
			KBArticle_Subject = 1,
			KBArticle_Keywords=2,
			KBArticle_Body=3,
			Ticket_Subject=4,
			Ticket_Body=5,
			TicketComment_Body=6,
			Chat_Body = 7,
			ChatComment_Body = 8
		}

		/// <summary>
		/// Carries one catalogue entry. The five flags tell which kind of record the field belongs
		/// to, and each entry in EnsureSearchTypesCreated sets exactly one of them.
		/// </summary>
		struct TypeData
		{
			public readonly int SearchFieldID;
			public readonly string EnglishName;
			public readonly string DisplayName;
			public readonly bool IsKBField;
			public readonly bool IsTicketField;
			public readonly bool IsTicketCommentField;
			public readonly bool IsChatField;
			public bool IsChatCommentField;
			public TypeData(SearchFields searchType, string englishName, string displayName, bool iskbfield, bool isticketfield, bool isticketcommentfield, bool ischatfield, bool isChatCommentField)
			{
				SearchFieldID = (int) searchType;
				EnglishName = englishName;
				DisplayName = displayName;
				IsKBField = iskbfield;
				IsTicketField = isticketfield;
				IsTicketCommentField = isticketcommentfield;
				IsChatField = ischatfield;
				IsChatCommentField = isChatCommentField;
			}
		}

		public static void EnsureSearchTypesCreated()
		{
			CreateTypesFromList(
				new List<TypeData>
					{
						new TypeData(SearchFields.KBArticle_Subject, "KB Article Subject", "SearchField_KBArticle_Subject", true, false, false, false, false),
						new TypeData(SearchFields.KBArticle_Keywords, "KB Article Keywords", "SearchField_KBArticle_Keywords", true, false, false, false, false),
						new TypeData(SearchFields.KBArticle_Body, "KB Article Body", "SearchField_KBArticle_Body", true, false, false, false, false),
						new TypeData(SearchFields.Ticket_Subject, "Ticket Subject", "SearchField_Ticket_Subject",  false, true, false, false, false),
						new TypeData(SearchFields.Ticket_Body, "Ticket Body", "SearchField_Ticket_Body", false, true, false, false, false),
						new TypeData(SearchFields.TicketComment_Body, "Ticket Comment Body", "SearchField_TicketComment_Body",  false, false, true, false, false),
						new TypeData(SearchFields.Chat_Body, "Chat Body", "SearchField_Chat_Body",  false, false, false, true, false),
						new TypeData(SearchFields.ChatComment_Body, "Chat Comment Body", "SearchField_ChatComment_Body",  false, false, false, false, true)

					});
		}
		public static Dictionary<string, SearchFieldEntity> GetDictionaryByEnglishName()
		{
			var dict = new Dictionary<string, SearchFieldEntity>();
			foreach (SearchFieldEntity sf in GetAll())
			{
				// Assignment overwrites, so if two rows share an English name, the one GetAll
				// returns later wins.
				dict[sf.EnglishName] = sf;
			}
			return dict;
		}

		private static void CreateTypesFromList(List<TypeData> searchTypes)
		{
			var currentTypes = GetAll();
			var typesById = new Dictionary<int, SearchFieldEntity>();
			foreach (SearchFieldEntity et in currentTypes)
			{
				typesById[et.SearchFieldID] = et;
			}
			foreach (TypeData td in searchTypes)
			{
				if (!typesById.ContainsKey(td.SearchFieldID))
				{
					// A save that throws is swallowed, so one failing entry does not stop the
					// remaining entries from being tried.
					try
					{
						// Every record-kind flag, including IsChatCommentField, is copied onto the entity.
						var et = new SearchFieldEntity {SearchFieldID = td.SearchFieldID, DisplayName = td.DisplayName, EnglishName = td.EnglishName, isKBField = td.IsKBField, isTicketField = td.IsTicketField, isTicketCommentField = td.IsTicketCommentField, isChatField = td.IsChatField, isChatCommentField = td.IsChatCommentField};
						et.Save();
					}
					catch
					{
					}
				}
			}
		}
	}
}
