/*
 * Holds process-wide database settings. The connection string and name prefix are read and written
 * under one shared ReaderWriterLock, so many readers can proceed at once while a writer holds the
 * lock alone.
 */
using System;
using System.Threading;

namespace BridaNix.Data
{
    public static class Constants
    {
        private static readonly ReaderWriterLock locker = new ReaderWriterLock();
        #region Public Static Properties
        /// <summary>
        /// SQL Server's max date for a datetime
        /// </summary> 
        public static readonly DateTime SqlMaxTime = new DateTime(9999, 12, 31, 23, 59, 59);

        /// <summary>
        /// SQL Server's minimum date for a datetime
        /// </summary> 
        public static readonly DateTime SqlMinTime = new DateTime(1753, 1, 1);
        #endregion

        #region Static Properties linked to locked vars

        /// <summary>
        /// Prefix used until DBPrefix is assigned.
        /// </summary>
        private static string _DBPrefix = "st_";

        public static string SqlConString
        {
            get
            {
                try
                {
                    // A timeout of -1 waits without limit; the finally block releases the reader
                    // lock after the value to return has been read.
                    locker.AcquireReaderLock(-1);
                    return _SqlConString;
                }
                finally
                {
                    locker.ReleaseReaderLock();
                }
            }
            set
            {
                try
                {
                    // The writer waits until no reader holds the lock, then holds it alone until
                    // the finally block releases it.
                    locker.AcquireWriterLock(-1);
                    _SqlConString = value;
                }
                finally
                {
                    locker.ReleaseWriterLock();
                }
            }
        }

        public static string DBPrefix
        {
            get
            {
                try
                {
                    locker.AcquireReaderLock(-1);
                    return _DBPrefix;
                }
                finally
                {
                    locker.ReleaseReaderLock();
                }
            }
            set
            {
                try
                {
                    locker.AcquireWriterLock(-1);
                    _DBPrefix = value;
                }
                finally
                {
                    locker.ReleaseWriterLock();
                }
            }
        }
        #endregion
        #region Constant Variables

        /// <summary>
        /// Empty until SqlConString is assigned.
        /// </summary>
        private static string _SqlConString = string.Empty;

        #endregion
    }
}
