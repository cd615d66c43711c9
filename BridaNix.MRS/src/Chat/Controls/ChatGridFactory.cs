using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using EvbeDex.HyperControls;
using BridaNix.Data;
using BridaNix.Data.SpecialQueries;
using BridaNix.HelperClasses.Indexing;
using BridaNix.HelperClasses.Interface;
using BridaNix.HelperClasses.Interface.Chats;
using BridaNix.HelperClasses.Translation;
using BridaNix.HelperClasses.Utilities;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Web;

namespace BridaNix.MRS.Chat.Controls
{
    /// <summary>
    /// Factory to create the chat grids for both the manager and queue
    /// </summary>
    public class ChatGridFactory
    {
        /// <summary>
        /// Generates a grid for use with the chat manager or queue
        /// </summary>
        /// <param name="superHyperGrid">The grid object to use</param>
        /// <param name="isCallback">Is this a postback/callback or is this the first load up</param>
        /// <param name="sessionKey">The session key for result reductions</param>
        /// <param name="isActiveChat">Is this an active chat</param>
        /// <param name="mmd">The set of metadata to use</param>
        public static SuperHyperGrid GenerateGrid(SuperHyperGrid superHyperGrid, bool isCallback, string sessionKey, bool isActiveChat, ChatsMetaData mmd, out bool CustomFieldsVisible, string counterLabel = "SecondaryPageTitle", string webServiceKey = "frmChats", bool hasPreview = true)
        {
            CreateColumns(superHyperGrid, sessionKey, mmd, hasPreview, out CustomFieldsVisible);
            
            
            // The sort arrows come from the agent's selected skin, so they follow skin changes.
            superHyperGrid.SortDownImg = UserHelper.SelectedSkinVPath + "Images/Misc/down.gif";
            superHyperGrid.SortUpImg = UserHelper.SelectedSkinVPath + "Images/Misc/up.gif";

            superHyperGrid.SessionKey = sessionKey;
            superHyperGrid.WebService = typeof (Services.svcLocalGrid).ToString() + ".GetData";
            // Any sort order other than "desc" sorts ascending, including an empty or unknown
            // value.
            superHyperGrid.SortString = mmd.SortField + (!mmd.SortOrder.EqualsInvariant("desc") ? " asc" : " desc");
            // On a callback nothing is fetched or bound here; the grid loads its rows later
            // through the GetData web service, so it only needs to start at row 0.
            if (isCallback)
            {
                superHyperGrid.StartRow = 0;
            }
            else
            {
                // The page window runs from 50 rows above to 75 rows below the visible row,
                // floored at zero. For example, a VisibleRow of 200 fetches rows 150 to 275 (125
                // rows), while a VisibleRow of 20 fetches rows 0 to 95 (95 rows).
                int startRow = superHyperGrid.VisibleRow - 50;
                int endRow = superHyperGrid.VisibleRow + 75;
                if (startRow < 0)
                    startRow = 0;

                int virtualCount;
                long lastUpdate;
                // The same visibility flag is passed down so custom field data is only fetched
                // when those columns exist.
                List<ChatGridRow> dataSource = GetGridDataSource(sessionKey, out virtualCount, out lastUpdate, startRow, endRow, isActiveChat, mmd, CustomFieldsVisible);
                superHyperGrid.DataSource = dataSource;
                // The dirty key is the tick count taken just before the query ran, written with
                // the invariant culture so it reads the same on every server.
                superHyperGrid.dirtyKey = lastUpdate.ToString(CultureInfo.InvariantCulture);
                superHyperGrid.WebServiceKey = webServiceKey;
                superHyperGrid.StartRow = startRow;
                superHyperGrid.TotalRows = virtualCount;

                superHyperGrid.DataBind();
            }

            superHyperGrid.CounterLabelID = counterLabel;

            return superHyperGrid;
        }

