/*
 * Adds to the broadcast message base class a public static method that deletes one message row by
 * its ID.
 */
using System;

namespace BridaNix.Data
{
    [Serializable]
    public class BroadcastMessageEntity : BroadcastMessageEntityBase
    {
        #region Custom Methods

        /// <summary>
        /// Deletes a broadcast message
        /// </summary>
        public static void DeleteBroadcastMessage(Int32 id)
        {
            BroadcastMessageEntity.Delete(id);
        }

        #endregion
    }
}
