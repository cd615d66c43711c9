 using System;
namespace BridaNix.MRS.Tickets
{
    /// <summary>
    /// Contains current search info, used to store context info on ticket pages.
    /// (Care should be taken since this can sneak in a "context" change unless this class is updated, generally this should be specific to the tickets page only.)
    /// </summary>
    [Serializable]
    public class SearchVars
    {
        /// <summary>
        /// The guid unique across all handlers
        /// </summary>
        private const string instanceguid = "E0838E87-4434-4a54-98C3-B34C138B8134";

        public int? BrandID;
        public int? DepartmentID;
        public int? GroupID;
        public bool? IsActive;
        public bool? IsDeleted;
        public bool? IsOpen;
        public bool? IsSpam;
        public TicketGridViewMode Mode;
        public int PageNumber;
        public string SearchString;
        public string SearchType;
        public int MaxResults = 50;
        public int? UserID;

        /// <summary>
        /// Constructor made this way for serialization support
        /// </summary>
        private SearchVars()
        {
            // Nothing needed
        }

        /// <summary>
        /// get the signleton instance
        /// </summary>
        public static SearchVars LocalInstance
        {
            get
            {
                SearchVars result;

                // One instance per session, stored under a fixed key; every ticket page in the
                // same session shares and mutates this object.
                result = System.Web.HttpContext.Current.Session[instanceguid] as SearchVars;
                // First access in a session creates and stores the instance; this requires
                // HttpContext.Current and a session to exist, otherwise the lookup throws.
                if (result == null)
                {
                    result = new SearchVars();
                    System.Web.HttpContext.Current.Session[instanceguid] = result;
                }
                return result;
            }
        }


        /// <summary>
        /// Indicates if the search results are being searched on.
        /// </summary>
        public bool IsSearching
        {
            // A null or empty search string counts as not searching, so clearing it in SetContext
            // also ends search mode.
            get { return !string.IsNullOrEmpty(SearchString); }
        }

        /// <summary>
        /// Determines if the newly passed values are the same context that 
        /// we are already at, and if so resets those values to null for the 
        /// different context.
        /// </summary>
        public void SetContext(int? BrandIDIn, int? DepartmentIDIn, int? GroupIDIn, int? UserIDIn, bool? IsOpenIn, bool? IsActiveIn, bool? IsDeletedIn, bool? IsSpamIn, TicketGridViewMode newMode)
        {
            // Determine if these are really new search parameters and if not, bail out.
            if (BrandIDIn == BrandID && DepartmentIDIn == DepartmentID && GroupIDIn == GroupID && UserIDIn == UserID && IsOpenIn == IsOpen && IsActiveIn == IsActive && Mode == newMode && IsDeletedIn == IsDeleted && IsSpamIn == IsSpam)
            {
                // Identical parameters keep the current search string, type, page and result size
                // intact.
                return;
            }

            BrandID = BrandIDIn;
            DepartmentID = DepartmentIDIn;
            GroupID = GroupIDIn;
            UserID = UserIDIn;
            IsOpen = IsOpenIn;
            IsActive = IsActiveIn;

            // New context set the search params to empty
            SearchString = null;
            SearchType = null;
            PageNumber = 0;
            MaxResults = 50;

            IsDeleted = IsDeletedIn;
            IsSpam = IsSpamIn;
            Mode = newMode;
        }
    }
}
