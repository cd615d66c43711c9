using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.ChatChannels;


namespace BridaNix.HelperClasses.Tracking
{
	/// <summary>
	/// Agent Read/Write lock singleton that provides tracking data storage/options
	/// </summary>
	public class AgentTrackingItemList
	{
        public enum SearchType
        {
            /// <summary> Retrieve all AgentTrackingItems </summary>
            All,
            /// <summary> Retrieve AgentTrackingItems that have receiving permissions </summary>
            Inner,
            /// <summary> Retrieve AgentTrackingItems that do not have receiving permissions </summary>
            Outer,
            /// <summary> Retrieve AgentTrackingItems that do not have receiving permissions but may be added to the chat channel (for most cases they are to be recieved) </summary>
            PermissibleOuter
        };
        		
		/// <summary>
		/// Creates the active agent list
		/// </summary>
		static AgentTrackingItemList()
		{
			// The field is readonly, so it can only be assigned here in the static constructor.
			if (AgentTrackingItemList.ActiveAgents == null)
				AgentTrackingItemList.ActiveAgents = new Dictionary<int,AgentTrackingItem>();
		}


        /// <summary>
        /// Retrieves all online and active agents; use for enumeration purpose only!
        /// Since this object is thread-locked for reading, do not spend a long time enumerating the list.
        /// </summary>
        public static List<AgentTrackingItem> GetCurrent()
        {
            return GetCurrent(SearchType.All, null, null);
        }
        /// <summary>
        /// Retrieves all online and active agents, *except* the user specified
        /// </summary>
        public static List<AgentTrackingItem> GetCurrent(UserEntity excludedUser)
        {
            return GetCurrent(SearchType.All, null, excludedUser);
        }

        /// <summary>
        /// Retrieves all online and active agents; use for enumeration purpose only!
        /// Since this object is thread-locked for reading, do not spend a long time enumerating the list.
        /// </summary>
        /// <param name="searchType">The TreeNodeType to search for (See: ChannelChatTreeNode.TreeNodeType)</param>
        /// <param name="channelID">The channel to check for membership/permissions on (pass null if searchType is not Inner or Outer)</param>
        public static List<AgentTrackingItem> GetCurrent(SearchType searchType, int? channelID)
        {
            return GetCurrent(searchType, channelID, null);
        }
        /// <summary>
        /// Retrieves all online and active agents; use for enumeration purpose only!
        /// Since this object is thread-locked for reading, do not spend a long time enumerating the list.
        /// </summary>
        /// <param name="searchType">The TreeNodeType to search for (See: ChannelChatTreeNode.TreeNodeType)</param>
        /// <param name="channelID">The channel to check for membership/permissions on (pass null if searchType is not Inner or Outer)</param>
        public static List<AgentTrackingItem> GetCurrent(SearchType searchType, int? channelID, UserEntity excludedUser)
        {
            List<AgentTrackingItem> returnList = new List<AgentTrackingItem>();

            try
            {
                // A timeout of -1 waits indefinitely for the reader lock.
                AgentTrackingItemList.updateThreadLock.AcquireReaderLock(-1);

                foreach (AgentTrackingItem ati in ActiveAgents.Values)
                {
                    if (excludedUser == null || ati.User.UserID != excludedUser.UserID)
                    {
                        if (searchType == SearchType.All)
                            returnList.Add(ati);
                        else
                        {
                            AgentChannelParticipation p = new AgentChannelParticipation();
                            // When a channelID is given, p is filled by TryGetParticipation but
                            // not used afterwards.
                            bool acceptsTo = !channelID.HasValue || (channelID.HasValue && ati.TryGetParticipation(channelID.Value, out p));
                            if (searchType == SearchType.Inner && acceptsTo)
                                returnList.Add(ati);
                            else if (searchType == SearchType.Outer && !acceptsTo)
                                returnList.Add(ati);
                            else if (searchType == SearchType.PermissibleOuter && !acceptsTo && channelID.HasValue && ChatChannelHelper.HasAccess(channelID.Value, ati.User.UserID))
                                returnList.Add(ati);
                        }
                    }
                }
            }
            finally
            {
                AgentTrackingItemList.updateThreadLock.ReleaseReaderLock();
            }

            return returnList;
        }
		/// <summary>
		/// Retrieves an agent
		/// </summary>
		public static AgentTrackingItem Get(int ID)
		{
			AgentTrackingItem returnValue = null;
			try
			{
				AgentTrackingItemList.updateThreadLock.AcquireReaderLock(-1);

				if (ActiveAgents.ContainsKey(ID))
					returnValue =  ActiveAgents[ID];
			}
			finally
			{
				AgentTrackingItemList.updateThreadLock.ReleaseReaderLock();
			}

			return returnValue;
		}
		/// <summary>
		/// Records a user as being an agent and adds them into the list
		/// </summary>
		public static void RecordUser(UserEntity agent)
		{
            int id = agent.UserID;
            DateTime now = DateTime.UtcNow;
			AgentTrackingItem ati = null;
			
			// The lookup and the assignment below both hold the writer lock.
			AgentTrackingItemList.updateThreadLock.AcquireWriterLock(-1);
			try
			{
			if (ActiveAgents.ContainsKey(id))
				ati = ActiveAgents[id];
			else
			{
				ati = new AgentTrackingItem(id);
                ati.FirstHitDateUTC = now;
			}

            ati.LastAsyncHitDateUTC = now;
            ati.User = agent;

			ActiveAgents[id] = ati;
			}
			finally
			{
				AgentTrackingItemList.updateThreadLock.ReleaseWriterLock();
			}
		}
        public static void Save(AgentTrackingItem agentTrackingItem)
        {
            AgentTrackingItemList.updateThreadLock.AcquireWriterLock(-1);
            // The entry is keyed by the item's user ID and replaces any existing entry.
            ActiveAgents[agentTrackingItem.User.UserID] = agentTrackingItem;
            AgentTrackingItemList.updateThreadLock.ReleaseWriterLock();
        }

