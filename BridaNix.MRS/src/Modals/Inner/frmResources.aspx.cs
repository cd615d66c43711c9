using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI.WebControls;
using EvbeDex.Web;
using BridaNix.Data;

namespace BridaNix.MRS.Modals.Inner
{
    /// <summary>
    /// Resources page for the ticket and chat screens
    /// </summary>
    public class frmResources : BridaNix.MRS.HelperClasses.CustomPage
    {
        protected System.Web.UI.UpdatePanel upTPH;
        protected EvbeDex.HyperControls.HyperTabStrip TabStrip;
        protected EvbeDex.HyperControls.HyperTabItem tabRelated;
        protected EvbeDex.HyperControls.HyperTabItem tabSearch;
        protected EvbeDex.HyperControls.HyperMultiPage MP1;
        protected EvbeDex.HyperControls.HyperPageView PVRelated;
        protected System.Web.UI.UpdatePanel UpdatePanel2;
        protected Panel RelevantInterface;
        protected PlaceHolder RelevantPlaceholder;
        protected EvbeDex.Web.Controls.GlobalizedLabel lblRelevantNoResults;
        protected EvbeDex.HyperControls.HyperPageView PVSearch;
        protected System.Web.UI.UpdatePanel UpdatePanel1;
        protected Panel Panel1;
        protected EvbeDex.Web.Controls.HyperTextBox SearchBox;
        protected EvbeDex.Web.Controls.ButtonBarIcon btnSearch;
        protected Panel SearchInterface;
        protected PlaceHolder SearchPlaceholder;
        protected EvbeDex.Web.Controls.GlobalizedLabel lblSearchNoResults;

        /// <summary>
        /// Gets or sets the brand ID used for the knowledge base search
        /// </summary>
        public int BrandID
        {
            get
            {
                // ViewState stores the brand as a boxed int, so the cast yields null when it was
                // never set and the getter then falls back to 0.
                return (int?)ViewState["BrandID"] ?? 0;
            }
            set
            {
                ViewState["BrandID"] = value;
            }
        }

        /// <summary>
        /// Called when the page is being initialized
        /// </summary>
        /// <param name="e"> Indicates the send and event args.</param>
        protected override void OnInit(EventArgs e)
        {
            //Events
            btnSearch.Click += new EventHandler(btnSearch_Click);
            //Call base
            base.OnInit(e);
        }

        /// <summary>
        /// Called when the page is being loaded
        /// </summary>
        /// <param name="sender">Indicates the event sender.</param>
        /// <param name="e">Indicates the send and event args.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Any value of "type" other than "tickets", including none at all, treats the page as
            // a knowledge-base search.
            if (Request.QueryString["type"] == "tickets")
                Title = GlobalStrings.ResolvedTickets;
            else
                Title = GlobalStrings.SearchKB;

            (this.Master as EvbeDex.MasterPages.V5.Inner).HideTitleBar = true;

            // The related results are built only on the first request; on postback the search
            // button fills the separate search tab instead.
            if (!IsPostBack)
            {
                DoInitialSearch();
            }
        }
		
		/// <summary>
		/// Searches for resolved tickets or KB entries
		/// </summary>
		/// <param name="sender">Indicates the event sender.</param>
		/// <param name="e">Indicates the send and event args.</param>
		protected void btnSearch_Click(object sender, EventArgs e)
		{
			// Manual searches always pass initial as false, so they fill the search tab and never
			// overwrite the related results from the first load.
			if (Request.QueryString["type"] == "tickets")
				DoResolutionSearch(SearchBox.Text);
			else
				DoKBSearch(SearchBox.Text);
			
			SearchBox.Focus();
		}
		
        /// <summary>
        /// Sets the brand ID for the page based on a given department
        /// </summary>
        /// <param name="departmentID">The ID of the department the search is for.</param>
        public void SetBrand(int departmentID)
        {
            // An unknown department leaves BrandID unchanged, which is 0 unless it was set
            // earlier.
            var department = DepartmentEntity.Cache.Get(departmentID);
            if (department != null)
                this.BrandID = department.BrandID;
        }

        /// <summary>
        /// Does the initial search and fills in the information
        /// </summary>
        public void DoInitialSearch()
        {
            SearchBox.Text = string.Empty;
            // The query parameters are checked in a fixed order, ticket, then chat, then call log,
            // and the first non-zero one wins, so a URL carrying several ids only uses the first.
            int id = Request.QueryInt("ticketId");
            if (id != 0)
            {
                TicketEntity ticket = TicketEntity.GetByTicketID(id);

                if (ticket != null)
                {
                    SetBrand(ticket.DepartmentID);
                    // Only tickets can be matched against resolved tickets; chats and call logs
                    // always get a knowledge-base search.
                    if (Request.QueryString["type"] == "tickets")
                        DoResolutionSearch(BridaNix.HelperClasses.Indexing.SearchHelper.GetSearchStringForTicket(ticket), true);
                    else
                        DoKBSearch(BridaNix.HelperClasses.Indexing.SearchHelper.GetSearchStringForTicket(ticket), true);
                }

                // Returning here means a ticket id that matches no ticket shows nothing at all,
                // not even the no-results label.
                return;
            }

            id = Request.QueryInt("chatId");
            if (id != 0)
            {
                ChatEntity chat = ChatEntity.GetByChatID(id);

                if (chat != null)
                {
                    SetBrand(chat.DepartmentID);
                    DoKBSearch(BridaNix.HelperClasses.Indexing.SearchHelper.GetSearchStringForChat(chat), true);
                }

                return;
            }

            id = Request.QueryInt("callLogId");
            if (id != 0)
            {
                CallLogEntity callLog = CallLogEntity.GetByCallLogID(id);

                if (callLog != null)
                {
                    SetBrand(callLog.DepartmentID);
                    DoKBSearch(BridaNix.HelperClasses.Indexing.SearchHelper.GetSearchStringForCallLog(callLog), true);
                }

                return;
            }

            // Reached only when no id was supplied, so the search tab starts by showing its
            // empty-results message.
            lblSearchNoResults.Visible = true;
        }

