/*
 * Lazily loads each agent's AFK flag into one shared static dictionary with double-checked
 * locking; invalidating nulls the field so the next read reloads it.
 */
using System.Collections.Generic;

namespace BridaNix.Data.Caching
{
    public class AFKStatusCache
    {
        private static Dictionary<int, bool> AllAFKStatuses = null;
        private static readonly object AFKStatusLocker = new object();

        public static void InvalidateAFKStatuses()
        {
            lock (AFKStatusLocker)
                AllAFKStatuses = null;
        }

        public static Dictionary<int, bool> GetAFKStatuses()
        {
            // Read the field once into a local so a concurrent invalidation cannot make the
            // returned value null.
            Dictionary<int, bool> ret = AllAFKStatuses;
            if (ret != null)
                return ret;

            lock (AFKStatusLocker)
            {
                if (AllAFKStatuses == null)
                    AllAFKStatuses = UserSettingEntity.GetBoolSettingForAllAgents(UserSettingEntity.Keys.AFK, false);
                ret = AllAFKStatuses;
            }
            return ret;
        }
    }


}
