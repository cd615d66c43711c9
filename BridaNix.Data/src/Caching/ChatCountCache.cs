/*
 * Keeps in-memory counts of open chats per brand, department, group and assigned user, and answers
 * lookups and totals from those counts. A shared instance is rebuilt at most once a minute by
 * querying open, non-deleted chats into a per-chat map, and UpdateChat and RemoveChat then edit
 * that map in place. After every load or edit, RecalculateItems rebuilds the whole list of count
 * rows from the user-in-group and group caches and swaps it in. All getters read that list. One
 * static lock serialises loads and edits, along with the rebuilds they trigger.
 */
using BridaNix.Data.SpecialQueries;
using System;
using System.Data;
using System.Collections.Generic;
using System.Globalization;

namespace BridaNix.Data.Caching
{
    public class ChatCountCache
    {
        /// <summary>
        /// Records where one open chat currently sits. BrandID is filled from the query, but
        /// RecalculateItems takes the brand from DepartmentCache instead, and UpdateChat never sets
        /// it.
        /// </summary>
        protected class TargetInfo
        {
            public int DepartmentID;
            public int GroupID;
            public int UserID;
            public int BrandID;
            
        }
        /// <summary>
        /// The lock is static, so it is shared by every instance created on refresh. It guards
        /// creating the instance and every change to Subitems and Items made through the shown
        /// callers.
        /// </summary>
        private static readonly object locker = new object();
        private static ChatCountCache _Instance = null;
        public static ChatCountCache Instance
        {
            get
            {
                // When no instance exists or the minute has passed, a new instance is built and
                // reloaded from the database, which drops any UpdateChat or RemoveChat edits made
                // to the old one. The second check inside the lock stops two threads from both
                // rebuilding. Callers that kept a reference to the old instance keep using it.
                if (_Instance == null || DateTime.UtcNow > NextFullUpdate)
                {
                    lock (locker)
                    {
                        if (_Instance == null || DateTime.UtcNow > NextFullUpdate)
                        {
                            _Instance = new ChatCountCache();
                            // RefreshAll locks locker again, which does not block because C# locks
                            // are reentrant on the same thread.
                            _Instance.RefreshAll();
                            NextFullUpdate = DateTime.UtcNow.AddMinutes(1);
                        }
                    }
                }
                return _Instance;
            }
        }

        private ChatCountCache()
        {
        }

        /// <summary>
        /// Maps a chat id to its current placement and is the input from which Items is rebuilt. A
        /// repeated chat id overwrites the earlier entry, so each chat is counted once.
        /// </summary>
        private readonly Dictionary<int, TargetInfo> Subitems = new Dictionary<int, TargetInfo>();
        /// <summary>
        /// Getters iterate this list without the lock. RecalculateItems assigns a new list rather
        /// than editing the current one.
        /// </summary>
        private List<ChatCountCacheItem> Items = new List<ChatCountCacheItem>();

        public List<ChatCountCacheItem> GetAll()
        {
            // Returns a copy, so callers can change the returned list without touching the cache.
            // The item objects themselves are shared.
            return new List<ChatCountCacheItem>(Items);
        }

        public List<ChatCountCacheItem> GetByDepartment(int deptId)
        {
            var found = new List<ChatCountCacheItem>();
            foreach (var item in Items)
            {
                if (item.DepartmentId == deptId)
                    found.Add(item);
            }
            return found;
        }

        public List<ChatCountCacheItem> GetByGroup(int groupId)
        {
            var found = new List<ChatCountCacheItem>();
            foreach (var item in Items)
            {
                if (item.GroupId == groupId)
                    found.Add(item);
            }
            return found;
        }

        public List<ChatCountCacheItem> GetByUser(int userId)
        {
            var found = new List<ChatCountCacheItem>();
            foreach (var item in Items)
            {
                // Treats user 0 and User_Queue as the same user in both directions. For example,
                // GetByUser(0) returns items stored under 0 and items stored under the queue user.
                if (item.UserId == userId || (item.UserId == 0 && userId == UserEntity.User_Queue) || (userId == 0 && item.UserId == UserEntity.User_Queue))
                    found.Add(item);
            }
            return found;
        }

        public ChatCountCacheItem GetByGroupAndUser(int g, int u)
        {
            foreach (var item in Items)
            {
                // Compares the user id exactly, without the 0/queue equivalence used by GetByUser.
                // Returns the first match in list order, or null if none matches.
                if (item.UserId == u && item.GroupId == g)
                    return item;
            }
            return null;
        }

        public Dictionary<int, ChatCountValues> GetCountsForUsers()
        {
            var counts = new Dictionary<int, ChatCountValues>();
            foreach (var item in Items)
            {
                // Rows in the internal unassigned department or group are left out of this map and
                // of every Count total below.
                if (item.DepartmentId != DepartmentEntity.Department_InternalUnassigned && item.GroupId != GroupEntity.Group_InternalUnassigned)
                    ChatCountValues.InsertOrAddToDict(counts, item.UserId, item.ActiveChats);
            }
            return counts;
        }
        public ChatCountValues GetCountForUser(int userID)
        {
            var countsVal = new ChatCountValues();
            foreach (var item in Items)
            {
                if (item.DepartmentId != DepartmentEntity.Department_InternalUnassigned && item.GroupId != GroupEntity.Group_InternalUnassigned && userID == item.UserId)
                {
                    countsVal.Active = countsVal.Active + item.ActiveChats;
                }
            }
            return countsVal;
        }
        
