/*
 * Keeps running active counts per integer key: InsertOrAddToDict creates a zeroed entry the first
 * time it sees a key, then adds, so adding 2 then 3 for one key leaves 5.
 */
using System.Collections.Generic;

namespace BridaNix.Data.Caching
{
    public class ChatCountValues
    {
        public int Active { get; set; }

        public static void InsertOrAddToDict(Dictionary<int, ChatCountValues> dict, int key, int active)
        {
            ChatCountValues values;
            if (!dict.TryGetValue(key, out values))
            {
                values = new ChatCountValues();
                dict[key] = values;
            }

            values.Active += active;
        }
    }
}
