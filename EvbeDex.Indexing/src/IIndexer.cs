using System;

namespace EvbeDex.Indexing
{
    /// <summary>
    /// All indexers must implement this interface
    /// </summary>
    public interface IIndexer
    {
        /// <summary>
        /// If the indexer should not return for some time, then this value can be set.  If the current time is before this time, then this indexer will be skipped.
        /// </summary>
        DateTime? SuspendUntilUTC { get; set; }

        /// <summary>
        /// Returns an accurate count of all records currently in the index
        /// </summary>
        long Count { get; }

        /// <summary>
        /// This method is called on a regular basis to index more records.
        /// </summary>
        /// <returns>Returns true if records were updated, or false if no records needed to be updated.</returns>
        bool Next();
    }

}