        public ChatCountValues GetCountForBrand(int brandId)
        {
            var countsVal = new ChatCountValues();
            foreach (var item in Items)
            {
                // BrandId on each item comes from the department's brand at rebuild time, not from
                // the chat query.
                if (item.DepartmentId != DepartmentEntity.Department_InternalUnassigned && item.GroupId != GroupEntity.Group_InternalUnassigned && item.BrandId == brandId)
                {
                    countsVal.Active = countsVal.Active + item.ActiveChats;
                }
            }
            return countsVal;
        }
        public ChatCountValues GetCountForDepartment(int deptID)
        {
            var countsVal = new ChatCountValues();
            foreach (var item in Items)
            {
                if (item.DepartmentId != DepartmentEntity.Department_InternalUnassigned && item.GroupId != GroupEntity.Group_InternalUnassigned && deptID == item.DepartmentId)
                {
                    countsVal.Active = countsVal.Active + item.ActiveChats;
                }
            }
            return countsVal;
        }
        public ChatCountValues GetCountForGroup(int groupID)
        {
            var countsVal = new ChatCountValues();
            foreach (var item in Items)
            {
                if (item.DepartmentId != DepartmentEntity.Department_InternalUnassigned && item.GroupId != GroupEntity.Group_InternalUnassigned && groupID == item.GroupId)
                {
                    countsVal.Active = countsVal.Active + item.ActiveChats;
                }
            }
            return countsVal;
        }

        public Dictionary<int, ChatCountValues> GetCountsForDepartments()
        {
            var counts = new Dictionary<int, ChatCountValues>();
            foreach (var item in Items)
            {
                if (item.DepartmentId != DepartmentEntity.Department_InternalUnassigned && item.GroupId != GroupEntity.Group_InternalUnassigned)
                    ChatCountValues.InsertOrAddToDict(counts, item.DepartmentId, item.ActiveChats);
            }
            return counts;
        }

        public Dictionary<int, ChatCountValues> GetCountsForGroups()
        {
            var counts = new Dictionary<int, ChatCountValues>();
            foreach (var item in Items)
            {
                if (item.DepartmentId != DepartmentEntity.Department_InternalUnassigned && item.GroupId != GroupEntity.Group_InternalUnassigned)
                    ChatCountValues.InsertOrAddToDict(counts, item.GroupId, item.ActiveChats);
            }
            return counts;
        }

        public ChatCountValues GetCountTotal()
        {
            var countsVal = new ChatCountValues();
            foreach (var item in Items)
            {
                if (item.DepartmentId != DepartmentEntity.Department_InternalUnassigned && item.GroupId != GroupEntity.Group_InternalUnassigned)
                    countsVal.Active = countsVal.Active + item.ActiveChats;
            }
            return countsVal;
        }

        public void RefreshAll()
        {
            QueryCounts();
        }

