/*
 * Searches resolved tickets and lists up to ten matches as TicketResultRow controls. A search
 * starts either from a ticket or chat, whose search string SearchHelper builds, or from the text
 * box button. Each entry point sets IsLoaded and calls DoSearch. Render reads IsLoaded to show
 * either a please-wait message or the search interface.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using EvbeDex.Web.Controls;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data;
using BridaNix.Data.SpecialQueries;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Security;
using BridaNix.HelperClasses.Searching;
using BridaNix.MRS.Main.TicketPanels;

namespace BridaNix.MRS.UserControls
{
    public partial class TicketSearch : UserControl
    {
        #region Properties

        public TextBox SearchBoxObject { get { return this.SearchBox; } }

        /// <summary>
        /// Stays false until a FillKBSearch overload or the search button runs in this request;
        /// while false, Render shows the please-wait text instead of KBInterface.
        /// </summary>
        public bool IsLoaded = false;

        #endregion

        #region Events

        protected void Page_Load(object sender, EventArgs e)
        {
            this.KBSearchNoResults.Text = "";
        }

        /// <summary>
        /// Searches resolved tickets using a search string built from the ticket.
        /// </summary>
        public void FillKBSearch(TicketEntity ticket)
        {
            this.IsLoaded = true;
            // A null ticket still sets IsLoaded, so the interface is shown with no search run.
            if (ticket != null)
                this.DoSearch(SearchHelper.GetSearchStringForTicket(ticket));
        }

        /// <summary>
        /// Searches resolved tickets using a search string built from the chat.
        /// </summary>
        public void FillKBSearch(ChatEntity chat)
        {
            this.IsLoaded = true;
            if (chat != null)
                this.DoSearch(SearchHelper.GetSearchStringForChat(chat));
        }

        protected void SearchKBButton_Click(object sender, EventArgs e)
        {
            this.IsLoaded = true;
            this.DoSearch(this.SearchBox.Text);
        }

        private void DoSearch(string searchstring)
        {
            List<TicketEntity> results = new List<TicketEntity>();
            try
            {
                TicketSearchParameters tsp = new TicketSearchParameters() { HasResolution = true, MaxResults = 10, SearchString_StorageOnly = searchstring, SearchStringTokenList = SearchHelper.GetTokenList(searchstring, false) };
                // A non-empty search string whose token list comes back null gets an empty token
                // string rather than null; a null or empty search string keeps null.
                if (tsp.SearchStringTokenList == null && !string.IsNullOrEmpty(searchstring))
                    tsp.SearchStringTokenList = string.Empty;

                // Asks for rows 0 to 10 as the current management user; MaxResults already caps
                // the set at 10.
                results = TicketLists.AdvancedSearch(tsp, 0, 10, UserHelper.ManagementUser.UserID);
            }
            catch (Exception ex)
            {
                // A failed search is reported and leaves results empty, so the no-results message
                // shows.
                ProblemHandler.ReportProblem(ex);
            }

            // Get the ticket statuses in a dictionary for lookup.
            Dictionary<int, TicketStatusEntity> statuses = Data.Caching.TicketStatusCache.GetDictionary();

            // Old rows are cleared first, so a repeat search replaces rather than appends results;
            // every row shares the same status dictionary.
            this.ResultsPlaceholder.Controls.Clear();
            foreach (TicketEntity ticket in results)
            {
                var ctr = new TicketResultRow(ticket)
                {
                    NavigateTarget = "_blank",
                    TicketStatuses = statuses,
                    CustomerSide = false
                };

                this.ResultsPlaceholder.Controls.Add(ctr);
            }

            this.KBSearchNoResults.Text = GlobalStrings.NoItemsInThisView;
            this.NoResultsDiv.Visible = results.Count == 0;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (!IsLoaded)
            {
                this.NoResultsDiv.Visible = true;
                this.KBSearchNoResults.Text = GlobalStrings.PleaseWaitForData;
            }
            else
            {
                this.KBInterface.Visible = true;
            }
            base.Render(writer);
        }
        #endregion
    }
}
