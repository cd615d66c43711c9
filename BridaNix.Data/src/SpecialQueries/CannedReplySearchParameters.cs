using System;
using System.Web;

namespace BridaNix.Data.SpecialQueries
{
    /// <summary>
    /// Defines the parameters available for a canned reply search query.
    /// </summary>
    /// <remarks>The main purpose for keeping this small collection of search values is to ensure that properties like Dates are null-able.</remarks>
    [Serializable]
    public class CannedReplySearchParameters
    {
        /// <summary>
        /// The session key for the shared instance, so each user session holds its own set of
        /// filters.
        /// </summary>
        private const string instanceguid = "6CE15DB3-BF18-4d1f-86BB-A5D457CC78C7";

        /// <summary>
        /// The CannedReplyCategoryID
        /// </summary>
        public int? CannedReplyCategoryID;
        public DateTime? DateCreatedEndUTC;
        public DateTime? DateCreatedStartUTC;
        public DateTime? DateModifiedEndUTC;
        public DateTime? DateModifiedStartUTC;
        public DateTime? DateReviewedEndUTC;
        public DateTime? DateReviewedStartUTC;
        public int? DepartmentID;
        public bool? IsDeleted;
        public bool? IsDraft;
        public bool? IsFlaggedForReview;
        public int? MaxResults;
        public string SearchString_StorageOnly;
        public string SearchStringTokenList;
        public int? StaleDays;
        public int? UserID;

        /// <summary>
        /// An instance of this search parameter class in the current context.
        /// </summary>
        public static CannedReplySearchParameters LocalInstance
        {
            get
            {
                // Outside a web request there is no session, so callers get null here and must
                // handle it.
                if (HttpContext.Current == null)
                    return null;

                CannedReplySearchParameters instance = HttpContext.Current.Session[CannedReplySearchParameters.instanceguid] as CannedReplySearchParameters;
                // The first read in a session creates an empty parameter set and stores it, so
                // later reads return that same object.
                if (instance == null)
                {
                    instance = new CannedReplySearchParameters();
                    HttpContext.Current.Session[CannedReplySearchParameters.instanceguid] = instance;
                }

                return instance;
            }
            set
            {
                // Outside a web request the assignment is silently dropped.
                if (HttpContext.Current != null)
                    HttpContext.Current.Session[CannedReplySearchParameters.instanceguid] = value;
            }
        }
    }
}
