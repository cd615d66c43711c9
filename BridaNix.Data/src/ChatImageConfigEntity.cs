namespace BridaNix.Data
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Serializable so instances can be serialized; the subclass adds no fields beyond those of the
    /// base.
    /// </summary>
    [Serializable]
    public class ChatImageConfigEntity : ChatImageConfigEntityBase
    {
        /// <summary>
        /// Deletes a ChatImageConfigEntity
        /// </summary>
        /// <param name="id"></param>
        public new static void Delete(System.Int32 id)
        {
            // Forwards to the base Delete, which this method hides via "new" rather than
            // overrides.
            ChatImageConfigEntityBase.Delete(id);
        }
    } // End Class
} // end namespace
