/*
 * Holds one set of optional news-item search filters for each web session. LocalInstance reads and
 * writes it under a fixed session key. The first read in a session creates and stores an empty
 * instance. Outside an HTTP request the getter returns null and the setter does nothing.
 */
using System;
using System.Data.SqlClient;

namespace BridaNix.Data.SpecialQueries
{
    [Serializable]
    public class NewsItemSearchParameters
    {
        /// <summary>
        /// Used only as the session key for the stored instance.
        /// </summary>
        private const string instanceguid = "C4B9E3E0-EDD6-431c-A914-4CA2A77DBD74";

        public static NewsItemSearchParameters LocalInstance
        {
            get
            {
                var p = System.Web.HttpContext.Current;
                if (p == null)
                    return null;

                var item = p.Session[instanceguid] as NewsItemSearchParameters;
                // A missing entry, or one of another type, is replaced with a fresh empty
                // instance.
                if (item == null)
                {
                    item = new NewsItemSearchParameters();
                    p.Session[instanceguid] = item;
                }
                return item;
            }
            set
            {
                var p = System.Web.HttpContext.Current;
                // Storing null is allowed; the next get then creates a new empty instance.
                if (p != null)
                    p.Session[instanceguid] = value;
            }
        }

        public DateTime? EventDateEndUTC, EventDateStartUTC;
        public bool? IsDeleted;
        public bool? IsDraft;
        public bool? IsFlaggedForReview;
        public bool? IsPrivate;
        public int? MaxResults;
        public string SearchString_StorageOnly;
        public string SearchStringTokenList;
        public int? BrandId;
    }
}
