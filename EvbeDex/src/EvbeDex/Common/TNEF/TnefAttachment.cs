namespace EvbeDex.Common.TNEF
{
    /// <summary>
    /// One attachment taken from a TNEF stream.
    /// </summary>
    public class TnefAttachment
    {
        public TnefAttachment(byte[] data, string fileName)
        {
            Data = data;
            FileName = fileName;
        }

        /// <summary>The attachment's content.</summary>
        public byte[] Data { get; private set; }

        /// <summary>The attachment's file name, as the TNEF stream gives it.</summary>
        public string FileName { get; private set; }
    }
}
