/*
 * Keeps in-memory counts of open tickets, split into active and waiting, for each brand,
 * department, group and user combination, and answers count queries from them. A single shared
 * instance is built and loaded from the database on first access, and again on any access more
 * than a minute after the last load. Between loads, UpdateTicket and RemoveTicket edit the
 * per-ticket map and recompute the buckets. Every recompute starts from fresh zeroed buckets built
 * from the user-group, brand and group caches, then adds each tracked ticket to the bucket whose
 * key matches it. The static locker serializes loading, ticket edits and recomputes, while query
 * methods read whatever Items list is current.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using BridaNix.Data.SpecialQueries;

namespace BridaNix.Data.Caching
{
    /// <summary>
    /// Pair of running totals returned by the count queries; both start at zero.
    /// </summary>
    public class TicketCountValues
    {
        public int Active { get; set; }
        public int Waiting { get; set; }

        /// <summary>
        /// Example: Active 4 and Waiting 2 give 6 when includeWaiting is true and 4 when it is
        /// false.
        /// </summary>
        public int Total(bool includeWaiting)
        {
            return Active + (includeWaiting ? Waiting : 0);
        }

        /// <summary>
        /// Creates a zeroed entry the first time a key is seen, so repeated calls with one key
        /// accumulate: (key 5, 1, 0) then (key 5, 2, 3) leaves key 5 at Active 3, Waiting 3.
        /// </summary>
        public static void InsertOrAddToDict(Dictionary<int, TicketCountValues> dict, int key, int active, int waiting)
        {
            TicketCountValues val;
            if (!dict.TryGetValue(key, out val))
            {
                val = new TicketCountValues();
                dict[key] = val;
            }
            val.Active += active;
            val.Waiting += waiting;
        }
    }

    public class TicketCountCache
    {
        #region static vars / refresh

        private static readonly object locker = new object();

        /// <summary>
        /// Replaced with a new object on every full reload, so callers holding an older reference
        /// keep reading the counts that object had.
        /// </summary>
        private static TicketCountCache _Instance = null;

        /// <summary>
        /// Set one minute after each full reload; the next access after that time starts another.
        /// </summary>
        protected static DateTime NextFullUpdate = DateTime.MinValue;

        public static TicketCountCache Instance
        {
            [System.Diagnostics.DebuggerStepThrough]
            get
            {
                // Checked once outside the lock so normal access does not lock, and again inside
                // it so threads that queued on the lock do not each reload after the first one
                // has.
                if (_Instance == null || DateTime.UtcNow > NextFullUpdate)
                {
                    lock (locker)
                    {
                        if (_Instance == null || DateTime.UtcNow > NextFullUpdate)
                        {
                            // The fresh instance has an empty Items list, so RecalculateItems has
                            // no earlier items to carry LastUpdated from during a full reload.
                            _Instance = new TicketCountCache();
                            _Instance.RefreshAll();
                            NextFullUpdate = DateTime.UtcNow.AddMinutes(1);
                        }
                    }
                }
                return _Instance;
            }
        }

        #endregion

        #region instance vars

        /// <summary>
        /// Bucket list rebuilt by RecalculateItems and replaced as a whole rather than edited, so a
        /// list already published is not changed by this class afterwards.
        /// </summary>
        protected List<TicketCountCacheItem> Items = new List<TicketCountCacheItem>();

        #endregion

        #region Query Functions

        /// <summary>
        /// consider this a PRIVATE constructor, outside this class, used ONLY for new TicketCountCache()
        /// </summary>
        private TicketCountCache()
        {

        }
        public List<TicketCountCacheItem> GetAll()
        {
            // Returns a new list holding the same item objects: adding or removing entries leaves
            // the cache alone, but the items themselves are shared.
            return new List<TicketCountCacheItem>(Items);
        }
        public List<TicketCountCacheItem> GetByDepartment(int d)
        {
            var ret = new List<TicketCountCacheItem>();
            foreach (var item in Items)
                if (item.DepartmentID == d)
                    ret.Add(item);
            return ret;
        }
        public List<TicketCountCacheItem> GetByGroup(int g)
        {
            var ret = new List<TicketCountCacheItem>();
            foreach (var item in Items)
                if (item.GroupID == g)
                    ret.Add(item);
            return ret;
        }
        public List<TicketCountCacheItem> GetByUser(int u)
        {
            var ret = new List<TicketCountCacheItem>();
            foreach (var item in Items)
                if (item.UserID == u)
                    ret.Add(item);
            return ret;
        }
        /// <summary>
        /// Returns the first bucket matching both IDs, or null when the user has no bucket in that
        /// group.
        /// </summary>
        public TicketCountCacheItem GetByGroupAndUser(int g, int u)
        {
            foreach (var item in Items)
                if (item.UserID == u && item.GroupID == g)
                    return item;
            return null;
        }

        /// <summary>
        /// Sums buckets per user ID and leaves out the per-brand buckets that use the internal
        /// unassigned department and group. The single totals and per-key sums below apply the same
        /// exclusion, except GetCountsForBrands.
        /// </summary>
        public Dictionary<int, TicketCountValues> GetCountsForUsers()
        {
            Dictionary<int, TicketCountValues> ret = new Dictionary<int, TicketCountValues>();
            foreach (var item in Items)
                if (item.DepartmentID != DepartmentEntity.Department_InternalUnassigned && item.GroupID != GroupEntity.Group_InternalUnassigned)
                    TicketCountValues.InsertOrAddToDict(ret, item.UserID, item.ActiveTickets, item.WaitingTickets);
            return ret;
        }

        public TicketCountValues GetCountForUser(int userID)
        {
            TicketCountValues ret = new TicketCountValues();
            foreach (var item in Items)
                if (item.DepartmentID != DepartmentEntity.Department_InternalUnassigned && item.GroupID != GroupEntity.Group_InternalUnassigned && userID == item.UserID)
                {
                    ret.Active += item.ActiveTickets;
                    ret.Waiting += item.WaitingTickets;
                }
            return ret;
        }

        public TicketCountValues GetCountForBrand(int brandId)
        {
            TicketCountValues ret = new TicketCountValues();
            foreach (var item in Items)
                if (item.BrandID == brandId && item.DepartmentID != DepartmentEntity.Department_InternalUnassigned && item.GroupID != GroupEntity.Group_InternalUnassigned)
                {
                    ret.Active += item.ActiveTickets;
                    ret.Waiting += item.WaitingTickets;
                }
            return ret;
        }
        public TicketCountValues GetCountForDepartment(int deptID)
        {
            TicketCountValues ret = new TicketCountValues();
            foreach (var item in Items)
                if (item.DepartmentID != DepartmentEntity.Department_InternalUnassigned && item.GroupID != GroupEntity.Group_InternalUnassigned && deptID == item.DepartmentID)
                {
                    ret.Active += item.ActiveTickets;
                    ret.Waiting += item.WaitingTickets;
                }
            return ret;
        }
        public TicketCountValues GetCountForGroup(int groupID)
        {
            TicketCountValues ret = new TicketCountValues();
            foreach (var item in Items)
                if (item.DepartmentID != DepartmentEntity.Department_InternalUnassigned && item.GroupID != GroupEntity.Group_InternalUnassigned && groupID == item.GroupID)
                {
                    ret.Active += item.ActiveTickets;
                    ret.Waiting += item.WaitingTickets;
                }
            return ret;
        }
        public Dictionary<int, TicketCountValues> GetCountsForDepartments()
        {
            Dictionary<int, TicketCountValues> ret = new Dictionary<int, TicketCountValues>();
            foreach (var item in Items)
                if (item.DepartmentID != DepartmentEntity.Department_InternalUnassigned && item.GroupID != GroupEntity.Group_InternalUnassigned)
                    TicketCountValues.InsertOrAddToDict(ret, item.DepartmentID, item.ActiveTickets, item.WaitingTickets);
            return ret;
        }
        /// <summary>
        /// Groups every bucket by BrandID with no exclusion, so each brand's sum includes its
        /// unassigned-queue bucket.
        /// </summary>
        public Dictionary<int, TicketCountValues> GetCountsForBrands(int brandId)
        {
            Dictionary<int, TicketCountValues> ret = new Dictionary<int, TicketCountValues>();
            foreach (var item in Items)
                TicketCountValues.InsertOrAddToDict(ret,item.BrandID, item.ActiveTickets, item.WaitingTickets);
            return ret;
        }

        public Dictionary<int, TicketCountValues> GetCountsForGroups()
        {
            Dictionary<int, TicketCountValues> ret = new Dictionary<int, TicketCountValues>();
            foreach (var item in Items)
                if (item.DepartmentID != DepartmentEntity.Department_InternalUnassigned && item.GroupID != GroupEntity.Group_InternalUnassigned)
                    TicketCountValues.InsertOrAddToDict(ret, item.GroupID, item.ActiveTickets, item.WaitingTickets);
            return ret;
        }

        public TicketCountValues GetCountTotal()
        {
            TicketCountValues ret = new TicketCountValues();
            foreach (var item in Items)
                if (item.DepartmentID != DepartmentEntity.Department_InternalUnassigned && item.GroupID != GroupEntity.Group_InternalUnassigned)
                {
                    ret.Active += item.ActiveTickets;
                    ret.Waiting += item.WaitingTickets;
                }
            return ret;
        }

        public void RefreshAll()
        {
            QueryCounts();
        }

        #endregion

        #region query tickets functions


        /// <summary>
        /// Where one open ticket currently sits and whether it counts as active or waiting.
        /// </summary>
        protected class TargetInfo
        {
            public int DepartmentID;
            public int GroupID;
            public int UserID;
            public int BrandID;
            public bool IsActive;
        }

        /// <summary>
        /// Keyed by ticket number, so each ticket is counted at most once however often it is
        /// loaded or updated.
        /// </summary>
        protected Dictionary<int, TargetInfo> SubItems = new Dictionary<int, TargetInfo>();

        private void QueryCounts()
        {
            // Monitor locks are reentrant, so taking locker here still works when the call comes
            // from Instance, which already holds it.
            lock (locker)
            {
                // Emptied before the reload so tickets that are no longer open, or are now
                // deleted, drop out.
                SubItems.Clear();

                // Selects every open, non-deleted ticket with its brand, reached through its
                // department, and whether its status is active. The inner joins leave out tickets
                // whose status, department or brand row is missing.
                string sql = string.Format(@"
                    select B.BrandID, T.DepartmentID, T.GroupID, T.UserID, T.TicketID, TS.IsActive
					from {0} T 
					inner join {1} TS on T.TicketStatusID = TS.TicketStatusID
					inner join {2} D on T.DepartmentID = D.DepartmentID
					inner join {3} B on D.BrandID = B.BrandID
					where TS.IsOpen = 1 and T.IsDeleted = 0", TicketEntity.TableName, TicketStatusEntity.TableName, DepartmentEntity.TableName, BrandEntity.TableName);
                // QueryFunc records the returned rows into SubItems; the recompute that follows
                // turns them into buckets.
                QueryRunner.ExecuteReader(QueryFunc, null, sql, new SqlParameter[0]);
                RecalculateItems();
            }
        }

        /// <summary>
        /// Stores the reader's current row as a TargetInfo under its ticket number.
        /// </summary>
        private void QueryFunc(System.Data.IDataReader reader, object otherdata)
        {
            {
                // Any read error drops only this row, so one bad row does not abort the load.
                try
                {
                    int tn = reader.ReadInt32("TicketID", 0);
                    // A zero ticket number is skipped rather than stored under key 0.
                    if (tn == 0) return; //safety check
                    TargetInfo info = new TargetInfo()
                    {
                        BrandID = reader.ReadInt32("BrandID", 0),
                        DepartmentID = reader.ReadInt32("DepartmentID", DepartmentEntity.Department_InternalUnassigned),
                        GroupID = reader.ReadInt32("GroupID", GroupEntity.Group_InternalUnassigned),
                        UserID = reader.ReadInt32("UserID", UserEntity.User_Queue),
                        IsActive = reader.ReadBool("IsActive", false)
                    };
                    // A repeated ticket number overwrites the earlier entry instead of adding a
                    // second one.
                    SubItems[tn] = info;
                }
                catch { } //never fail
            }
        }

        #endregion

        #region individual revision

        /// <summary>
        /// Moves or adds one ticket, then rebuilds all buckets from scratch, so each call costs a
        /// full recompute. A user of 0 is stored as the queue user, so the ticket lands in its
        /// group's queue bucket.
        /// </summary>
        public void UpdateTicket(int tn, int b, int d, int g, int u, bool IsActive)
        {
            if (u == 0)
                u = UserEntity.User_Queue;
            lock (locker)
            {
                TargetInfo info;
                if (!SubItems.TryGetValue(tn, out info))
                {
                    info = new TargetInfo();
                    SubItems[tn] = info;
                }
                info.BrandID = b;
                info.DepartmentID = d;
                info.GroupID = g;
                info.UserID = u;
                info.IsActive = IsActive;
                RecalculateItems();
            }
        }

        /// <summary>
        /// An unknown ticket number leaves SubItems unchanged, but the buckets are still
        /// recomputed.
        /// </summary>
        public void RemoveTicket(int tn)
        {
            lock (locker)
            {
                SubItems.Remove(tn);
                RecalculateItems();
            }
        }

        /// <summary>
        /// Builds the bucket key; brand 1, department 2, group 3 and user 5 give "1-2-3-5".
        /// </summary>
        private static string GetIDKey(int b, int d, int g, int u)
        {
            return string.Format("{0}-{1}-{2}-{3}",b, d, g, u);
        }

        /// <summary>
        /// Zeroed buckets come from three sources, in this order: one per user-in-group entry, one
        /// unassigned-queue bucket per brand, and one queue bucket per group that is neither
        /// deleted nor internal, unless a bucket with that key already exists.
        /// </summary>
        public void RecalculateItems()
        {
            List<TicketCountCacheItem> newItems = new List<TicketCountCacheItem>();
            Dictionary<string, TicketCountCacheItem> dict = new Dictionary<string, TicketCountCacheItem>();
            foreach (var db in UserInGroupCache.GetAll())
            {
                int brandId = DepartmentCache.Get(db.DepartmentID).BrandID;
                TicketCountCacheItem add = new TicketCountCacheItem { ActiveTickets = 0, WaitingTickets = 0, DepartmentID = db.DepartmentID, GroupID = db.GroupID, UserID = db.UserID, BrandID = brandId };
                newItems.Add(add);
                // A later entry with the same key overwrites the dictionary slot, but both objects
                // stay in newItems and only the later one receives ticket counts.
                dict[GetIDKey(brandId, db.DepartmentID, db.GroupID, db.UserID)] = add;
            }
            foreach (var brand in BrandCache.GetAll())
            {
                TicketCountCacheItem add = new TicketCountCacheItem { ActiveTickets = 0, WaitingTickets = 0, DepartmentID = DepartmentEntity.Department_InternalUnassigned, GroupID = GroupEntity.Group_InternalUnassigned, UserID = UserEntity.User_Queue, BrandID = brand.BrandID};
                newItems.Add(add);
                dict[GetIDKey(brand.BrandID, DepartmentEntity.Department_InternalUnassigned, GroupEntity.Group_InternalUnassigned, UserEntity.User_Queue)] = add;
            }
            foreach (var gm in GroupCache.GetAll())
            {
                if (!gm.IsDeleted && !gm.IsInternal)
                {
                    int brandId = DepartmentCache.Get(gm.DepartmentID).BrandID;
                    string key = GetIDKey(brandId, gm.DepartmentID, gm.GroupID, UserEntity.User_Queue);
                    TicketCountCacheItem item;
                    if (!dict.TryGetValue(key, out item))
                    {
                        item = new TicketCountCacheItem { WaitingTickets = 0, ActiveTickets = 0, DepartmentID = gm.DepartmentID, GroupID = gm.GroupID, UserID = UserEntity.User_Queue, BrandID = brandId };
                        newItems.Add(item);
                        dict[key] = item;
                    }
                }
            }
            // A ticket is counted only when its brand, department, group and user match an
            // existing bucket. A ticket whose user has no user-group entry for that group is
            // counted nowhere.
            foreach (var entry in SubItems)
            {
                string key = GetIDKey(entry.Value.BrandID, entry.Value.DepartmentID, entry.Value.GroupID, entry.Value.UserID);
                TicketCountCacheItem item;
                if (dict.TryGetValue(key, out item))
                {
                    if (entry.Value.IsActive)
                        item.ActiveTickets++;
                    else
                        item.WaitingTickets++;
                }
            }
            // ok, now, lets compare our final set to what they already had to see if any of our items are the same as it origionally was, then if so, use their last updated time
            foreach (var nitem in Items)
            {
                string key = GetIDKey(nitem.BrandID, nitem.DepartmentID, nitem.GroupID, nitem.UserID);
                TicketCountCacheItem item;
                // Example: a bucket that had 3 active and 1 waiting before, and still has 3 and 1,
                // keeps its old LastUpdated. If either count changed, the new item's LastUpdated
                // is left as created.
                if (dict.TryGetValue(key, out item) && nitem.ActiveTickets == item.ActiveTickets && nitem.WaitingTickets == item.WaitingTickets)
                    item.LastUpdated = nitem.LastUpdated;
            }
            // Publishing the finished list with a single assignment means readers see either the
            // old complete list or the new one.
            Items = newItems;
        }

        #endregion
    }
}
