using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace EvbeDex.Common
{
    /// <summary>
    /// A dictionary that can be kept in view state or in an out-of-process session, which both
    /// serialize what they hold.
    /// </summary>
    [Serializable]
    public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public SerializableDictionary()
        {
        }

        protected SerializableDictionary(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
