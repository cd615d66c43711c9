namespace EvbeDex.Common.TNEF
{
    /// <summary>
    /// One attachment taken from a TNEF stream.
    /// </summary>
    public class TnefAttachment
    {
        public TnefAttachment(byte[] data)
        {
            Data = data;
        }

        /// <summary>The attachment's content.</summary>
        public byte[] Data { get; private set; }
    }
}
