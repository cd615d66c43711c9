/*
 * Adds a 500-character cap on SearchText and a direct database increment of one log row's
 * ArticleViewCount to the generated entity.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;

namespace BridaNix.Data
{
	/// <summary>
	/// This object represents the properties and methods of a KbSearchLog.
	/// </summary>
	[Serializable]
	public class KbSearchLogEntity : KbSearchLogEntityBase
	{
		public new string SearchText
		{
			[DebuggerStepThrough()]
			get { return base.SearchText; }
			// Because this is declared with new rather than override, code in the base class, such
			// as FillRow, sets SearchText without this cap.
			[DebuggerStepThrough()]
			set { base.SearchText = (value.Length > 500 ? value.Substring(0, 500) : value); }
		}

	    public static void RegisterKBSearchResultClicked(int kbSearchResultID)
        {
            // Only the database row changes; entities already loaded in memory keep their old
            // ArticleViewCount until reloaded.
            string query = "update " + TableName + " set ArticleViewCount = ArticleViewCount + 1 where KBSearchLogID = @id";
            DataLayerShortcut.ExecuteNonQuery(query, new SqlParameter[] { new SqlParameter("@id", kbSearchResultID) });
        }
    }
}
