/*
 * Holds one attachment's file name, path and integer size; note that the constructor takes the
 * path before the name.
 */
namespace BridaNix.HelperClasses
{
    public class AttachmentItem
    {
        public string fileName = "";
        public string filePath = "";
        public int size;

        public AttachmentItem(string filePath, string fileName, int size)
        {
            this.fileName = fileName;
            this.filePath = filePath;
            this.size = size;
        }

        #region Overrides

        public override string ToString()
        {
            // Prints name, then path, then size, each on its own line, with a newline after the
            // last one as well.
            return string.Format("{0}\n{1}\n{2}\n", this.fileName, this.filePath, this.size);
        }

        #endregion
    }
}
