/*
 * Turns the clicks of two image buttons into two public events: ClearSearch and DoSearch. OnInit
 * attaches the click handlers. Clear empties the text box and raises ClearSearch. Go trims the
 * text and raises ClearSearch if it equals the label's placeholder text, otherwise DoSearch with
 * the query. Page_Load sets the label to the same filter-bar string that SearchText treats as
 * empty.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Common.XSS;
using EvbeDex.Web.Controls;
using EvbeDex.Web;
using EvbeDex.HyperControls;
using BridaNix.Data;
using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses.SessionDataClasses;

namespace BridaNix.MRS.Common.Controls
{
    public class SearchBar : UserControl
    {
        protected Label FilterBoxLabel;
        protected ButtonBarImageIcon btnGo;
        protected ButtonBarImageIcon btnClear;
        protected TextBox FilterBox;
        protected EvbeDex.Web.Controls.ScriptBlock filterbarScripts;

        public event EventHandler<SearchBarDoSearchEventArgs> DoSearch;
        public event EventHandler ClearSearch;

        public TextBox TextBox
        {
            get { return FilterBox; }
        }

        public Label Label
        {
            get { return FilterBoxLabel; }
        }

        public void InvokeClearSearch(EventArgs e)
        {
            // Copying the delegate to a local before the null check means a handler removed
            // between the check and the call cannot cause a null invocation.
            var clearSearchMethod = ClearSearch;
            if (clearSearchMethod != null)
                clearSearchMethod(this, e);
        }

        public void InvokeDoSearch(SearchBarDoSearchEventArgs e)
        {
            var doSearchMethod = DoSearch;
            if (doSearchMethod != null)
                doSearchMethod(this, e);
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            // Handlers are attached during init so they exist before ASP.NET raises postback click
            // events later in the lifecycle.
            btnGo.Click += new EventHandler(BtnGoOnClick);
            btnClear.Click += new EventHandler(BtnClearOnClick);
        }

        void BtnClearOnClick(object sender, EventArgs eventArgs)
        {
            TextBox.Text = string.Empty;
            InvokeClearSearch(EventArgs.Empty);
        }

        void BtnGoOnClick(object sender, EventArgs eventArgs)
        {
            var query = FilterBox.Text.Trim();

            // If the query is the search bar defaults then execute a clear search
            if (query == Label.Text)
            {
                InvokeClearSearch(EventArgs.Empty);
                return;
            }

            InvokeDoSearch(new SearchBarDoSearchEventArgs(query));
        }

        public string SearchText
        {
            get
            {
                // Unlike the Go handler, this compares the untrimmed text, so the placeholder with
                // surrounding spaces is returned as a real search string.
                return TextBox.Text == GlobalStrings.FilterBarSearchString ? "" : TextBox.Text;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            FilterBoxLabel.Text = GlobalStrings.FilterBarSearchString;
        }
    }

    public class SearchBarDoSearchEventArgs : EventArgs
    {
        public string Query { get; set; }

        /// <summary>
        /// In this control the query is always the trimmed box text, and may be an empty string
        /// when the box held only whitespace.
        /// </summary>
        public SearchBarDoSearchEventArgs(string query)
        {
            Query = query;
        }
    }
}
