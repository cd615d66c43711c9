/*
 * Shows a read-only preview of one tracked website visitor, split across tabs for visitor details,
 * page history and summary, invitation history and summary, custom variables and a map. Data comes
 * from the UserTrackingPreviewManager's current snapshot: the first load records and takes a
 * snapshot, then SetupForm passes it to every tab control and builds the header. Refresh takes a
 * fresh snapshot and rebuilds, while print rebuilds and calls client script. The chosen tab is
 * stored in session by the ChangeTabIndex page method and read back through SelectedTabIndex on
 * the next first load.
 */
using System;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.HelperClasses.Chat;
using BridaNix.HelperClasses.Security;
using BridaNix.HelperClasses.Tracking;
using BridaNix.MRS.Common;
using BridaNix.MRS.HelperClasses;
using System.Web;
using System.Web.UI;
using System.Web.Services;
using System.Web.Script.Services;
using Telerik.Web.UI;
using System.Linq;
using BridaNix.MRS.UserControls;
using System.Web.UI.WebControls;
using BridaNix.HelperClasses;
using BridaNix.MRS.UserControls.WhosOnControls;

namespace BridaNix.MRS.WhosOn
{
    public class frmWhosOnPreview : CustomPage
    {
        protected EvbeDex.Web.Controls.ButtonBarIcon btnPrint;
        protected EvbeDex.Web.Controls.ButtonBarIcon btnRefresh;
        protected Telerik.Web.UI.RadTabStrip TabStrip;
        protected Telerik.Web.UI.RadTab tabVisitor;
        protected Telerik.Web.UI.RadTab tabPageHistory;
        protected Telerik.Web.UI.RadTab tabPageSummary;
        protected Telerik.Web.UI.RadTab tabInvitationHistory;
        protected Telerik.Web.UI.RadTab tabInvitationSummary;
        protected Telerik.Web.UI.RadTab tabCustomVariables;
        protected Telerik.Web.UI.RadTab tabMap;
        protected Telerik.Web.UI.RadMultiPage MP1;
        protected Telerik.Web.UI.RadPageView PVVisitor;
        protected System.Web.UI.UpdatePanel UpdatePanel5;
        protected BridaNix.MRS.UserControls.WhosOnControls.WhosOnVisitor pgeVisitor;
        protected Telerik.Web.UI.RadPageView PVPageHistory;
        protected System.Web.UI.UpdatePanel UpdatePanel2;
        protected BridaNix.MRS.UserControls.WhosOnControls.WhosOnPageHistory pgePageHistory;
        protected Telerik.Web.UI.RadPageView PVPageSummary;
        protected System.Web.UI.UpdatePanel UpdatePanel3;
        protected BridaNix.MRS.UserControls.WhosOnControls.WhosOnPageSummary pgePageSummary;
        protected Telerik.Web.UI.RadPageView PVInvitationHistory;
        protected System.Web.UI.UpdatePanel UpdatePanel4;
        protected BridaNix.MRS.UserControls.WhosOnControls.WhosOnInvitationHistory pgeInvitationHistory;
        protected Telerik.Web.UI.RadPageView PVInvitationSummary;
        protected System.Web.UI.UpdatePanel UpdatePanel6;
        protected BridaNix.MRS.UserControls.WhosOnControls.WhosOnInvitationSummary pgeInvitationSummary;
        protected Telerik.Web.UI.RadPageView PVCustomVariables;
        protected System.Web.UI.UpdatePanel UpdatePanel7;
        protected BridaNix.MRS.UserControls.WhosOnControls.WhosOnCustomVariables pgeCustomVariables;
        protected Telerik.Web.UI.RadPageView PVMap;
        protected System.Web.UI.UpdatePanel UpdatePanel1;
        protected BridaNix.MRS.UserControls.MapControl Map;
        protected System.Web.UI.WebControls.LinkButton MapLinkButton;

        #region Public Properties

