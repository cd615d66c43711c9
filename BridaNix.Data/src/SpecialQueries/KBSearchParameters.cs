/*
 * Holds a set of search filters, with each filter nullable, and keeps one instance per HTTP
 * session under a fixed session key. The LocalInstance getter creates and stores an empty instance
 * on first use, so the filters carry across requests within the same session. Outside a request
 * there is no session, so the getter returns null and the setter does nothing.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using EvbeDex.Common;
using EvbeDex.Data;

namespace BridaNix.Data.SpecialQueries
{
    /// <summary>
    /// Session state that is stored out of process needs serializable objects.
    /// </summary>
    [Serializable]
    public class KBSearchParameters
    {
        /// <summary>
        /// This fixed string is the session key under which LocalInstance stores the shared
        /// instance.
        /// </summary>
        private const string instanceguid = "CE21BC1A-41A2-4696-AAD5-D96C1BBBCD5A";
        public DateTime? DateCreatedEndUTC;
        public DateTime? DateCreatedStartUTC;
        public DateTime? DateModifiedEndUTC;
        public DateTime? DateModifiedStartUTC;
        public DateTime? DateReviewedEndUTC;
        public DateTime? DateReviewedStartUTC;
        public bool? IsDeleted;
        public bool? IsDraft;
        public bool? IsFlaggedForReview;
        public bool? IsPrivate;
        public int? KbCategoryID;
        public int? MaxResults;
        public string SearchString_StorageOnly;
        public string SearchStringTokenList;
        public int? StaleDays;
        public int? BrandID;
        
        /// <summary>
        /// Static Encapsulated instance of this object
        /// </summary>
        public static KBSearchParameters LocalInstance {
            get {
                // With no current request there is no session to read.
                if (HttpContext.Current == null) return null;
                KBSearchParameters searchparams;
                searchparams = HttpContext.Current.Session[instanceguid] as KBSearchParameters;
                // If the session entry is missing, or was set to null, the getter stores a fresh
                // empty instance, so later reads get that same object.
                if (searchparams == null) {
                    searchparams = new KBSearchParameters();

                    HttpContext.Current.Session[instanceguid] = searchparams;
                } 
                return searchparams;
            }
            set {
                // Assigning null removes the saved filters, and the next get then creates a new
                // empty instance.
                if (HttpContext.Current != null) {
                    HttpContext.Current.Session[instanceguid] = value;
                }
            }
        }
    }
}
