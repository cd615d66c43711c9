/*
 * Holds one set of ticket search filters, where a null filter means the filter is unset, and keeps
 * a per-session copy of it in ASP.NET session state.
 */
using System.Collections.Generic;
using System;
using System.Web;
using BridaNix.Data.Utilities;

namespace BridaNix.Data.SpecialQueries
{
    [Serializable]
    public class TicketSearchParameters
    {
        /// <summary>
        /// Session key under which LocalInstance stores the object.
        /// </summary>
        private const string  instanceguid = "C21DD7D6-A436-45df-93F1-AAB95C62160F";

        public int? BrandID;
        public int? DepartmentID;
        public string EmailAddress;
        public int? GroupID;
        public bool? HasResolution;
        public bool? IsActive;
        public bool? IsDeleted;
        public bool? IsOpen;
        public bool? IsSpam;
        public int? MaxResults;
        public int? Priority;
        public string SearchString_StorageOnly;
        public string SearchStringTokenList;
        public string SortOrder;
        public string TicketNumber;
        public int? UserID;

        public Dictionary<int, string> CustomFields = new Dictionary<int, string>();
        public DateTime? DateEndUTC = DateTimeProxy.UtcNow;
        /// <summary>
        /// Both defaults are taken when the object is created: the window ends now and starts three
        /// months earlier, in UTC from DateTimeProxy.UtcNow.
        /// </summary>
        public DateTime? DateStartUTC = DateTimeProxy.UtcNow.AddMonths(-3);

        public static TicketSearchParameters LocalInstance
        {
            get
            {
                // Outside an HTTP request there is no session, so the getter returns null and the
                // setter does nothing.
                if (HttpContext.Current == null)
                    return null;

                TicketSearchParameters instance = HttpContext.Current.Session[instanceguid] as TicketSearchParameters;
                // Created on first read and stored in the session, so later reads in the same
                // session get the same object; setting null makes the next read create a fresh
                // one.
                if (instance == null)
                {
                    instance = new TicketSearchParameters();
                    HttpContext.Current.Session[instanceguid] = instance;
                }

                return instance;
            }
            set
            {
                if (HttpContext.Current != null)
                    HttpContext.Current.Session[instanceguid] = value;
            }
        }
    }
}
