/*
 * Keeps, per chat, the pages pushed to an agent console's browser and the tabs that browser has
 * opened. They live in one process-wide static table keyed by chat number, alongside a cache of
 * per-user internal page lists. Each per-chat method first gets the chat's entry through
 * GetWebPageList, which creates an empty entry on a miss, then reads or changes that entry under a
 * lock on it. A URL goes from PushPage into the pushed list and LoadPushedPages turns it into a
 * loaded tab; RemovePage, NavigatePage and ChangePage then address tabs by their index in the
 * loaded list.
 */
using System;
using System.Collections.Generic;
using BridaNix.Data;
using System.Web.Caching;
using System.Web;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Common;

namespace BridaNix.HelperClasses.Tracking
{
    public static class PushedWebPageTracking
    {
        /// <summary>
        /// Holds every page ID passed to AddPageID, once each, and is guarded by locking the list
        /// itself. RemoveInternalWebPageList rebuilds cache keys from these IDs, so cached lists
        /// for IDs never added here are not removed by it.
        /// </summary>
        public static List<string> PushedPageIDs = new List<string>();
        /// <summary>
        /// Static, so one table is shared by all requests in the application domain; an entry stays
        /// until ClearWebPageList removes it, even one created only by a read.
        /// </summary>
        public static Dictionary<string, PushedWebPageList> PushedWebPageLists = new Dictionary<string, PushedWebPageList>();

        /// <summary>
        /// Never returns null: an unknown chat number gets a new entry added to the table, so even
        /// the getters below leave an entry behind for each chat number they are asked about.
        /// </summary>
        public static PushedWebPageList GetWebPageList(string chatNumber)
        {
            PushedWebPageList ret;
            // The table is read under the same lock that guards its inserts and removals, since a
            // read during another thread's write can fail or return a wrong entry; the lookup and
            // the creation together stop two threads creating lists for the same chat.
            lock (PushedWebPageLists)
            {
                if (!PushedWebPageLists.TryGetValue(chatNumber, out ret))
                {
                    ret = new PushedWebPageList(chatNumber);
                    PushedWebPageLists[chatNumber] = ret;
                }
            }
            return ret;
        }

        /// <summary>
        /// The Contains check keeps the list free of duplicates, so RemoveInternalWebPageList
        /// visits each ID once.
        /// </summary>
        public static void AddPageID(string id)
        {
            lock (PushedPageIDs)
            {
                if (!PushedPageIDs.Contains(id))
                    PushedPageIDs.Add(id);
            }
        }

        /// <summary>
        /// Updates the asynchronous check-in that the agent console's web browser has changed
        /// </summary>
        /// <param name="chatNumber">The chat number</param>
        public static void UpdateCheckIn(string chatNumber)
        {
            PushedWebPageList pushedWebPages = GetWebPageList(chatNumber);

            // An entry whose ChatNumber is empty is ignored; each method here returns at this
            // check with its own default (nothing, MinValue, -1, null or false) and leaves the
            // entry untouched.
            if (pushedWebPages.ChatNumber.Length <= 0)
                return;

            lock (pushedWebPages)
            {
                pushedWebPages.LastAsyncCheckIn = DateTime.UtcNow;
                // A check-in also clears the closed flag, so an earlier SetWindowClosed(true) is
                // undone by the browser's next check-in.
                pushedWebPages.HasWindowClosed = false;
            }
        }

        /// <summary>
        /// Gets the timestamp of when the agent console's web browser last checked in
        /// </summary>
        /// <param name="chatNumber">The chat number</param>
        /// <returns>Returns the last timestamp that the agent console's web browser checked in</returns>
        public static DateTime GetLastCheckIn(string chatNumber)
        {
            PushedWebPageList pushedWebPages = GetWebPageList(chatNumber);

            if (pushedWebPages.ChatNumber.Length <= 0)
                return DateTime.MinValue;

            DateTime ret;
            lock (pushedWebPages)
            {
                ret = pushedWebPages.LastAsyncCheckIn;
            }
            return ret;
        }

        /// <summary>
        /// The table lock is held while the entry and the cached internal lists for every
        /// registered page ID are removed, so GetWebPageList cannot return the old entry meanwhile.
        /// A later call for the same chat creates a fresh, empty entry.
        /// </summary>
        public static void ClearWebPageList(string key)
        {
            lock (PushedWebPageLists)
            {
                PushedWebPageLists.Remove(key);
                RemoveInternalWebPageList(key);
            }
        }

