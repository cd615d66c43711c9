using System.Collections.Generic;
using System.Linq;
using EvbeDex.Web;

namespace BridaNix.Data.Caching
{
    /// <summary>
    /// Caching engine for the ChatChannelEntity
    /// </summary>
    public static class ChatChannelCache
    {
        /// <summary>
        /// The cache key for this object
        /// </summary>
        private const string cachekey = "Data.Caching.ChatChannelCache";


        /// <summary>
        /// Clears all items from the cache that are of this type
        /// </summary>
        public static void Clear()
        {
            // Clears every cache entry whose key starts with this prefix, so any derived keys are
            // removed along with the main list.
            CacheObject.ClearStartingWith(cachekey);
        }

       
        /// <summary>
        /// Gets a dictionary of all ChatChannels
        /// </summary>
        /// <returns>A dictionary of ChatChannels</returns>
        public static Dictionary<int, ChatChannelEntity> GetDictionary()
        {
            Dictionary<int, ChatChannelEntity> dictionary = new Dictionary<int, ChatChannelEntity>();
            // If two channels share an ID, the later one in the list replaces the earlier one
            // without throwing.
            foreach (ChatChannelEntity qe in GetAll())
                dictionary[qe.ChatChannelID] = qe;
            return dictionary;
        }

        /// <summary>
        /// Gets a list of all ChatChannels
        /// </summary>
        /// <returns>A list of ChatChannels</returns>
        public static List<ChatChannelEntity> GetAll()
        {
            // The cached list itself is returned, so callers that change it change the shared
            // cache until it expires after 300 seconds.
            List<ChatChannelEntity> channels = CacheObject.Get(cachekey) as List<ChatChannelEntity>;
            if (channels == null)
            {
                channels = ChatChannelEntity.GetAll();
                CacheObject.Add(cachekey, channels, 300);
            }
            return channels;
        }

        /// <summary>
        /// Gets all active short lived channels
        /// </summary>
        /// <returns>A list of all active short lived channels</returns>
        public static List<ChatChannelEntity> GetAllActiveShortLived()
        {
            // Disabled, inactive or deleted channels are all left out; only short-lived channels
            // are returned.
            return GetAll().Where(p => !p.IsDeleted && !p.IsInactive && p.IsEnabled && p.IsShortLivedChannel).ToList();
        }