        private void QueryCounts()
        {
            lock (locker)
            {
                // Cleared first, so chats that have ended or been deleted since the last load
                // disappear instead of lingering.
                Subitems.Clear();
                string query = string.Format(@"
                select D.BrandID, C.DepartmentID, C.GroupID, C.UserID, C.ChatID
                from {0} C
				inner join {1} D on D.DepartmentID = C.DepartmentID
                where C.DateEndedUTC is null and C.IsDeleted = 0", ChatEntityBase.TableName, DepartmentEntityBase.TableName);
                // QueryFunc is passed as the row callback. The rebuild runs inside the same lock,
                // so no edit can land between the load and the recalculation.
                QueryRunner.ExecuteReader(QueryFunc, null, query);
                RecalculateItems();
            }
        }

        /// <summary>
        /// Turns one result row into a Subitems entry. The second argument of each read supplies
        /// the queue user or the internal unassigned group and department for unassigned columns,
        /// so such chats count toward those slots.
        /// </summary>
        private void QueryFunc(IDataReader reader, object otherData)
        {
            var newInfo = new TargetInfo();
            try
            {
                int chatId = reader.ReadInt32("ChatID", 0);
                // Rows without a usable chat id are skipped, because they could not be keyed.
                if (chatId == 0)
                    return;

                newInfo.BrandID = reader.ReadInt32("BrandID", 0);
                newInfo.UserID = reader.ReadInt32("UserID", UserEntity.User_Queue);
                newInfo.GroupID = reader.ReadInt32("GroupID", GroupEntity.Group_InternalUnassigned);
                newInfo.DepartmentID = reader.ReadInt32("DepartmentID", DepartmentEntity.Department_InternalUnassigned);
                // Stored only after every read succeeds. A row that throws part-way leaves no
                // entry, and the empty catch moves on to the next row.
                Subitems[chatId] = newInfo;
            }
            catch {}
        }

        public void UpdateChat(int chatId, int deptId, int groupId, int userId) 
        {
            // Normalises 0 to the queue user so the key matches the queue rows built in
            // RecalculateItems.
            if (userId == 0)
                userId = UserEntity.User_Queue;

            lock (locker)
            {
                // An unknown chat id is added, so this method inserts as well as moves.
                if (!Subitems.TryGetValue(chatId, out TargetInfo chatInfo))
                {
                    chatInfo = new TargetInfo();
                    Subitems[chatId] = chatInfo;
                }
                chatInfo.DepartmentID = deptId;
                chatInfo.GroupID = groupId;
                chatInfo.UserID = userId;
                RecalculateItems();
            }
        }

        public void RemoveChat(int chatId)
        {
            lock (locker)
            {
                // Removing an id that is not present does nothing, but the rows are still rebuilt.
                Subitems.Remove(chatId);
                RecalculateItems();
            }
        }

        private static string GetIDKey(int brandId, int deptId, int groupId, int userId)
        {
            // Invariant culture keeps the formatting of the numbers the same whatever the thread
            // culture is. Brand 3, department 12, group 7 and user 42 give "3-12-7-42".
            return string.Format(CultureInfo.InvariantCulture, "{0}-{1}-{2}-{3}", brandId, deptId, groupId, userId);
        }

        /// <summary>
        /// Builds zeroed rows for every user-in-group and every visible group's queue, then adds
        /// one for each chat whose placement matches a row. The shown callers run it while holding
        /// locker. Each call does a full rebuild, so its cost grows with the number of groups and
        /// open chats.
        /// </summary>
        public void RecalculateItems()
        {
            var counts = new List<ChatCountCacheItem>();
            var dict = new Dictionary<string, ChatCountCacheItem>();

            //Get all user-dept-group's
            int brandId;
            foreach (var userInGrp in UserInGroupCache.GetAll())
            {
                brandId = DepartmentCache.Get(userInGrp.DepartmentID).BrandID;
                var item = new ChatCountCacheItem() { ActiveChats = 0, DepartmentId = userInGrp.DepartmentID, GroupId = userInGrp.GroupID, UserId = userInGrp.UserID, BrandId = brandId };
                counts.Add(item);
                // If two user-in-group entries produce the same key, both are added to the list,
                // but only the later one is in dict and receives chats.
                dict[GetIDKey(brandId, userInGrp.DepartmentID, userInGrp.GroupID, userInGrp.UserID)] = item;
            }
            //Get all dept-group's
            string idKey;
            foreach (var grp in GroupCache.GetAll())
            {
                // Deleted and internal groups get no queue row, so their unassigned chats are not
                // counted.
                if (!grp.IsDeleted && !grp.IsInternal)
                { 
                    brandId = DepartmentCache.Get(grp.DepartmentID).BrandID;
                    idKey = GetIDKey(brandId, grp.DepartmentID, grp.GroupID, UserEntity.User_Queue);
                    // A queue row already created from the user-in-group data is reused rather
                    // than duplicated.
                    if (!dict.TryGetValue(idKey, out ChatCountCacheItem item))
                    {
                        item = new ChatCountCacheItem() { ActiveChats = 0, DepartmentId = grp.DepartmentID, GroupId = grp.GroupID, UserId = UserEntity.User_Queue, BrandId = brandId };
                        counts.Add(item);
                        dict[idKey] = item;
                    }
                }
            }

            //Now add in the individual chats
            foreach (var chat in Subitems)
            {
                brandId = DepartmentCache.Get(chat.Value.DepartmentID).BrandID;
                idKey = GetIDKey(brandId, chat.Value.DepartmentID, chat.Value.GroupID, chat.Value.UserID);
                // Chats whose key matches no row are dropped. For example, with group 7 having
                // rows for user 42 and the queue, two chats for 42 and one unassigned chat give 2
                // and 1, while a chat assigned to user 99, who is not in group 7, is not counted
                // anywhere.
                if (dict.TryGetValue(idKey, out ChatCountCacheItem item))
                    item.ActiveChats++;
            }

            //Now check that their last updated date is still relevant since we are leaving some items static since they haven't changed
            string fullKey;
            foreach (var item in Items)
            {
                brandId = DepartmentCache.Get(item.DepartmentId).BrandID;
                fullKey = GetIDKey(brandId, item.DepartmentId, item.GroupId, item.UserId);
                // The old row's key is recomputed with the department's current brand. Its
                // LastUpdated carries over only when the count is unchanged, so a changed count
                // keeps the new item's own value.
                if (dict.TryGetValue(fullKey, out ChatCountCacheItem checkItem) && item.ActiveChats == checkItem.ActiveChats)
                    checkItem.LastUpdated = item.LastUpdated;
            }
            Items = counts;
        }

        /// <summary>
        /// Starts at MinValue so the first Instance access loads. It is pushed one minute ahead
        /// after each full reload.
        /// </summary>
        private static DateTime NextFullUpdate = DateTime.MinValue;

    }
}