        /// <summary>
        /// Does a knowledge base search
        /// </summary>
        /// <param name="searchString">String to search on</param>
        /// <param name="initial">Indicates if this is the initial search</param>
        public void DoKBSearch(string searchString, bool initial = false)
        {
            // The initial search targets the related tab and later searches target the search tab,
            // so each tab keeps its own results.
            if (initial)
            {
                RelevantPlaceholder.Controls.Clear();
                foreach (PlaceHolder row in GetArticles(searchString))
                    RelevantPlaceholder.Controls.Add(row);

                // The label is driven by the row count, so an empty or failed search shows the
                // no-results text.
                lblRelevantNoResults.Visible = RelevantPlaceholder.Controls.Count == 0;
            }
            else
            {
                SearchPlaceholder.Controls.Clear();
                foreach (PlaceHolder row in GetArticles(searchString))
                    SearchPlaceholder.Controls.Add(row);

                lblSearchNoResults.Visible = SearchPlaceholder.Controls.Count == 0;
            }
        }

        /// <summary>
        /// Does a ticket search
        /// </summary>
        /// <param name="searchString">String to search on</param>
        /// <param name="initial">Indicates if this is the initial search</param>
        public void DoResolutionSearch(string searchString, bool initial = false)
        {
            if (initial)
            {
                RelevantPlaceholder.Controls.Clear();
                foreach (PlaceHolder row in GetResolutions(searchString))
                    RelevantPlaceholder.Controls.Add(row);

                lblRelevantNoResults.Visible = RelevantPlaceholder.Controls.Count == 0;
            }
            else
            {
                SearchPlaceholder.Controls.Clear();
                foreach (PlaceHolder row in GetResolutions(searchString))
                    SearchPlaceholder.Controls.Add(row);

                lblSearchNoResults.Visible = SearchPlaceholder.Controls.Count == 0;
            }
        }

        /// <summary>
        /// Gets articles based on the search string
        /// </summary>
        /// <param name="searchString">String to search on</param>
        /// <returns>Returns articles as a list of controls to later be added</returns>
        public List<PlaceHolder> GetArticles(string searchString)
        {
            var tempList = new List<PlaceHolder>();
            List<BridaNix.HelperClasses.Indexing.SearchHelper.SearchResultItem> items = null;

			//Get max words and max score for highlighing percentage
			int maxWords = 0;
			double maxScore = 0.0;
            // Any search failure is swallowed, and items stays null, so the page shows no results
            // instead of an error.
            try
            {
                items = BridaNix.HelperClasses.Indexing.SearchHelper.SearchKBArticles(searchString, 10, 0, true, true, BrandID, 0, true, false);
                foreach (BridaNix.HelperClasses.Indexing.SearchHelper.SearchResultItem item in items)
                {
                    // The highest word count and score across the batch are the basis for each
                    // row's relative relevance, so both loops must run over the same items.
                    maxWords = Math.Max(maxWords, item.Words);
                    maxScore = Math.Max(maxScore, item.Score);
                }
            }
            catch { }

            if (items != null)
            {
                foreach (BridaNix.HelperClasses.Indexing.SearchHelper.SearchResultItem item in items)
                {
                    tempList.Add(
                        new Common.Controls.KBResultRow(item.TheArticle)
                        {
                            IsManagement = true,
                            NavigateTarget = "_blank",
                            Relevancy = (int)item.GetRelevanceScore(maxWords, maxScore),
                        });
                }
            }

            return tempList;
        }

        /// <summary>
        /// Gets resolutions based on the search string
        /// </summary>
        /// <param name="searchString">String to search on</param>
        /// <returns>Returns resolutions as a list of controls to later be added</returns>
        public List<PlaceHolder> GetResolutions(string searchString)
        {
            var tempList = new List<PlaceHolder>();
            List<TicketEntity> items = null;

            try
            {
                BridaNix.Data.SpecialQueries.TicketSearchBaseParameters parameters = new BridaNix.Data.SpecialQueries.TicketSearchBaseParameters()
                {
                    HasResolution = true,
                    MaxResults = 10,
                    SearchString_StorageOnly = searchString,
                    SearchStringTokenList = BridaNix.HelperClasses.Indexing.SearchHelper.GetTokenList(searchString)
                };

                // When tokenizing a non-empty search string gives null, an empty token list is set
                // instead, so a token list is present whenever there is search text.
                if (parameters.SearchStringTokenList == null && !string.IsNullOrEmpty(searchString))
                    parameters.SearchStringTokenList = "";

                // The user ID is passed along with the parameters, and results are capped at 10.
                items = BridaNix.Data.SpecialQueries.TicketLists.AdvancedSearch(parameters, 0, 10, HelperClasses.UserHelper.ManagementUser.UserID);
            }
            catch { }

            // The status dictionary is read once and shared by every row instead of being looked
            // up per ticket.
            var tickStatuses = TicketStatusEntity.Cache.GetDictionary();

            if (items != null)
            {
                foreach (TicketEntity item in items)
                {
                    tempList.Add(
                        new BridaNix.MRS.Main.TicketPanels.TicketResultRow(item)
                        {
                            NavigateTarget = "_blank",
                            TicketStatuses = tickStatuses,
                            CustomerSide = false,
                        });
                }
            }

            return tempList;
        }
    }
}