        public static void PushPage(string chatNumber, string url)
        {
            PushedWebPageList pushedWebPages = GetWebPageList(chatNumber);

            if (pushedWebPages.ChatNumber.Length <= 0)
                return;

            lock (pushedWebPages)
            {
                pushedWebPages.PushedWebPages.Add(url);
            }
        }

        public static void LoadPushedPages(string chatNumber)
        {
            PushedWebPageList pushedWebPages = GetWebPageList(chatNumber);

            if (pushedWebPages.ChatNumber.Length <= 0)
                return;

            lock (pushedWebPages)
            {
                // Each pushed URL becomes one open tab, and the same LoadedWebPage object is
                // appended to both the loaded list and the newly loaded list. Example: pushed [A,
                // B] with two tabs already loaded gives tabs 2 and 3 for A and B, and the pushed
                // list ends empty.
                foreach (string url in pushedWebPages.PushedWebPages)
                {
                    LoadedWebPage lwp = new LoadedWebPage();
                    lwp.IsClosed = false;
                    lwp.WebPage = url;

                    pushedWebPages.LoadedWebPages.Add(lwp);
                    pushedWebPages.NewlyLoadedWebPages.Add(lwp);
                }

                pushedWebPages.PushedWebPages.Clear();
            }
        }

        public static void RemovePage(string chatNumber, int indexTab)
        {
            PushedWebPageList pushedWebPages = GetWebPageList(chatNumber);

            if (pushedWebPages.ChatNumber.Length <= 0)
                return;

            lock (pushedWebPages)
            {
                // Closing only flags the tab, which stays in the list so later tabs keep their
                // indexes; an indexTab outside the loaded list throws ArgumentOutOfRangeException
                // from the list indexer.
                pushedWebPages.LoadedWebPages[indexTab].IsClosed = true;
            }
        }

        public static void NavigatePage(string chatNumber, string url, int indexTab)
        {
            PushedWebPageList pushedWebPages = GetWebPageList(chatNumber);

            if (pushedWebPages.ChatNumber.Length <= 0)
                return;

            lock (pushedWebPages)
            {
                // Replaces the tab's URL in place and reopens it if RemovePage had closed it; the
                // same index range rule applies.
                pushedWebPages.LoadedWebPages[indexTab].WebPage = url;
                pushedWebPages.LoadedWebPages[indexTab].IsClosed = false;
            }
        }

        public static void ChangePage(string chatNumber, int indexTab)
        {
            PushedWebPageList pushedWebPages = GetWebPageList(chatNumber);

            if (pushedWebPages.ChatNumber.Length <= 0)
                return;

            lock (pushedWebPages)
            {
                // The index is stored as given, without any check against the loaded list's size.
                pushedWebPages.CurrentPageIndex = indexTab;
            }
        }

        public static int GetCurrentPageIndex(string chatNumber)
        {
            PushedWebPageList pushedWebPages = GetWebPageList(chatNumber);

            if (pushedWebPages.ChatNumber.Length <= 0)
                return -1;

            int ret;
            lock (pushedWebPages)
            {
                ret = pushedWebPages.CurrentPageIndex;
            }
            return ret;
        }

        public static List<LoadedWebPage> GetLoadedWebPages(string chatNumber)
        {
            PushedWebPageList pushedWebPages = GetWebPageList(chatNumber);

            if (pushedWebPages.ChatNumber.Length <= 0)
                return null;

            List<LoadedWebPage> ret;
            lock (pushedWebPages)
            {
                // Hands back the entry's own list object, not a copy, so the caller sees later
                // changes made by LoadPushedPages or the clear methods.
                ret = pushedWebPages.LoadedWebPages;
            }
            return ret;
        }

        public static void ClearWebPagesInList(string chatNumber)
        {
            PushedWebPageList pushedWebPages = GetWebPageList(chatNumber);

            if (pushedWebPages.ChatNumber.Length <= 0)
                return;

            lock (pushedWebPages)
            {
                pushedWebPages.PushedWebPages.Clear();
                pushedWebPages.LoadedWebPages.Clear();
                pushedWebPages.NewlyLoadedWebPages.Clear();
            }
        }

        public static bool GetWindowClosed(string chatNumber)
        {
            PushedWebPageList pushedWebPages = GetWebPageList(chatNumber);

            if (pushedWebPages.ChatNumber.Length <= 0)
                return false;

            bool ret;
            lock (pushedWebPages)
            {
                ret = pushedWebPages.HasWindowClosed;
            }
            return ret;
        }

        public static void SetWindowClosed(string chatNumber, bool toggle)
        {
            PushedWebPageList pushedWebPages = GetWebPageList(chatNumber);

            if (pushedWebPages.ChatNumber.Length <= 0)
                return;

            lock (pushedWebPages)
            {
                pushedWebPages.HasWindowClosed = toggle;
            }
        }