        /// <summary>
        /// Removes agents from the list
        /// </summary>
        public static void RemoveList(List<int> IDs)
        {
            try
            {
                AgentTrackingItemList.updateThreadLock.AcquireWriterLock(-1);
                foreach (int ID in IDs)
                {
                    // Get takes a reader lock while this thread holds the writer lock, which
                    // ReaderWriterLock allows for the owning thread.
                    AgentTrackingItem ati = Get(ID);
                    if (ati != null)
                    {
                        if (ActiveAgents.ContainsKey(ID))
                            ActiveAgents.Remove(ID);
                    }
                }
            }
            catch{             }
            finally
            {
                AgentTrackingItemList.updateThreadLock.ReleaseWriterLock();
            }
        }
        /// <summary>
        /// Removes an agent from the list
        /// </summary>
        public static void Remove(int ID)
        {
            // A missing ID is a no-op and takes no writer lock.
            AgentTrackingItem ati = Get(ID);
            if (ati != null)
            {
                try
                {
                    AgentTrackingItemList.updateThreadLock.AcquireWriterLock(-1);
                    if (ActiveAgents.ContainsKey(ID))
                        ActiveAgents.Remove(ID);
                }
                catch { }
                finally
                {
                    AgentTrackingItemList.updateThreadLock.ReleaseWriterLock();
                }
            }
        }

        /// <summary>
		/// This dictionary keeps track of active agents on the server products with UserIDs (dead objects will be removed when they are no longer available or refreshed)
		/// </summary>
        private static readonly Dictionary<int, AgentTrackingItem> ActiveAgents;
        /// <summary>
        /// Thread lock
        /// </summary>
        private static readonly ReaderWriterLock updateThreadLock = new ReaderWriterLock();
	}
}