        /// <summary>
        /// Creates the columns for the grid
        /// </summary>
        /// <param name="superHyperGrid">The grid object to use</param>
        /// <param name="sessionKey">The session key for the resulted reductions</param>
        /// <param name="mmd">The set of metadata to use</param>
        private static void CreateColumns(SuperHyperGrid superHyperGrid, string sessionKey, ChatsMetaData mmd, bool hasPreview, out bool CustomFieldsVisible)
        {
            // Queue views add the queue flag to both chat links, so the agent chat page opens in
            // queue context whether it is opened by click or by double click.
            string queue = (mmd != null && mmd.Settings.UserID == UserEntity.User_Queue) ? "&queue=true" : "";
            superHyperGrid.Columns = new List<HGDataColumn>
            {
                new HGUrlColumn("ChatID", WebPath.VirtualAppPath + "Chat/frmAgentChat.aspx?chatID={0}"+queue),
                new HGUrlColumn("ChatID", "javascript:OpenNewMessage('" + WebPath.VirtualAppPath + "Chat/frmAgentChat.aspx?chatID={0}" + queue + "', 800, 600);"),


                new HGCheckBoxColumn("ChatID")
            };

            if(hasPreview){
                // This cast and the one for DoubleClickUrlColumn rely on the column order above.
                // Index 0 must stay the direct page link and index 1 the javascript popup link, or
                // the casts pick the wrong column or fail.
                superHyperGrid.PreviewUrlColumn = (HGUrlColumn)superHyperGrid.Columns[0];
                superHyperGrid.PreviewPaneCallback = "NavPreviewPane";
            }
            superHyperGrid.DoubleClickUrlColumn = (HGUrlColumn)superHyperGrid.Columns[1];

            // This call adds the configurable columns after the three fixed ones and reports
            // whether custom field columns are shown. That result decides whether custom field
            // data is loaded later.
            GridColumnFactory.CreateHypergridColumns(superHyperGrid, PageIDType.frmChats, out CustomFieldsVisible);

            if (mmd != null)
            {
                // IsDeleted is nullable, so only an explicit true adds the deleted flag. Null and
                // false show just the new flag.
                if (mmd.Settings.IsDeleted == true)
                    superHyperGrid.FlagsColumn = new HGFlagsColumn("IsNew", "IsDeleted");
                else
                    superHyperGrid.FlagsColumn = new HGFlagsColumn("IsNew");
            }
        }
        /// <summary>
        /// Gets a list of ChatGridRow objects from the search query results that created the virtual collection
        /// </summary>
        /// <param name="sessionKey">The session key for the saved search results</param>
        /// <param name="virtualCount">Returns the count of the query</param>
        /// <param name="startRow">The first row of the virtual collection to retrieve</param>
        /// <param name="endRow">The last row of the virtual collection to retrieve</param>
        /// <param name="isActive">Is this an active chat view</param>
        /// <param name="mmd">The metadata to use</param>
        /// <returns>A list of ChatGridRows</returns>
        public static List<ChatGridRow> GetGridDataSource(string sessionKey, 
                                                          out int virtualCount, 
                                                          out long lastUpdate, 
                                                          int startRow, 
                                                          int endRow,
                                                          bool isActive,
                                                          ChatsMetaData mmd,
                                                          bool CustomFieldsVisible)
        {
            virtualCount = 0;
            // The timestamp is taken before the query, so changes made while the query runs count
            // as newer than this data.
            lastUpdate = DateTime.UtcNow.Ticks;

            // Without metadata the grid gets no rows and a count of 0, and no query is made.
            if (mmd == null)
                return new List<ChatGridRow>();
            
            // Build a list of items to generate grid rows
            List<ChatEntity> chats = new List<ChatEntity>();

            if (mmd.Mode == ChatGridViewMode.Manager)
            {
                // The manager view starts from the shared LocalInstance parameters instead of a
                // new object. Its other filters stay as they are, and only the sort and search
                // fields are set here.
                var search = ChatSearchBaseParameters.LocalInstance;
                search.SortOrder = mmd.GetSortString();
                search.SearchStringTokenList = !mmd.SearchQuery.IsNullOrEmpty() ? SearchHelper.GetTokenList(mmd.SearchQuery) : null;
                search.SortRelevancyDescending = mmd.SortField.EqualsInvariant("relevancy") && mmd.SortOrder.EqualsInvariant("desc");
                // The third argument is a row count, not an end row, so it is the difference
                // between the two.
                chats = ChatLists.AdvancedSearchByRange(search, startRow, (endRow - startRow), ref virtualCount, UserHelper.ManagementUser.UserID);
            }
            else
            {
                ChatSearchBaseParameters search = new ChatSearchBaseParameters();

                //If settings are set up to pull from multiple places, do each one separately
                if (mmd.Settings.UserID == UserEntity.User_Queue)
                {
                    // A global queue drops every brand, department, group, customer and date
                    // filter and keeps only unassigned active chats that are not deleted.
                    if (mmd.Settings.IsGlobal == true)
                    {
                        search.Parameters.BrandID = null;
                        search.Parameters.DepartmentID = null;
                        search.Parameters.GroupID = null;
                        search.Parameters.UserID = UserEntity.User_Queue;
                        search.Parameters.CustomerUserID = null;
                        search.Parameters.CustomerEmailAddress = null;
                        search.Parameters.CustomerUsername = null;
                        search.Parameters.CustomerDisplayName = null;
                        search.Parameters.IsActive = true;
                        search.Parameters.IsDeleted = false;
                        search.Parameters.DateStartUTC = null;
                        search.Parameters.DateEndUTC = null;
                        chats = SearchResults(sessionKey, search, startRow, endRow - startRow, out virtualCount, mmd);
                    }
                    else
                    {
                        //The jankiest implementation, but the table holds non related entries and joining it separately a mess.
                        foreach (UsersInGroupEntity userInGroup in UsersInGroupEntity.Cache.GetByUserID(UserHelper.ManagementUser.UserID))
                        {
                            int virtualCountTemp = 0;
                            search = new ChatSearchBaseParameters();
                            search.Parameters.DepartmentID = userInGroup.DepartmentID;
                            search.Parameters.GroupID = userInGroup.GroupID;
                            search.Parameters.UserID = UserEntity.User_Queue;
                            search.Parameters.IsActive = true;
                            search.Parameters.IsDeleted = false;
                            search.Parameters.DateStartUTC = null;
                            search.Parameters.DateEndUTC = null;
                            chats.AddRange(SearchResults(sessionKey, search, startRow, endRow - startRow, out virtualCountTemp, mmd));
                            virtualCount += virtualCountTemp;
                        }
                    }
                }
                else
                {
                    search = new ChatSearchBaseParameters();
                    search.Parameters.BrandID = mmd.Settings.BrandID;
                    search.Parameters.DepartmentID = mmd.Settings.DepartmentID;
                    search.Parameters.GroupID = mmd.Settings.GroupID;
                    search.Parameters.UserID = mmd.Settings.UserID;
                    search.Parameters.IsDeleted = mmd.Settings.IsDeleted;
                    search.Parameters.CustomerUserID = mmd.Settings.UserID_Customer;
                    search.Parameters.CustomerEmailAddress = mmd.Settings.Email;
                    search.Parameters.DateStartUTC = null;
                    search.Parameters.DateEndUTC = null;
                    // Customer detail mode is passed on so the query treats this as a single
                    // customer's history.
                    search.IsUserDetail = (mmd.Mode == ChatGridViewMode.CustomerDetail);

                    chats = SearchResults(sessionKey, search, startRow, endRow - startRow, out virtualCount, mmd);
                }
            }





            // Build dictionaries for lookup lists
            Dictionary<int, string> groupLookup = GroupEntity.Cache.GetAll(false).DistinctBy(p => p.GroupID).ToDictionary(p => p.GroupID, p => TranslationHelper.GetTranslation(p.GroupName));
            Dictionary<int, string> departmentLookup = DepartmentEntity.Cache.GetAll().DistinctBy(p => p.DepartmentID).ToDictionary(p => p.DepartmentID, p => TranslationHelper.GetTranslation(p.DisplayName));
            Dictionary<int, UserEntity> userLookup = UserEntity.Cache.GetAllAgents(true).DistinctBy(p => p.UserID).ToDictionary(p => p.UserID, p => p);


            var lookup = new List<CustomDataFieldsInChatEntity>();

            // Custom field values are loaded in one call for all chats on the page, and only when
            // those columns are shown and at least one chat was found. Otherwise every row
            // receives an empty list.
            if (chats.Count > 0)
            {
                if(CustomFieldsVisible){
                    List<int> chatIds = new List<int>();
                    foreach(ChatEntity item in chats){
                        chatIds.Add(item.ChatID);
                    }
                    lookup = CustomDataFieldsInChatEntity.GetListFromChatList(chatIds);
                }
            }


            // Loop through query results list and create grid row objects
            var gridItems = new List<ChatGridRow>();

            foreach (var chatItem in chats)
            {
                ChatGridRow rowItem = null;
                // A row is built when IsActive is unset or true. When IsActive is explicitly
                // false, rows are kept only for views that are not the queue, so the queue never
                // lists inactive chats.
                if(!mmd.Settings.IsActive.HasValue || mmd.Settings.IsActive.GetValueOrDefault())
                    rowItem = new ChatGridRow(chatItem, userLookup, departmentLookup, groupLookup, lookup.Where(t => t.ChatID == chatItem.ChatID).ToList());
                else if(mmd.Settings.UserID != UserEntity.User_Queue)
                    rowItem = new ChatGridRow(chatItem, userLookup, departmentLookup, groupLookup, lookup.Where(t => t.ChatID == chatItem.ChatID).ToList());

                if (rowItem != null)
                    gridItems.Add(rowItem);
            }

            return gridItems;
        }