        public static List<LoadedWebPage> GetNewlyLoadedWebPages(string chatNumber)
        {
            PushedWebPageList pushedWebPages = GetWebPageList(chatNumber);

            if (pushedWebPages.ChatNumber.Length <= 0)
                return null;

            List<LoadedWebPage> ret;
            lock (pushedWebPages)
            {
                ret = pushedWebPages.NewlyLoadedWebPages;
            }
            return ret;
        }

        public static void ClearNewlyLoadedWebPages(string chatNumber)
        {
            PushedWebPageList pushedWebPages = GetWebPageList(chatNumber);

            if (pushedWebPages.ChatNumber.Length <= 0)
                return;

            lock (pushedWebPages)
            {
                pushedWebPages.NewlyLoadedWebPages.Clear();
            }
        }

        public static List<string> GetPushedWebPages(string chatNumber)
        {
            PushedWebPageList pushedWebPages = GetWebPageList(chatNumber);

            if (pushedWebPages.ChatNumber.Length <= 0)
                return null;

            List<string> ret;
            lock (pushedWebPages)
            {
                ret = pushedWebPages.PushedWebPages;
            }
            return ret;
        }

        /// <summary>
        /// Returns the cached list for this chat, page ID and current management user, creating and
        /// caching an empty one on a miss. The key joins chat number, uniqueID, user ID and user
        /// name with underscores. The ID part appears only when the user ID is above -1 and the
        /// name part only when the name is non-empty; both are absent without user data. Chat 12,
        /// ID a and user 5 named bob give InternalPagesBrowser12_a_5_bob. The cache drops the item
        /// after an hour without access.
        /// </summary>
        public static List<LoadedWebPage> GetInternalWebPageList(string chatNumber, string uniqueID)
        {
            int userID = -1;
            string userName = "";

            if (UserHelper.ManagementUser.UserData != null)
            {
                userID = UserHelper.ManagementUser.UserData.UserID;
                userName = UserHelper.ManagementUser.UserData.UserName;
            }

            string key = chatNumber + "_" + uniqueID;

            if (userID > -1)
                key += "_" + userID;
            if (userName.Length > 0)
                key += "_" + userName;

            if (HttpRuntime.Cache["InternalPagesBrowser" + key] != null)
                return (List<LoadedWebPage>)HttpRuntime.Cache["InternalPagesBrowser" + key];

            List<LoadedWebPage> loadedPages = new List<LoadedWebPage>();
            HttpRuntime.Cache.Add("InternalPagesBrowser" + key, loadedPages, null, System.Web.Caching.Cache.NoAbsoluteExpiration, new TimeSpan(1, 0, 0), System.Web.Caching.CacheItemPriority.Normal, null);

            return loadedPages;
        }

        /// <summary>
        /// Builds the user suffix as GetInternalWebPageList does, then removes this chat's cached
        /// list for each registered page ID. Holding the PushedPageIDs lock keeps AddPageID from
        /// changing the list during the loop.
        /// </summary>
        public static void RemoveInternalWebPageList(string chatNumber)
        {
            lock(PushedPageIDs)
            {
                string userKey = "";

                int userID = -1;
                string userName = "";

                if (UserHelper.ManagementUser.UserData != null)
                {
                    userID = UserHelper.ManagementUser.UserID;
                    userName = UserHelper.ManagementUser.UserData.UserName;
                }

                if (userID > -1)
                    userKey += "_" + userID;
                if (userName.Length > 0)
                    userKey += "_" + userName;

                foreach(string id in PushedPageIDs)
                {
                    string key = chatNumber + "_" + id + userKey;
                    HttpRuntime.Cache.Remove("InternalPagesBrowser" + key);
                }
            }
        }

        /// <summary>
        /// Removes the single cached list whose key GetInternalWebPageList builds for this chat,
        /// page ID and current user.
        /// </summary>
        public static void RemoveInternalWebPageList(string chatNumber, string uniqueID)
        {
            int userID = -1;
            string userName = "";

            if (UserHelper.ManagementUser.UserData != null)
            {
                userID = UserHelper.ManagementUser.UserID;
                userName = UserHelper.ManagementUser.UserData.UserName;
            }

            string key = chatNumber + "_" + uniqueID;

            if (userID > -1)
                key += "_" + userID;
            if (userName.Length > 0)
                key += "_" + userName;

            HttpRuntime.Cache.Remove("InternalPagesBrowser" + key);
        }
    }
}
