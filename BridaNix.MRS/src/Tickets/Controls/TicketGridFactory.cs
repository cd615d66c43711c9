/*
 * Builds the ticket grid and supplies its rows. GenerateGrid sets up columns, sort images, sort
 * string and web service wiring; on a full page load it also fetches a window of rows around the
 * visible row and binds them, while on a callback it only resets the start row. GetGridDataSource
 * turns the ticket metadata into search parameters and queries one row range. It either reuses the
 * shared advanced-search parameters or builds a main parameter set plus OR alternatives. Each
 * ticket then becomes a grid row carrying its custom field values, when those columns are visible,
 * and agent, group and department names read from caches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using EvbeDex.HyperControls;
using BridaNix.Data;
using BridaNix.Data.SpecialQueries;
using BridaNix.Data.Utilities;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Indexing;
using BridaNix.HelperClasses.Interface;
using BridaNix.HelperClasses.Interface.Tickets;
using BridaNix.HelperClasses.Translation;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Web;
using BridaNix.MRS.Services;

namespace BridaNix.MRS.Tickets.Controls
{
    /// <summary>
    /// Holds only static methods and keeps no state of its own between calls.
    /// </summary>
    public class TicketGridFactory
    {
        /// <summary>
        /// Returns the same grid instance it was given. Any SortOrder other than "desc" gives
        /// ascending, so SortField "Subject" with an empty order yields "Subject asc".
        /// </summary>
        public static SuperHyperGrid GenerateGrid(SuperHyperGrid superHyperGrid, bool isCallback, string sessionKey, TicketMetaData mmd, out bool CustomFieldsVisible, string counterLabel = "SecondaryPageTitle", string webServiceKey = "frmTickets", bool hasPreview = true)
        {
            // Must run first, because it sets CustomFieldsVisible, which the data fetch below
            // needs in order to decide whether to load custom field values.
            CreateColumns(superHyperGrid, sessionKey, mmd, hasPreview, out CustomFieldsVisible);

            superHyperGrid.SortDownImg = UserHelper.SelectedSkinVPath + "Images/Misc/down.gif";
            superHyperGrid.SortUpImg = UserHelper.SelectedSkinVPath + "Images/Misc/up.gif";

            superHyperGrid.SessionKey = sessionKey;
            // Concatenating a Type gives its full type name, so this becomes the service type's
            // full name followed by ".GetData".
            superHyperGrid.WebService = typeof (svcLocalGrid) + ".GetData";
            superHyperGrid.SortString = mmd.SortField + ((mmd.SortOrder.EqualsInvariant("desc")) ? " desc" : " asc");

            if (isCallback)
            {

                // On a callback no data is bound here; rows come later through the web service,
                // starting from row 0.
                superHyperGrid.StartRow = 0;

            }
            else
            {

                long dirtyKey;

                // Get initial grid data
                int fromRow = superHyperGrid.VisibleRow - 50;
                // The window spans 50 rows before the visible row to 75 after it. For example,
                // VisibleRow 20 gives fromRow -30, which is clamped to 0, and toRow 95, so 95 rows
                // are requested.
                int toRow = superHyperGrid.VisibleRow + 75;

                if (fromRow < 0)
                    fromRow = 0;

                int virtualCount;

                superHyperGrid.DataSource = GetGridDataSource(sessionKey, out virtualCount, out dirtyKey, fromRow, toRow, mmd, CustomFieldsVisible);
                // The dirty key is the UTC tick count taken when the data source was built.
                superHyperGrid.dirtyKey = dirtyKey.ToString();
                superHyperGrid.WebServiceKey = webServiceKey;
                superHyperGrid.StartRow = fromRow;
                // TotalRows is the total match count reported by the search, not the number of
                // rows returned in this window.
                superHyperGrid.TotalRows = virtualCount;
                superHyperGrid.DataBind();
            }



            superHyperGrid.CounterLabelID = counterLabel;

            return superHyperGrid;
        }

        /// <summary>
        /// The three fixed columns must stay in this order, because index 0 and index 1 are read
        /// below as the preview and double-click URL columns.
        /// </summary>
        private static void CreateColumns(SuperHyperGrid superHyperGrid, string sessionKey, TicketMetaData mmd, bool hasPreview, out bool CustomFieldsVisible)
        {
            superHyperGrid.Columns = new List<HGDataColumn>
                {
                    //Make sure the urlcolumn are in the front of the list
                    new HGUrlColumn("TicketID", WebPath.VirtualAppPath + "Tickets/frmTicket.aspx?ticketid={0}&showreply=true"),
                    new HGUrlColumn("TicketID", "javascript:GenericPopup('" + WebPath.VirtualAppPath + "Tickets/frmTicket.aspx?ticketid={0}&popup=true', 'ticket{0}', 'width=900,height=650,resizable=yes');"),
                    new HGCheckBoxColumn("TicketID")
                };

            if (hasPreview)
            {
                // Preview uses the inline ticket page URL in column 0, while double-click uses the
                // popup URL in column 1.
                superHyperGrid.PreviewUrlColumn = superHyperGrid.Columns[0] as HGUrlColumn;
                superHyperGrid.PreviewPaneCallback = "NavPreviewPane";
            }
            superHyperGrid.DoubleClickUrlColumn = superHyperGrid.Columns[1] as HGUrlColumn;

            //Now add the rest of the columns
            GridColumnFactory.CreateHypergridColumns(superHyperGrid, PageIDType.Ticket, out CustomFieldsVisible);

            //Add flags column
            if (mmd != null)
            {
                // Deleted and spam views get an extra IsDeleted flag. When mmd is null, no flags
                // column is assigned at all.
                if (mmd.Settings.IsDeleted == true || mmd.Settings.IsSpam == true)
                {
                    superHyperGrid.FlagsColumn = new HGFlagsColumn("Unread", "IsDeleted");
                }
                else
                {
                    superHyperGrid.FlagsColumn = new HGFlagsColumn("Unread");
                }
            }
        }

        /// <summary>
        /// lastUpdate is stamped before anything else, so even the null-metadata path returns a
        /// tick value, along with a count of 0 and an empty list.
        /// </summary>
        public static List<TicketGridRow> GetGridDataSource(string sessionKey, out int virtualCount, out long lastUpdate, int startRow, int endRow, TicketMetaData mmd, bool CustomFieldsVisible)
        {
            lastUpdate = DateTime.UtcNow.Ticks;
            virtualCount = 0;

            if (mmd == null)
            {
                return new List<TicketGridRow>();
            }

            List<TicketEntity> tickets = null;

            //Advanced Search - now handled through metadata
            if (mmd.ViewMode == TicketGridViewMode.AdvancedSearch)
            {
                // The shared LocalInstance is modified in place. Only sort order, tokens and
                // relevancy are overwritten, so all other criteria are whatever that instance
                // already holds. An empty query clears the token list to null.
                TicketSearchBaseParameters sp = TicketSearchBaseParameters.LocalInstance;
                sp.SortOrder = mmd.GetSortString();
                sp.SearchStringTokenList = (mmd.SearchQuery.IsNullOrEmpty()) ? null : SearchHelper.GetTokenList(mmd.SearchQuery);
                //Allows us to not have to sort the entire list before sending just the relevant parts back to the client
                sp.SortRelevancyDescending = mmd.SortField.EqualsInvariant("relevancy") && mmd.SortOrder.EqualsInvariant("desc");
                tickets = TicketLists.AdvancedSearchByRange(sp, startRow, endRow - startRow, out virtualCount, UserHelper.ManagementUser.UserID);
            }
            else
            {
                // The main filter comes from mmd.Settings. Its start date lies 240 months before
                // now.
                TicketSearchBaseParameters mainParameters = new TicketSearchBaseParameters
                {
                    UserID_Searching = UserHelper.ManagementUser.UserID,
                    SortOrder = mmd.GetSortString(),
                    IsUserDetail = (mmd.ViewMode == TicketGridViewMode.UserDetail),
                    Parameters =
                    {
                        DateStartUTC = DateTimeProxy.UtcNow.AddMonths(-240),
						BrandID = mmd.Settings.BrandID,
                        DepartmentID = mmd.Settings.DepartmentID,
						GroupID = mmd.Settings.GroupID,
                        UserID = mmd.Settings.UserID,
                        EmailAddress = mmd.Settings.Email,
                        UserID_Customer = mmd.Settings.UserID_Customer,
                        IsActive = mmd.Settings.IsActive,
                        IsOpen = mmd.Settings.IsOpen,
                        IsDeleted = mmd.Settings.IsDeleted,
                        IsSpam = mmd.Settings.IsSpam,
                        IsDraft = mmd.Settings.IsDraft
                    }
                };

                List<TicketSearchParameters> orParameters = new List<TicketSearchParameters>();

                // Each metadata item becomes one alternative parameter set, with the same
                // 240-month start date, and is passed to the search as an OR parameter.
                foreach (TicketMetaDataContent content in mmd.Items)
                {
                    orParameters.Add
                     (
                         new TicketSearchParameters
                         {
                             DateStartUTC = DateTimeProxy.UtcNow.AddMonths(-240),
                             BrandID = content.BrandID,
                             DepartmentID = content.DepartmentID,
							 GroupID = content.GroupID,
                             UserID = content.UserID,
                             EmailAddress = content.Email,
                             UserID_Customer = content.UserID_Customer,
                             IsActive = content.IsActive,
                             IsOpen = content.IsOpen,
                             IsDeleted = content.IsDeleted,
                             IsSpam = content.IsSpam,
                             IsDraft = content.IsDraft
                         });
                }
                //if this is a search operation, we need to use the search field and end the metadata query if there are more keywords
                if (mmd.SearchQuery.HasValue())
                {
                    //Save search query only for storage operations
                    mainParameters.SearchString_StorageOnly = mmd.SearchQuery;
                    
                    //if the input is a a ticket number, don't bother adding this search
                    if (mmd.SearchQuery.Length != 17 || !Regex.IsMatch(mmd.SearchQuery, @"[\w\d]{3}-[\w\d]{8}-[\w\d]{4}"))
                    {
                        // Token search is skipped for input shaped like a ticket number: 17
                        // characters in a 3-8-4 pattern, such as "ABC-12345678-WXYZ" (3+1+8+1+4).
                        // Any other length always adds tokens.
                        mainParameters.SearchStringTokenList = SearchHelper.GetTokenList(mmd.SearchQuery);
                    }

                    // The query is also offered as subject, email and ticket number alternatives,
                    // whether or not it looked like a ticket number.
                    orParameters.Add(new TicketSearchParameters { Subject = mmd.SearchQuery });
                    orParameters.Add(new TicketSearchParameters { EmailAddress = mmd.SearchQuery });
                    orParameters.Add(new TicketSearchParameters { TicketNumber = mmd.SearchQuery });

                    //Allows us to not have to sort the entire list before sending just the relevant parts back to the client
                    mainParameters.SortRelevancyDescending = mmd.SortField.EqualsInvariant("relevancy") && mmd.SortOrder.EqualsInvariant("desc");
                }

                // The second range argument is a row count, not an end index. For example, rows 0
                // to 95 request 95 tickets.
                tickets = TicketLists.AdvancedSearchByRange(mainParameters, startRow, endRow - startRow, out virtualCount, UserHelper.ManagementUser.UserID, false, orParameters.ToArray());
            }
            List<TicketGridRow> ticketRows = new List<TicketGridRow>();

            /*
             * Get the list custom fields in the list of tickets.
             * */
            List<Int32> ticketIDList = new List<int>();
            // Ticket IDs are collected so that custom field values can be loaded in one batch
            // call, instead of one call per ticket.
            foreach (TicketEntity ticket in tickets)
            {
                ticketIDList.Add(ticket.TicketID);
            }

            List<CustomDataFieldsInTicketEntity> cfInTickets;
            // The batch lookup runs only when there are tickets and the custom field columns are
            // visible. Its result is then filtered per ticket by TicketID.
            if (ticketIDList.Count > 0 && CustomFieldsVisible)
            {
                cfInTickets = CustomDataFieldsInTicketEntity.GetListFromTicketList(ticketIDList);

                foreach (var ticket in tickets)
                {
                    ticketRows.Add
                    (
                        GetTicketRow
                        (
                            ticket,
                            cfInTickets.Where(t => t.TicketID == ticket.TicketID).ToList()
                        )
                    );
                }
            }
            else
            {
                // Without the lookup, every row shares this same empty list.
                cfInTickets = new List<CustomDataFieldsInTicketEntity>();
                foreach (var ticket in tickets)
                {
                    ticketRows.Add(GetTicketRow(ticket, cfInTickets));
                }
            }

            return ticketRows;
        }

        /// <summary>
        /// Names stay unset whenever the cache has no matching entry. Group and department names
        /// pass through translation; the agent name does not.
        /// </summary>
        private static TicketGridRow GetTicketRow(TicketEntity ticket, List<CustomDataFieldsInTicketEntity> cfInTickets)
        {
            TicketGridRow retTicket = new TicketGridRow(ticket, cfInTickets);

            UserEntity agent = UserEntity.Cache.Get(ticket.UserID);
            if (agent != null)
            {
                retTicket.AgentName = agent.FullName;
            }

            GroupEntity group = GroupEntity.Cache.Get(ticket.GroupID);
            if (group != null)
            {
                retTicket.GroupName = TranslationHelper.GetTranslation(group.GroupName);
            }
            DepartmentEntity department = DepartmentEntity.Cache.Get(ticket.DepartmentID);
            if (department != null)
            {
                retTicket.DepartmentName = TranslationHelper.GetTranslation(department.DisplayName);
            }

            return retTicket;
        }
    }
}