        /// <summary>
        /// Gets all inactive short lived channels
        /// </summary>
        /// <param name="userID">Pass in the userID if the agent list is being used</param>
        /// <returns>A list of all inactive short lived channels</returns>
        public static List<ChatChannelEntity> GetAllInactiveShortLived(int? userID)
        {
            List<ChatChannelEntity> inactiveChannels = new List<ChatChannelEntity>();
            List<ChatChannelEntity> allInactiveChannels = GetAll().Where(p => p.IsInactive && !p.IsDeleted && p.IsShortLivedChannel).ToList();

            // With a userID, a channel is kept only if that user logged a ChatChannel_Left
            // event on it; without one, every inactive channel is returned.
            if (userID != null)
            {
                foreach (ChatChannelEntity channel in allInactiveChannels)
                {
                    // The event log is fetched once per channel, so this costs one lookup per
                    // inactive short-lived channel.
                    foreach (ChatChannelEventLogEntity chatEvent in ChatChannelEventLogEntity.GetByChatChannelID(channel.ChatChannelID))
                    {
                        if (chatEvent.UserIDTakingAction != null)
                        {
                            if (chatEvent.UserIDTakingAction.Value.Equals(userID.Value) && chatEvent.EventTypeID == (int)EventTypeEntity.EventTypes.ChatChannel_Left)
                            {
                                inactiveChannels.Add(channel);
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                inactiveChannels = allInactiveChannels;
            }

            return inactiveChannels;
        }

        /// <summary>
        /// Gets all delete short lived channels
        /// </summary>
        /// <returns>A list of all deleted short lived channels</returns>
        public static List<ChatChannelEntity> GetAllDeletedShortLived()
        {
            return GetAll().Where(p => p.IsDeleted && p.IsShortLivedChannel).ToList();
        }

        /// <summary>
        /// Gets all persistent chat channels where IsInactive = false and IsDeleted = false
        /// </summary>
        /// <param name="includeEnabled">true to include enabled, false to include non-enabled, null to return all</param>
        /// <returns>a list of chat channels</returns>
        public static List<ChatChannelEntity> GetAllPersistent(bool? includeEnabled)
        {
            IEnumerable<ChatChannelEntity> channels = GetAll().Where(p => !p.IsInactive && !p.IsDeleted && !p.IsShortLivedChannel);

            if (includeEnabled != null)
            {
                // includeEnabled true keeps enabled channels, false keeps only disabled ones, and
                // null applies no filter.
                channels = includeEnabled.Value == true ? channels.Where(p => p.IsEnabled) : channels.Where(p => !p.IsEnabled);
            }

            return channels.ToList();
        }

        /// <summary>
        /// Returns short lived channels where the defunct userID is present
        /// </summary>
        /// <param name="userID">The defunct userID</param>
        /// <returns>A list of short lived channel entities</returns>
        public static List<ChatChannelEntity> GetShortLivedByUserID(int userID)
        {
            return GetShortLivedByUserID(userID, null);
        }

        /// <summary>
        /// Returns short lived channels where the defunct userID is present and agent ID if passed in
        /// </summary>
        /// <param name="userID">The defunct userID</param>
        /// <param name="agentID">The user ID of agent that made the channel inactive</param>
        /// <returns>A list of short lived channel entities</returns>
        public static List<ChatChannelEntity> GetShortLivedByUserID(int userID, int? agentID)
        {
            List<ChatChannelEntity> channelQuery = new List<ChatChannelEntity>();
            // Only enabled, non-deleted short-lived channels are scanned; inactive ones are not
            // filtered out here.
            foreach (ChatChannelEntity channel in GetAll().Where(p => !p.IsDeleted && p.IsEnabled && p.IsShortLivedChannel).ToList())
            {
                List<ChatChannelEventLogEntity> chatEvents = ChatChannelEventLogEntity.GetByChatChannelID(channel.ChatChannelID);
                bool userCondition = false;
                bool agentCondition = false;
                foreach (ChatChannelEventLogEntity chatEvent in chatEvents)
                {
                    if (chatEvent.UserIDTakingAction != null)
                    {
                        if (chatEvent.UserIDTakingAction.Value.Equals(userID) && chatEvent.EventTypeID == (int)EventTypeEntity.EventTypes.ChatChannel_Left)
                            userCondition = true;
                    }

                    // With no agentID, a channel is added as soon as the user condition holds;
                    // with one, both conditions must hold for the same channel.
                    if (agentID != null)
                    {
                        if (chatEvent.UserIDTakingAction != null)
                        {
                            if (chatEvent.UserIDTakingAction.Value.Equals(agentID.Value) && chatEvent.EventTypeID == (int)EventTypeEntity.EventTypes.ChatChannel_Left)
                                agentCondition = true;
                        }
                    }
                    else
                    {
                        if (userCondition)
                        {
                            channelQuery.Add(channel);
                            break;
                        }
                    }

                    if (userCondition)
                    {
                        if (agentCondition)
                        {
                            channelQuery.Add(channel);
                            break;
                        }
                    }
                }
            }
            
            return channelQuery;
        }

        /// <summary>
        /// Gets all deleted persistent chat channels
        /// </summary>
        /// <param name="includeEnabled">true to include enabled, false to include non-enabled, null to return all</param>
        /// <returns>a list of chat channels</returns>
        public static List<ChatChannelEntity> GetAllDeletedPersistent(bool? includeEnabled)
        {
            IEnumerable<ChatChannelEntity> channels = GetAll().Where(p => p.IsDeleted && !p.IsShortLivedChannel);

            if (includeEnabled != null)
            {
                channels = includeEnabled.Value == true ? channels.Where(p => p.IsEnabled) : channels.Where(p => !p.IsEnabled);
            }

            return channels.ToList();
        }


        /// <summary>
        /// Gets a single channel from its id
        /// </summary>
        /// <param name="id">The id to search on</param>
        /// <returns>The object found, or null if not found</returns>
        public static ChatChannelEntity Get(int id)
        {
            // Builds a full dictionary on each call and returns null for an unknown ID.
            return GetDictionary().GetValueOrDefault(id);
        }
    }
}