        /// <summary>
        /// Each read goes back to UserTrackingPreviewManager.Current, so SetupForm and
        /// GenerateHeader always see whatever snapshot the manager holds at that moment.
        /// </summary>
        public UserTrackingPreviewItem CurrentSnapshot
        {
            get
            {
                return UserTrackingPreviewManager.Current;
            }
        }
        
        public string VPath { get { return EvbeDex.Web.WebPath.VirtualAppPath; } }

        protected override void OnInit(EventArgs e)
        {
            btnRefresh.Click += new EventHandler(btnRefresh_Click);
            MapLinkButton.Click += new EventHandler(MapLinkButton_Click);
            btnPrint.Click += new EventHandler(btnPrint_Click);
            base.OnInit(e);
            // Runs after the handlers are wired and base init is done; Response.Redirect(string)
            // ends the response, so without a visitor key no Page_Load or click handler runs.
            if (PreviewVisitorID == null) Response.Redirect("~/Default.aspx");
        }
        
        /// <summary>
        /// Loads the Web Page.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.WhosOn;
            // Binds the tab strip to the multipage by UniqueID, so selecting a tab switches the
            // visible page view.
            TabStrip.MultiPageID = MP1.UniqueID;
            ((EvbeDex.MasterPages.V5.InnerPreview)(object)Master).ShouldPadContents = false;
            ((EvbeDex.MasterPages.V5.InnerPreview)(object)Master).EnablePageMethods();
            if (!IsPostBack)
            {
                // The snapshot is recorded and then taken before SetupForm reads CurrentSnapshot;
                // only on first load, so postbacks keep the snapshot until Refresh replaces it.
                UserTrackingPreviewManager.RecordSnapshot();
                UserTrackingPreviewManager.TakeSnapshot();
                SetupForm();

                //Setup the tab index
                int i = SelectedTabIndex;
                // Strip and multipage get the same index so the highlighted tab matches the shown
                // view; with nothing stored in session this is 0, the visitor tab.
                TabStrip.SelectedIndex = i;
                MP1.SelectedIndex = i;
            }
        }

        /// <summary>
        /// Visitor ID to Display
        /// </summary>
        public string PreviewVisitorID
        {
            get
            {
                // Null here makes OnInit redirect away from the page.
                return UserTrackingPreviewManager.PageVisitorKey;
            }
        }

        /// <summary>
        /// Handles the Click event of the btnPrint control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void btnPrint_Click(object sender, EventArgs e)
        {
            SetupForm();
            ScriptManager.RegisterClientScriptBlock(Page, GetType(), "OpenPrintWindow", "PrintInNewWindow();", true);
            // Clears the client flag that MapLinkButton_Click sets, so the map setup script runs
            // again the next time the map tab is opened.
            ScriptManager.RegisterClientScriptBlock(Page, GetType(), "ResetLoadedMap", "LoadedMap = false;", true);
        }

        protected void MapLinkButton_Click(object sender, EventArgs e)
        {
            // Marks the map as loaded, calls STSetupMap after 1000 ms only if that function exists
            // on the window, and resizes the canvas.
            ScriptManager.RegisterStartupScript(this, GetType(), "LoadedMap", "LoadedMap=true; if (self.STSetupMap) setTimeout('STSetupMap();',1000);resizeCanvas();", true);
        }
        
        /// <summary>
        /// Handles the Click event of the btnRefresh control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void btnRefresh_Click(object sender, EventArgs e)
        {
            // A new snapshot is taken before SetupForm so every tab and the header show current
            // data rather than the first-load snapshot.
            UserTrackingPreviewManager.TakeSnapshot();
            SetupForm();
            ScriptManager.RegisterClientScriptBlock(Page, GetType(), "ResetLoadedMap", "LoadedMap = false;", true);
        }

        #endregion

        #region Private Methods

