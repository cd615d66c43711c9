using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using BridaNix.Data.SpecialQueries;
using BridaNix.Data.Utilities;

namespace BridaNix.Data
{
    /// <summary>
    /// Class which represents a chat comment entity in storage layer
    /// </summary>
    [Serializable]
    public class ChatCommentEntity : ChatCommentEntityBase
    {
        #region Public Methods

        /// <summary>
        /// Gets the count of items which are not indexed.
        /// </summary>
        /// <returns></returns>
        public static int CountOfNonIndexedItems()
        {
            // Rows whose IsIndexed is null are not counted, because a SQL comparison with null is
            // never true.
            string query = "select count(*) from " + TableName + " where IsIndexed = 0";
            return DataLayerShortcut.ExecuteScalar(query);
        }

        /// <summary>
        /// Gets the next non indexed.
        /// </summary>
        /// <param name="count">The count.</param>
        /// <returns></returns>
        public static List<ChatCommentEntity> GetNextNonIndexed(int count)
        {
            // There is no order by, so which rows fill the count is left to the database. The same
            // filter as CountOfNonIndexedItems keeps the two in step.
            string Query = QueryTools.Limit("select * from " + TableName + " where IsIndexed = 0", count);
            return GetListFromQuery(Query, new SqlParameter[0]);
        }

        //Added to manually load only the chat comments that belong to a chat
        public static List<ChatCommentEntity> GetForChat(int chatId)
        {
            // Sorted newest first by DateEnteredUTC. The chat id is passed as a parameter, not
            // concatenated.
            return GetListFromQuery("select * from " + TableName + " where ChatID = @chatId order by DateEnteredUTC desc", new SqlParameter[] { new SqlParameter("@chatId", chatId) });
        }

        /// <summary>
        /// Purges ChatComment the permanently from database.
        /// </summary>
        /// <param name="id"> The chat primary key.</param>
        /// 
        public static void PurgeFromDatabase(int id)
        {
            Delete(id);
        }
        #endregion
    }
}
