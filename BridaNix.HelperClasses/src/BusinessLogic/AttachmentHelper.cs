using System;
using System.IO;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Common.Text;

namespace BridaNix.HelperClasses.BusinessLogic
{
    public class AttachmentHelper
    {
        //Note: ALL occurances of this code in other places should link here
        /// <summary>
        /// Fixes problems in file names to be 
        /// 1. Length maximum of 60 characters
        /// 2. Cut on wildcard points
        /// 3. No invalid file chars, etc.
        /// </summary>
        /// <param name="filename">the file name to fix</param>
        /// <returns>filename</returns>
        public static string FixFilename(string filename)
        {
            // Remove any wildcard characters since it doesn't make sense to have a file with those
            int pointcut = filename.IndexOfAny("?*".ToCharArray());
            // Cuts only when the first wildcard is past index 1, so "report*.pdf" becomes
            // "report". A wildcard at index 0 or 1 is left for the replacement below.
            if (pointcut > 1) //Make sure to leave .cs files as valid
                filename = filename.Substring(0, pointcut);

            // Replace any invalid characters
            foreach (char c in Path.GetInvalidFileNameChars())
                filename = filename.Replace(c, '_');
            // These characters are replaced explicitly as well, so they are covered whatever the
            // platform reports as invalid.
            filename = filename.Replace("\\", "_").Replace("/", "_").Replace(":", "_").Replace("*", "_").Replace("?", "_").Replace("\"", "_").Replace("<", "_").Replace(">", "_").Replace("|", "_");

            // Ensure none over 60 characters
            if (filename.Length > 60)
            {
                // Example: a 70-character name ending in ".pdf" keeps its first 55 characters plus
                // ".pdf", 59 in all. An extension of 59 or more characters is dropped and the
                // first 59 characters are kept.
                var extension = Path.GetExtension(filename);
                if (extension.Length < 59)
                    filename = filename.Substring(0, 60 - (extension.Length + 1)) + extension;
                else
                    filename = filename.Substring(0, 59);
            }

            return filename;
        }

        /// <summary>
        /// Failures are reported, not thrown. crcVal stays 0 if the write fails before the checksum
        /// is read. length is read back from the file on disk and stays 0 if that read fails.
        /// </summary>
        public static void SaveAttachmentToDisk(string filePath, byte[] bytes, out int length, out uint crcVal)
        {
            crcVal = 0;
            length = 0;
            FileStream fileStream = null;
            CrcStream crcStream = null;
            try
            {
                fileStream = new FileStream(filePath, FileMode.Create);
                crcStream = new CrcStream(fileStream);
                crcStream.Write(bytes, 0, bytes.Length);
                crcVal = crcStream.WriteCrc;
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Failed to save an attachment", true, true);
            }
            finally
            {
                // The CRC stream is closed before the file stream it wraps.
                if (crcStream != null)
                    crcStream.Close();
                if (fileStream != null)
                    fileStream.Close();
            }

            try // to get the length of the file
            {
                FileInfo fileInfo = new FileInfo(filePath);
                length = (int)fileInfo.Length;
            }
            catch
            {
            }
        }
    }
}
