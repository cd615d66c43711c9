using System;
using System.Web;
using System.IO;
using System.Collections.Generic;
using BridaNix.Data;

namespace BridaNix.HelperClasses
{
    /// <summary>
    /// Builds unique attachment names under year-month folders and writes attachment streams to
    /// disk.
    /// </summary>
    public class AttachmentStore
    {
        public class AttachmentMoveProperties
        {
            public TicketAttachmentEntity NewAttachment;
            public string From;
            public string To;
        }

        /// <summary>
        /// Returns the absolute path to an attachment on disk.
        /// </summary>
        /// <param name="att"></param>
        /// <returns></returns>
        public static string GetFullPhysicalPathCurrent(TicketAttachmentEntity att)
        {
            return Path.Combine(MRS.HelperClasses.GlobalSettings.DynamicSiteInfo.AttachmentDirectory, att.FileNameOnDisk);
        }

        /// <summary>
        /// Generates a relative path to a new, unique attachment filename
        /// </summary>
        /// <param name="TicketID"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static string GetUniqueFilename(int TicketID, string filename)
        {
            return GetUniqueFilenameForTicket(TicketID, filename);
        }
 
        /// <summary>
        /// Attachments are now stored using year+month directories. This function returns a unique
        /// path for an attachment without the overhead of checking the db

        /// Generates a relative path to a new, unique attachment filename
        /// </summary>
        /// <param name="TicketID"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static string GetUniqueFilenameForTicket(int TicketID, string filename)
        {
            // The prefix encodes the ticket ID, so names from different tickets cannot collide
            // even with the same sequence number.
            string prefix = GetPrefix(TicketID);
            // Strips any client-supplied directory part, keeping only the bare file name.
            filename = Path.GetFileName(filename);
            string filenamenoext = Path.GetFileNameWithoutExtension(filename);
            string ext = Path.GetExtension(filename);
            // This keeps the path under 255 chars, which means consistent behavior on all file operations.  One was crashing when
            // it was over 255 chars.
            if (filenamenoext.Length > 80)
            {
                filename = filenamenoext.Substring(0, 80) + ext;
            }

            // UTC keeps the folder name independent of server time zone; e.g. March 2024 gives
            // "2024-3", with no zero padding.
            var now = DateTime.UtcNow;
            var appendDirectory = now.Year.ToString(System.Globalization.CultureInfo.InvariantCulture)
                                  + @"-"
                                  + now.Month.ToString(System.Globalization.CultureInfo.InvariantCulture);
            // Create the directory if it doesn't exist
            var di = new DirectoryInfo(Path.Combine(MRS.HelperClasses.GlobalSettings.DynamicSiteInfo.AttachmentDirectory, appendDirectory));
            // Creation failures are ignored; if the folder is still missing, GetFiles below throws
            // instead.
            try
            {
                if (!di.Exists)
                {
                    di.Create();
                }
            }
            catch
            {
            }

            // Optimization (40x). Get all the files first to minimize the overhead of the OS stat calls.
            var files = di.GetFiles($"{prefix}(*) {filename}");
            // Sequence numbers start at 1, so the first copy is "PREFIX(1) name.ext"; each clash
            // moves on to the next number.
            var seqno = 0;
            string newFilename;
            bool keeplooking;
            do
            {
                seqno++;
                keeplooking = false;
                newFilename = $"{prefix}({seqno}) {filename}";
                // See if the file exists
                foreach (var fExisting in files)
                {
                    // Only the snapshot taken above is checked, so a file created by another
                    // request after GetFiles is not seen.
                    if (fExisting.Exists && fExisting.Name == newFilename)
                    {
                        keeplooking = true;
                    }
                }
            }
            while (keeplooking);
            
            // The returned path is relative to the attachment directory and always uses a
            // backslash separator.
            return (appendDirectory + @"\") + newFilename;
        }


        // Returns a replyprefix like "xxxxxxx"
        private static string GetPrefix(long replyID)
        {
            var chars = new List<char>();
            while (replyID != 0)
            {
                char nextchar = "ABCDEFGHIJKLMNOPQRSTUVWXYZ012345"[(int)(replyID % 32)];
                chars.Add(nextchar);
                replyID = replyID / 32;
            }
            return new string(chars.ToArray());
        }

        /// <summary>
        /// Returns the path where a new attachment should be stored
        /// </summary>
        /// <param name="fileNameOnDisk"></param>
        public static string GetNewAttachmentPhysicalPath(string fileNameOnDisk)
        {
            return Path.Combine(MRS.HelperClasses.GlobalSettings.DynamicSiteInfo.AttachmentDirectory, fileNameOnDisk);
        }

        /// <summary>
        /// Saves a new attachment to the path specified.
        /// </summary>
        /// <param name="fileNameOnDisk"></param>
        /// <param name="stm"></param>
        public static void SaveAttachment(string fileNameOnDisk, Stream stm)
        {
            var fullPath = GetNewAttachmentPhysicalPath(fileNameOnDisk);
            var fileStream = new FileStream(fullPath, FileMode.Create);

            var buff = new byte[8192];
            stm.Seek(0, SeekOrigin.Begin);
            int bc;
            while ((bc = stm.Read(buff, 0, buff.Length)) > 0)
            {
                fileStream.Write(buff, 0, bc);
            }
            fileStream.Close();
        }

    }
}
