/*
 * Lists knowledge base articles that match a ticket, a chat or typed text, limited to one brand.
 * Initialize takes the brand from the department and clears IsLoaded. FillKBSearch and the search
 * button set IsLoaded and call DoSearch. DoSearch fetches up to ten results and rebuilds the
 * results placeholder, giving each row a relevancy measured against the highest word count and
 * score in the set. Render shows a please-wait message until a search has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EvbeDex.HyperControls;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Searching;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.UserControls
{
    public class KBSearch : System.Web.UI.UserControl
    {
        protected UpdatePanel UpdatePanel2;
        protected Panel KBInterface;
        protected GlobalizedLabel GlobalizedLabel1;
        protected HyperTextBox SearchBox;
        protected ButtonBarIcon SearchKBIcon;
        protected PlaceHolder ResultsPlaceholder;
        protected HtmlGenericControl NoResultsDiv;
        protected Label KBSearchNoResults;

        public TextBox SearchBoxObject
        {
            get { return SearchBox; }
        }

        /// <summary>
        /// Cleared by Initialize and set by each fill or search. Render reads it to choose between
        /// the waiting message and the search interface.
        /// </summary>
        public bool IsLoaded;
        public int BrandID;
        #region Event Handlers
        protected void Page_Load(object sender, EventArgs e)
        {
            // Cleared on every load. DoSearch or Render fills it in again before output.
            KBSearchNoResults.Text = "";
        }

        public void Initialize(int departmentID)
        {
            IsLoaded = false;
            var department = DepartmentCache.Get(departmentID);
            // An unknown department leaves BrandID as it was.
            if (department != null)
                BrandID = department.BrandID;
        }

        public void FillKBSearch(TicketEntity ticket)
        {
            SearchBox.Text = string.Empty;
            IsLoaded = true;
            if (ticket != null)
                DoSearch(SearchHelper.GetSearchStringForTicket(ticket));
            // Updates the panel whether or not a search ran, so the cleared box reaches the
            // browser on a partial postback.
            UpdatePanel2.Update();
        }

        public void FillKBSearch(ChatEntity chat)
        {
            SearchBox.Text = string.Empty;
            IsLoaded = true;
            if (chat != null)
                DoSearch(SearchHelper.GetSearchStringForChat(chat));
            UpdatePanel2.Update();
        }

        protected void SearchKBButton_Click(object sender, EventArgs e)
        {
            IsLoaded = true;
            DoSearch(SearchBox.Text);
        }

        #endregion

        private void DoSearch(string searchstring)
        {
            List<SearchHelper.SearchResultItem> theResults = null;
            int maxSentences = 0;
            double maxScore = 0;
            // Any failure in the search or the maxima loop is swallowed, and the control shows the
            // results gathered so far, or none.
            try
            {
                theResults = SearchHelper.SearchKBArticles(searchstring, 10, 0, true, true, BrandID);
                foreach (SearchHelper.SearchResultItem r in theResults)
                {
                    maxSentences = Math.Max(maxSentences, r.Words);
                    maxScore = Math.Max(maxScore, r.Score);
                }
            }
            catch { }

            if (theResults == null)
                theResults = new List<SearchHelper.SearchResultItem>();

            ResultsPlaceholder.Controls.Clear();
            foreach (SearchHelper.SearchResultItem sri in theResults)
            {
                // Both maxima come from this same result set, so each row's relevancy is computed
                // against the best result in it.
                ResultsPlaceholder.Controls.Add(new KBResultRow(sri.TheArticle) { IsManagement = true, NavigateTarget = "_blank", Relevancy = (int)sri.GetRelevanceScore(maxSentences, maxScore) });
            }
            // The no-results text is always set, but its div is shown only for an empty list.
            KBSearchNoResults.Text = GlobalStrings.NoItemsInThisView;
            NoResultsDiv.Visible = theResults.Count == 0;
        }

        protected override void Render(System.Web.UI.HtmlTextWriter writer)
        {
            // Before any search, the no-results div doubles as a please-wait notice.
            if (!IsLoaded)
            {
                NoResultsDiv.Visible = true;
                KBSearchNoResults.Text = GlobalStrings.PleaseWaitForData;
            }
            else
            {
                KBInterface.Visible = true;
            }

            base.Render(writer);
        }
    }
}
