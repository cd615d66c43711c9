/*
 * Bulk operations over a list of chat IDs: one removes those chats' rows from the
 * search-token-per-chat table, the other sets IsIndexed = 1 on the matching rows of the chat
 * table. Both use GetSet to join the IDs with commas and place the result in an IN clause. Both
 * return early on an empty list, since "in ()" is not valid SQL.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Microsoft.ApplicationBlocks.Data;
using System.Data.SqlClient;

namespace BridaNix.Data
{
    /// <summary>
    /// Custom source
    /// </summary>
    [Serializable]
    public class SearchTokenInChatEntity : SearchTokenInChatEntityBase
    {

        private static string GetSet(List<int> ids)
        {
            StringBuilder sb = new StringBuilder();
            foreach (int i in ids)
            {
                // A comma goes in only before the second and later IDs, so [3, 7, 9] becomes
                // "3,7,9".
                if (sb.Length > 0)
                    sb.Append(",");
                sb.Append(i.ToString());
            }
            return sb.ToString();
        }

        public static void DeleteForChatIDs(List<int> chatIDs)
        {
            if (chatIDs.Count == 0)
                return;
            DataLayerShortcut.ExecuteNonQuery(string.Format("delete from " + TableName + " where ChatID in ({0})", GetSet(chatIDs)));
        }

        public static void SetChatsToIndexed(List<int> chatIDs)
        {
            if (chatIDs.Count == 0)
                return;
            DataLayerShortcut.ExecuteNonQuery(string.Format("update " + ChatEntityBase.TableName + " set IsIndexed = 1 where ChatID in ({0})", GetSet(chatIDs)));
        }
    }
}
