/*
 * Runs bulk statements over a list of article ids. One statement deletes every token row for those
 * articles, and the other marks the articles as indexed. Each builds a single SQL IN list from the
 * ids.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;

namespace BridaNix.Data
{
	/// <summary>
	/// Class is an extension of the base and can be customized as necessary... not used in any shortcut methods
	/// </summary>
	[Serializable]
	public class SearchTokenInKBArticleEntity : SearchTokenInKBArticleEntityBase
	{
		/// <summary>
		/// Joins the ids with commas and no spaces, so [3, 7, 12] becomes "3,7,12".
		/// </summary>
		private static string GetSet(List<int> ids)
		{
			StringBuilder sb = new StringBuilder();
			foreach (int id in ids)
			{
				if (sb.Length > 0)
					sb.Append(",");
				sb.Append(id.ToString());
			}
			return sb.ToString();
		}

		public static void DeleteForKbArticleIDs(List<int> ids)
		{
			SqlParameter[] parms = new SqlParameter[] {};

			// An empty list returns before any SQL runs, because "in ()" is not a valid SQL list.
			if (ids.Count == 0)
				return;
			DataLayerShortcut.ExecuteNonQuery(string.Format("delete from " + TableName + " where ArticleID in ({0})", GetSet(ids)), parms);
		}

		public static void SetArticlesToIndexed(List<int> ids)
		{
			SqlParameter[] parms = new SqlParameter[] { };
			if (ids.Count == 0)
				return;
			DataLayerShortcut.ExecuteNonQuery(string.Format("update " + KbArticleEntityBase.TableName + " set IsIndexed=1 where KbArticleID in ({0})", GetSet(ids)), parms);
		}
	}
}
