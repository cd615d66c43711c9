using System;
using System.Web;
using EvbeDex.Events;

namespace BridaNix.Data
{
    /// <summary>
    /// Filter for whos online
    /// </summary>
    public class WhosOnlineFilter : IComparable<WhosOnlineFilter>
    {
        /// <summary>
        /// Access the filter criteria of the filter.
        /// </summary>
        public string FilterCriteria { get; set; }

        /// <summary>
        /// Access the Global Unique ID string of the filter.
        /// </summary>
        public string FilterGUID { get; set; }

        /// <summary>
        /// Access the name of the filter.
        /// </summary>
        public string FilterName { get; set; }

        /// <summary>
        /// Access and change whether the filter is enabled or not enabled to run.
        /// </summary>
        public bool FilterEnabled { get; set; }

        /// <summary>
        /// Access the string of whether the filter is enabled or not.
        /// </summary>
        public string FilterEnabledString
        {
            get
            {
                // Returns display text rather than a bool for views that show the enabled state as
                // Yes or No.
                if (!FilterEnabled)
                    return GlobalStrings.No;
                else
                    return GlobalStrings.Yes;
            }
        }

        /// <summary>
        /// Access whether the filter is the default filter.
        /// </summary>
        public bool IsDefault { get; set; }

        /// <summary>
        /// Constructor of a new Whos Online Filter
        /// </summary>
        public WhosOnlineFilter() : base()
        {
            // The "N" format gives 32 hex digits with no hyphens, so every new filter gets its own
            // identifier.
            FilterGUID = Guid.NewGuid().ToString("N");
            FilterName = "";
            FilterEnabled = false;
            IsDefault = false;
            FilterCriteria = "";
        }

        /// <summary>
        /// Constructor of a new Whos Online Filter
        /// </summary>
        /// <param name="filterName">The name of the new filter</param>
        /// <param name="filterCriteria">The criteria of the new filter</param>
        /// <param name="filterEnabledIn">The enabled state of the new filter</param>
        public WhosOnlineFilter(String filterName, String filterCriteria, bool filterEnabledIn) : base()
        {
            FilterGUID = Guid.NewGuid().ToString("N");
            FilterName = filterName;
            // Criteria is never left null, while the name is kept as passed and may be null.
            FilterCriteria = filterCriteria ?? "";
            FilterEnabled = filterEnabledIn;
            IsDefault = false;
        }

        /// <summary>
        /// Gets whether another WhosOnlineFilter is less than (-1), equal to (0), or greater than (1) the current WhosOnlineFilter based on their FilterName
        /// </summary>
        /// <param name="other">The WhosOnlineFilter to compare to</param>
        /// <returns></returns>
        public int CompareTo(WhosOnlineFilter other)
        {
            // A null name sorts as an empty string, so it comes before any non-empty name; a null
            // other still throws.
            string filterName = FilterName ?? "";
            // Names starting with "@" are resource keys, so the translated text is compared
            // instead of the key; a key with no resource stays as written.
            if (filterName.StartsWith("@"))
                filterName = EvbeDex.Common.ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(filterName);
            string compareName = other.FilterName ?? "";
            if (compareName.StartsWith("@"))
                compareName = EvbeDex.Common.ResourceManager.GetGlobalResourceStringNoReplaceIfNotPresent(compareName);
            // Case is ignored, so "Main" and "main" compare equal and their order in a sort is not
            // fixed.
            return String.Compare(filterName, compareName, true);
        }
    }
}
