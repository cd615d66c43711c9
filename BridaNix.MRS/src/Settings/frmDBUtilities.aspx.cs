/*
 * Database utilities settings page whose shrink button starts a background shrink job. On every
 * request it sets the compact button captions and calls the update methods for both jobs.
 */
using System;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using EvbeDex.Web.Controls;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Threads;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Settings
{
    public class frmDBUtilities : CustomPage
    {
        protected ButtonBarIcon RefreshIcon;
        protected HtmlTableRow CompactDatabaseButtonRow;
        protected System.Web.UI.WebControls.Button CompactDatabaseButton2;
        protected HtmlTableRow CompactDatabaseProgressRow;
        protected EvbeDex.Web.Controls.ProgressBar CompactDatabaseProgressBar;
        protected System.Web.UI.WebControls.Button CompactDatabaseCancelButton2;
        protected HtmlTableRow CompactDatabaseStatusTextRow;
        protected System.Web.UI.WebControls.Label CompactDatabaseStatusText;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // These two handlers are attached in code after base.OnInit; the shrink button's
            // handler is not attached here.
            CompactDatabaseButton2.Click += new EventHandler(CompactDatabaseButton2_Click);
            CompactDatabaseCancelButton2.Click += new EventHandler(CompactDatabaseCancelButton2_Click);
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // Captions are set on every load, not only the first, so each postback assigns them
            // again.
            CompactDatabaseButton2.Text = Strings.Settings.frmDBUtilities.StartCompacting;
            CompactDatabaseCancelButton2.Text = GlobalStrings.Cancel;
            UpdateCompactThread();
            UpdateShrinkThread();
        }
        public void UpdateCompactThread()
        {
        }
        public void UpdateShrinkThread()
        {
        }
        private void CompactDatabaseButton2_Click(object sender, EventArgs e)
        {
        }
        private void CompactDatabaseCancelButton2_Click(object sender, EventArgs e)
        {
        }
        protected void ShrinkDatabaseButton_Click(object sender, EventArgs e)
        {
            // The job comes from the static Current property rather than a new instance, and it is
            // started from the request that handled the click.
            ShrinkDatabaseThread thread = ShrinkDatabaseThread.Current;
            thread.Start();
            UpdateShrinkThread();
        }
    }
}