        /// <summary>
        /// Creates a chat search query for for the chat grid or for the search dialog
        /// </summary>
        /// <param name="sessionKey">Session key of the grid</param>
        /// <param name="search">The search object to use</param>
        /// <param name="startRow">Row to start retreiving search results from</param>
        /// <param name="countRow">Maximum number of rows to retrieve</param>
        /// <param name="itemCount">The total number of rows that would have been returned if no paging was used</param>
        /// <returns>returns a list of ChatEntities</returns>
        public static List<ChatEntity> SearchResults(string sessionKey, ChatSearchBaseParameters search, int startRow, int countRow, out int itemCount, ChatsMetaData mmd)
        {
            itemCount = 0;
            
            // When the settings ask for active chats, the filter is widened to active or recent
            // chats and the plain IsActive filter is cleared. Otherwise the settings value is
            // copied, and null means no filter. Either way this replaces any IsActive value the
            // caller set on the parameters.
            if (mmd.Settings.IsActive == true)
            {
                search.Parameters.IsActiveOrRecent = true;
                search.Parameters.IsActive = null;
            }
            else
                search.Parameters.IsActive = mmd.Settings.IsActive;

            search.SortOrder = mmd.GetSortString();
            search.SortRelevancyDescending = mmd.SortField.EqualsInvariant("relevancy") && mmd.SortOrder.EqualsInvariant("desc");
            var scope = new List<ChatSearchParameters>();

            //If there is items in the results, refine the search to only those
            foreach (var i in mmd.Items)
            {
                scope.Add(new ChatSearchParameters
                          {
                              BrandID = i.BrandID,
                              DepartmentID = i.DepartmentID,
                              GroupID = i.GroupID,
                              UserID = i.UserID,
                              IsDeleted = i.IsDeleted,
                              DateStartUTC = null,
                              DateEndUTC = null,
                              IsActive = i.IsActive,
                              CustomerUserID = i.UserID_Customer,
                              CustomerEmailAddress = i.Email
                          });
            }
            //Add the search criteria
            if (mmd.SearchQuery.HasValueTrimmed())
            {
                search.SearchStringStorageOnly = mmd.SearchQuery;
                search.SearchStringTokenList = SearchHelper.GetTokenList(search.SearchStringStorageOnly);
                scope.Add(new ChatSearchParameters
                          {
                              CustomerDisplayName = mmd.SearchQuery,
                          });
                scope.Add(new ChatSearchParameters
                          {
                              CustomerEmailAddress = mmd.SearchQuery
                          });
                scope.Add(new ChatSearchParameters
                          {
                              ChatNumber = mmd.SearchQuery
                          });
            }

            return ChatLists.AdvancedSearchByRange(search, startRow, countRow, ref itemCount, UserHelper.ManagementUser.UserID, scope.ToArray());
        }
    }
}