        private void SetupForm()
        {
            // With no snapshot, the tab controls and header are left as they were.
            if (CurrentSnapshot == null) return;

            GenerateHeader(CurrentSnapshot.Visitor);

            pgeVisitor.Setup(CurrentSnapshot);
            pgePageHistory.Setup(CurrentSnapshot.Visitor, true);
            pgePageSummary.Setup(CurrentSnapshot.Visitor);
            pgeInvitationHistory.Setup(CurrentSnapshot.Visitor);
            pgeInvitationSummary.Setup(CurrentSnapshot.Visitor);
            pgeCustomVariables.Setup(CurrentSnapshot.Visitor);
            // The map is loaded from the visitor's client IP string.
            Map.LoadData(CurrentSnapshot.Visitor.ClientIPString);
        }

        public void GenerateHeader(UserTrackingItem user)
        {
            //Clear Previous Items
            HeaderLabels.Clear();
            // Labels are cleared before this check, so a null visitor leaves an empty header
            // instead of stale rows.
            if (user == null) return;
            
            // The two span ids are the targets of the script built below, letting postbacks
            // rewrite the status and time in place.
            string statusTD = string.Format("<span id=\"PreviewPaneTrackState\">{0}</span> ({1} <span id=\"PreviewPaneStatusArea\">{2}</span>)", CurrentSnapshot.StatusString, GlobalStrings.LastUpdatedOn, CurrentSnapshot.LastUpdate.ToLocalTime().ToLongTimeString());

            //Setup Whos On Visitor Header
            HeaderLabels.Add(GlobalStrings.IPAddress, user.ClientIPString);
            HeaderLabels.Add(GlobalStrings.Status, statusTD);

            // Only on postbacks (refresh or print) is a status-update script also registered; the
            // state reads the inactive text when the visitor key is no longer in
            // UserTrackingItemList.
            if (IsPostBack)
            {
                //Setup Last Refreshed and track current status
                string currentTrackState = UserTrackingItemList.ContainsKey(CurrentSnapshot.Visitor.Key) ? CurrentSnapshot.StatusString : GlobalStrings.Inactive;
        
                string script = string.Format("$(\"#PreviewPaneStatusArea\").html(\"{0}\");$(\"#PreviewPaneTrackState\").html(\"{1}\");", CurrentSnapshot.LastUpdate.ToLocalTime().ToLongTimeString(), currentTrackState);
                ScriptManager.RegisterClientScriptBlock(Page, GetType(), "UpdatePreviewPaneStatusArea", script, true);
            }
        }

        #endregion

        #region Public Methods
    
        /// <summary>
        /// returns the last selected tab index
        /// </summary>
        public int SelectedTabIndex
        {
            get
            {
                // Falls back to 0 when ChangeTabIndex has never stored a value in this session.
                int ind = 0;
                object stored = Session["frmWhosOnPreview_SelectedTabIndex"];
                if (stored != null) ind = (int)stored;
                return ind;
            }
        }

        /// <summary>
        /// Attempts to Take a Snapshot of the Current Visitor from the server and returns whether a snapshot was recorded.
        /// </summary>
        /// <param name="visitorKey"></param>
        /// <returns></returns>
        [WebMethod]
        [ScriptMethod]
        public static bool RecordSnapshot(string visitorKey)
        {
            // Page method for client script: finds the tracking item by key and returns the
            // manager's result for recording it.
            return UserTrackingPreviewManager.RecordSnapshot(UserTrackingItemList.GetTrackingItem(visitorKey));
        }

        /// <summary>
        /// Sets the Session Variables for the active index
        /// </summary>
        /// <param name="index"></param>
        [ScriptMethod, WebMethod]
        public static void ChangeTabIndex(int index)
        {
            // Stored as a boxed int, which SelectedTabIndex unboxes on the next non-postback load.
            HttpContext.Current.Session["frmWhosOnPreview_SelectedTabIndex"] = index;
        }
        #endregion
    }
}
