/*
 * Code-behind for a reminder popup that lists active event reminders in a user grid and, for
 * system administrators, a system-wide grid, each on its own tab. GenerateGrids rebuilds both
 * grids from the reminder store on first load and after every action (dismiss, dismiss all,
 * snooze, sort, timer tick, show-snoozed toggle), and the count fields it fills drive the tab
 * labels, page title and header link text set in OnPreRender. Sort order, the selected tab and the
 * snooze checkbox are shared by both grids. Dismiss and snooze act on checked rows only after
 * matching their ids against the currently active reminders.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.MRS.HelperClasses;
using EvbeDex.HyperControls;
using EvbeDex.Web.Controls;

namespace BridaNix.MRS.Alerts
{
    public partial class frmAlertPopup : CustomPage
    {
        /// <summary>
        /// Snooze durations, indexed in step with the labels built in SetupSnoozeList and with
        /// ddSnooze.SelectedIndex, so the three must keep the same order and length (12 entries).
        /// </summary>
        private readonly TimeSpan[] SnoozeList = {
                                                     new TimeSpan(0, 15, 0),
                                                     new TimeSpan(0, 30, 0),
                                                     new TimeSpan(1, 0, 0),
                                                     new TimeSpan(2, 0, 0),
                                                     new TimeSpan(3, 0, 0),
                                                     new TimeSpan(4, 0, 0),
                                                     new TimeSpan(5, 0, 0),
                                                     new TimeSpan(6, 0, 0),
                                                     new TimeSpan(12, 0, 0),
                                                     new TimeSpan(24, 0, 0),
                                                     new TimeSpan(2, 0, 0, 0),
                                                     new TimeSpan(3, 0, 0, 0)
                                                 };

        /// <summary>
        /// True when the selected tab shows the SystemTab page view; it decides which grid and
        /// which reminder scope the dismiss and snooze actions use.
        /// </summary>
        private bool systemLevel
        {
            get { return TabStrip.SelectedTab.PageViewID == "SystemTab"; }
        }

        /// <summary>
        /// Sort expression kept in session so it survives postbacks and is shared by both grids; it
        /// names DataTable columns, and defaults to "Time desc" (newest first).
        /// </summary>
        private string SortString
        {
            get
            {
                if (Session["LastAlertPopupSortString"] == null)
                    return "Time desc";
                return (string) Session["LastAlertPopupSortString"];
            }
            set { Session["LastAlertPopupSortString"] = value; }
        }

        /// <summary>
        /// Session-backed counter that reads as 0 until a value has been stored; the two properties
        /// below follow the same pattern with their own keys.
        /// </summary>
        public int LastUserCount
        {
            get
            {
                object result = Session["AlertPopupLastUserCount"];
                if (result != null)
                    return (int) result;
                return 0;
            }
            set { Session["AlertPopupLastUserCount"] = value; }
        }

        public int LastDomainCount
        {
            get
            {
                object result = Session["AlertPopupLastDomainCount"];
                if (result != null)
                    return (int) result;
                return 0;
            }
            set { Session["AlertPopupLastDomainCount"] = value; }
        }

        public int LastSystemCount
        {
            get
            {
                object result = Session["AlertPopupLastSystemCount"];
                if (result != null)
                    return (int) result;
                return 0;
            }
            set { Session["AlertPopupLastSystemCount"] = value; }
        }

        private HyperGrid GetHyperGrid()
        {
            return (systemLevel ? HyperGridSystem : HyperGridUser);
        }

        /// <summary>
        /// Collects the ids of reminders the caller may act on, as strings so they compare directly
        /// with grid row ids. A sysadmin on the system tab gets all active reminders (null user);
        /// everyone else gets only their own, so checked rows from the other scope are ignored.
        /// </summary>
        private HashSet<string> GetActiveReminderIds()
        {
            var ids = new HashSet<string>();
            var reminders = systemLevel && UserHelper.ManagementUser.IsSysAdmin
                ? EventReminderEntity.GetActiveRemindersForUser(null)
                : EventReminderEntity.GetActiveRemindersForUser(UserHelper.ManagementUser.UserID);
            foreach (EventReminderEntity r in reminders)
            {
                if (r != null)
                    ids.Add(r.ReminderID.ToString());
            }
            return ids;
        }

        #region Data Members
        /// <summary>
        /// Counters filled by GenerateRow and the grid builders during the current request;
        /// OnPreRender reads them to pick the opening tab and build the title.
        /// </summary>
        int totalReminders = 0;
        int totalRemindersSystem = 0;
        int totalRemindersUser = 0;
        #endregion

        #region Event handlers
        /// <summary>
        /// Event wiring happens before the base OnInit so handlers are attached before postback
        /// events are raised. Both grids share one sort handler.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            btnDismiss.Click += btnDismiss_Click;
            btnDismissAll.Click += btnDismissAll_Click;
            btnSnooze.Click += btnSnooze_Click;
            HyperGridUser.SortChanged += HyperGrid1_SortChanged;
            HyperGridSystem.SortChanged += HyperGrid1_SortChanged;

            lnkItemSelectedUser.Click += lnkItemSelectedUser_Click;
            lnkItemSelectedSystem.Click += lnkItemSelectedSystem_Click;
            tmrRefresh.Tick += tmrRefresh_Tick;
            chkShowSnooze.CheckedChanged += chkShowSnooze_CheckedChanged;
            base.OnInit(e);
        }

        void chkShowSnooze_CheckedChanged(object sender, EventArgs e)
        {
            GenerateGrids();
        }

        void tmrRefresh_Tick(object sender, EventArgs e)
        {
            GenerateGrids();
        }

        /// <summary>
        /// Shows the first checked system row's reminder in the info label. With no checked row the
        /// label is cleared and the grids are rebuilt; otherwise the row id is looked up among all
        /// active reminders.
        /// </summary>
        void lnkItemSelectedSystem_Click(object sender, EventArgs e)
        {
            lblInfoSystem.Text = "";

            if (HyperGridSystem.CheckedRows.Count == 0)
            {
                GenerateGrids();
                return;
            }

            string guid = HyperGridSystem.CheckedRows[0];
            //Check if it exists in our list of active reminders
            foreach (EventReminderEntity r in EventReminderEntity.GetActiveRemindersForUser(null))
            {
                var de = r as EventReminderEntity;
                if (de == null) continue;
                if (de.ReminderID.ToString() != guid) continue;
                // Subject and body are HTML-encoded before the CRLF-to-br replacement, so the user
                // text is escaped while the inserted line-break tags still render.
                lblInfoSystem.Text = "<b>" + HttpUtility.HtmlEncode(de.Subject) + "</b><br /><br />" + HttpUtility.HtmlEncode(de.BodyText).Replace("\r\n", "<br />");
                GenerateGrids();
                return;
            }
        }

        /// <summary>
        /// Same as the system handler, but the lookup is limited to the current user's active
        /// reminders.
        /// </summary>
        void lnkItemSelectedUser_Click(object sender, EventArgs e)
        {
            lblInfoUser.Text = "";

            if (HyperGridUser.CheckedRows.Count == 0)
            {
                GenerateGrids();
                return;
            }

            string guid = HyperGridUser.CheckedRows[0];
            //Check if it exists in our list of active reminders
            foreach (EventReminderEntity r in EventReminderEntity.GetActiveRemindersForUser(UserHelper.ManagementUser.UserID))
            {
                var de = r as EventReminderEntity;
                if (de == null) continue;
                if (de.ReminderID.ToString() != guid) continue;
                lblInfoUser.Text = "<b>" + HttpUtility.HtmlEncode(de.Subject) + "</b><br /><br />" + HttpUtility.HtmlEncode(de.BodyText).Replace("\r\n", "<br />");
                GenerateGrids();
                return;
            }
        }

        /// <summary>
        /// Deletes each checked row of the current tab's grid whose id is in the active set and
        /// parses as an integer; other ids are skipped without error.
        /// </summary>
        protected void btnDismiss_Click(object sender, EventArgs e)
        {
            int id;
            HashSet<string> activeIds = GetActiveReminderIds();
            foreach (string guid in GetHyperGrid().CheckedRows)
            {
                if (activeIds.Contains(guid) && Int32.TryParse(guid, out id))
                    EventReminderEntity.Delete(id);
            }
            GenerateGrids();
        }

        /// <summary>
        /// Deletes all reminders in the current scope (everything for a sysadmin on the system tab,
        /// otherwise the user's own), passing the show-snoozed state along, then registers a script
        /// that closes the popup once the response is applied.
        /// </summary>
        protected void btnDismissAll_Click(object sender, EventArgs e)
        {
            if (systemLevel && UserHelper.ManagementUser.IsSysAdmin)
                EventReminderEntity.DeleteForUser(null, chkShowSnooze.Checked);
            else
                EventReminderEntity.DeleteForUser(UserHelper.ManagementUser.UserID, chkShowSnooze.Checked);
            GenerateGrids();
            ScriptManager.RegisterStartupScript(this, GetType(), "closepopupnow", "ClosePopup();", true);
        }

        /// <summary>
        /// The selected dropdown index picks the duration; e.g. index 1 gives 30 minutes, so a
        /// reminder snoozed at 14:00 UTC gets SnoozeTimeUTC 14:30 and is hidden by the grid filters
        /// until then unless show-snoozed is checked.
        /// </summary>
        protected void btnSnooze_Click(object sender, EventArgs e)
        {
            TimeSpan span = SnoozeList[ddSnooze.SelectedIndex];
            int id;
            HashSet<string> activeIds = GetActiveReminderIds();
            foreach (string guid in GetHyperGrid().CheckedRows)
            {
                if (activeIds.Contains(guid) && Int32.TryParse(guid, out id))
                {
                    EventReminderEntity reminder = EventReminderEntity.Get(id);
                    reminder.SnoozeTimeUTC = DateTime.UtcNow.Add(span);
                    reminder.Save();
                }
            }
            GenerateGrids();
        }

        /// <summary>
        /// On first load the system tab opens only when it has reminders, the user grid has none
        /// and the second tab exists and is visible; TabStrip and MP1 get the same index so tab and
        /// page view stay in step.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            if (!IsPostBack)
            {
                int selectIndex = 0;
                if (totalRemindersSystem > 0 && totalRemindersUser == 0)
                    if (TabStrip.Tabs.Count >= 2 && TabStrip.Tabs[1].Visible)
                        selectIndex = 1;
                TabStrip.SelectedIndex = selectIndex;
                MP1.SelectedIndex = selectIndex;
            }
            base.OnPreRender(e);
            // totalReminders counts rows from both grids, so a sysadmin sees the combined total.
            Title = GlobalStrings.Reminders + " (" + totalReminders + ")";

            // Tell top level page how many reminders
            string text = GlobalStrings.Reminders;
            if (totalReminders > 0)
                text += " (" + totalReminders + ")";

            // Writes the reminder label, with the count when above zero, into the HeaderAlertsLink
            // element of the window that opened this popup, if there is one.
            ScriptManager.RegisterStartupScript(Page, GetType(), "remindersText", "if (window.opener) { var el = window.opener.parent.document.getElementById('HeaderAlertsLink'); if (el) el.innerHTML = '" + text + "'; }", true);
        }

        void HyperGrid1_SortChanged(object sender, HyperGrid.SortChangedEventArgs args)
        {
            SortString = args.SortString;
            GenerateGrids();
        }
        #endregion

        #region functions
        /// <summary>
        /// Builds localized labels whose order matches SnoozeList; each item value is the span in
        /// whole minutes, e.g. 2 days gives 2880.
        /// </summary>
        private void SetupSnoozeList()
        {
            var hourFormat = GlobalStrings.HourFormatString;
            var hoursFormat = GlobalStrings.HoursFormatString;
            var minutesFormat = GlobalStrings.MinutesFormatString;
            var daysFormat = GlobalStrings.DaysFormatString;
            string[] displayList = {
                               String.Format(minutesFormat, 15), 
                               String.Format(minutesFormat, 30), 
                               String.Format(hourFormat, 1), 
                               String.Format(hoursFormat, 2), 
                               String.Format(hoursFormat, 3), 
                               String.Format(hoursFormat, 4), 
                               String.Format(hoursFormat, 5),
                               String.Format(hoursFormat, 6),
                               String.Format(hoursFormat, 12), 
                               String.Format(hoursFormat, 24), 
                               String.Format(daysFormat, 2), 
                               String.Format(daysFormat, 3)
                           };

            ddSnooze.Items.Clear();
            for (int i = 0; i < SnoozeList.Length; i++)
                ddSnooze.Items.Add(displayList[i], (int)SnoozeList[i].TotalMinutes);
        }

        /// <summary>
        /// Context menus and the tab/multipage link are set up on every request, before the
        /// first-load-only work below.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            HyperContextMenuUser.CreateMenu(HyperGridUser, null, btnDismiss);
            HyperContextMenuSystem.CreateMenu(HyperGridSystem, null, btnDismiss);
            TabStrip.MultiPageID = MP1.UniqueID;
            PopupStyle = PopupType.None;

            if (Master is EvbeDex.MasterPages.V5.InnerPopup)
            {
                var master = Master as EvbeDex.MasterPages.V5.InnerPopup;
                master.HidePadding = true;
                master.SetBlueButtonBar();
            }

            // Sound plays only on an automatic open (auto=true in the query string) and when the
            // user's EnableSounds setting is on, which defaults to true.
            if (!IsPostBack)
            {
                // Play Sound
                if (UserSettingsCache.GetBoolSetting(UserHelper.ManagementUser.UserID, UserSettingEntity.Keys.EnableSounds, true) && Request.QueryString["auto"] == "true")
                    ScriptManager.RegisterStartupScript(Page, GetType(), "playSound", " PlaySoundFlash('" + UserHelper.SelectedSkinVPath + "Sounds/NewReminder.mp3'); ", true);

                // The dropdown must be filled before any snooze postback, and the grids bound
                // before rowIds is read below.
                SetupSnoozeList();
                GenerateGrids();
                // Previews the first row of each grid after binding, looking it up in the matching
                // reminder scope.
                if (HyperGridUser.rowIds.Count > 0)
                {
                    string guid = HyperGridUser.rowIds[0];

                    //Check if it exists in our list of active reminders
                    foreach (EventReminderEntity r in EventReminderEntity.GetActiveRemindersForUser(UserHelper.ManagementUser.UserID))
                    {
                        var de = r as EventReminderEntity;
                        if (de == null) continue;
                        if (de.ReminderID.ToString() != guid) continue;
                        lblInfoUser.Text = "<b>" + HttpUtility.HtmlEncode(de.Subject) + "</b><br /><br />" + HttpUtility.HtmlEncode(de.BodyText).Replace("\r\n", "<br />");
                    }
                }

                if (HyperGridSystem.rowIds.Count > 0)
                {
                    string guid = HyperGridSystem.rowIds[0];

                    //Check if it exists in our list of active reminders
                    foreach (EventReminderEntity r in EventReminderEntity.GetActiveRemindersForUser(null))
                    {
                        var de = r as EventReminderEntity;
                        if (de == null) continue;
                        if (de.ReminderID.ToString() != guid) continue;
                        lblInfoSystem.Text = "<b>" + HttpUtility.HtmlEncode(de.Subject) + "</b><br /><br />" + HttpUtility.HtmlEncode(de.BodyText).Replace("\r\n", "<br />");
                    }
                }
            }
        }

        /// <summary>
        /// The system grid is built only for system administrators; the user grid is always built.
        /// Each builder makes its own tab visible.
        /// </summary>
        private void GenerateGrids()
        {
            if (UserHelper.ManagementUser.IsSysAdmin)
            {
                GenerateGridSystem();
            }
            GenerateGridUser();
        }

        /// <summary>
        /// Columns without a type default to string; Time is typed DateTime so sorting by it is
        /// chronological, while Occured holds only display text.
        /// </summary>
        private DataTable MakeDataTable()
        {
            return new DataTable {Columns = {"Guid", "Subject", "Text", { "IsNew", typeof(bool)}, "Occured", {"Time", typeof(DateTime)}, "Image", "Snoozed"}};
        }

        /// <summary>
        /// Columns are cleared and rebuilt on every call, which is how toggling show-snoozed adds
        /// or removes the Snoozed column. The checkbox column keyed on Guid supplies the ids
        /// returned by CheckedRows.
        /// </summary>
        private void SetupGrid(HyperGrid HyperGrid1)
        {
            HyperGridSystem.UseAutoFocus = false;
            HyperGrid1.SortString = SortString;
            HyperGrid1.SortDownImg = UserHelper.SelectedSkinVPath + "Images/Misc/down.gif";
            HyperGrid1.SortUpImg = UserHelper.SelectedSkinVPath + "Images/Misc/up.gif";

            HyperGrid1.Columns.Clear();
            HyperGrid1.Columns.Add(new HGCheckBoxColumn("Guid"));

            HGImageColumn img = HyperGrid1.AddColumn(new HGImageColumn("Image", UserHelper.SelectedSkinVPath + "Images/16x16/{0}"));
            img.CssClass = "SmallImage";
            
            HGDataColumn subject = HyperGrid1.AddColumn(new HGDataColumn("Subject", GlobalStrings.Subject));
            subject.EnableSorting("Subject asc", "Subject desc");
            HGDataColumn occured = HyperGrid1.AddColumn(new HGDataColumn("Occured", GlobalStrings.Date));
            // The Date column sorts on the Time column, not on its formatted text.
            occured.EnableSorting("Time asc", "Time desc", "Time desc");
            // Centers the last column added, which at this point is the Date column.
            HyperGrid1.Columns[HyperGrid1.Columns.Count - 1].HorizontalAlign = HorizontalAlign.Center;
            if (chkShowSnooze.Checked)
            {
                HyperGrid1.AddColumn(new HGDataColumn("Snoozed", GlobalStrings.SnoozedUntil));
            }

            // The final Guid column is used as the preview URL, with the id as its whole value.
            HyperGrid1.PreviewUrlColumn = HyperGrid1.AddColumn(new HGUrlColumn("Guid", "{0}"));
        }

        /// <summary>
        /// Fills one row and counts it in totalReminders; the caller adds it to the table. A future
        /// snooze time switches the icon and fills Snoozed; a null or past snooze leaves Snoozed
        /// empty and the Complete icon.
        /// </summary>
        private DataRow GenerateRow(DataTable dt, EventReminderEntity pai, DateTime usersNow)
        {
            totalReminders++;
            DataRow dr;
            dr = dt.NewRow();
            dr["Guid"] = pai.ReminderID;
            dr["Subject"] = pai.Subject;
            dr["Text"] = pai.BodyText;
            dr["Time"] = pai.TimeOccurredUTC;
            
            dr["Image"] = "Complete.gif";

            dr["Snoozed"] = "";
            if (pai.SnoozeTimeUTC > DateTime.UtcNow)
            {
                dr["Image"] = "WaitingStatus.gif";
                DateTime localTime = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(pai.SnoozeTimeUTC.Value); ;
                // Times on the same day as usersNow show only the time; within a week either side
                // show day name plus time; otherwise the short date. E.g. with usersNow Wednesday
                // 10:00, a Monday 15:30 time shows "Mon" plus the short time.
                if (localTime.Date == usersNow.Date)
                    dr["Snoozed"] = localTime.ToString("t");
                else if (localTime.Date < usersNow.Date && localTime.Date > usersNow.AddDays(-7)
                    || localTime.Date > usersNow.Date && localTime.Date < usersNow.AddDays(7))
                    dr["Snoozed"] = localTime.ToString("ddd") + ", " + localTime.ToString("t");
                else
                    dr["Snoozed"] = localTime.ToString("d");
            }

            var time = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(pai.TimeOccurredUTC); ;
            if (time.Date == usersNow.Date)
                dr["Occured"] = time.ToString("t");
            else if (time.Date < usersNow.Date && time.Date > usersNow.AddDays(-7)
                || time.Date > usersNow.Date && time.Date < usersNow.AddDays(7))
                dr["Occured"] = time.ToString("ddd") + ", " + time.ToString("t");
            else
                dr["Occured"] = time.ToString("d");

            return dr;
        }

        private void GenerateGridUser()
        {
            UsersTab.Visible = true;
            tabUser.Visible = true;
            DataTable dt = MakeDataTable();
            SetupGrid(HyperGridUser);
            HyperGridUser.PreviewPaneCallback = "ItemSelectedUser";

            DateTime localNow = UserHelper.ManagementUser.LocalTime;
            foreach (EventReminderEntity pai in EventReminderEntity.GetActiveRemindersForUser(UserHelper.ManagementUser.UserID))
            {
                // A lifted comparison with a null snooze time is false, so unsnoozed reminders are
                // always listed; still-snoozed ones are hidden unless show-snoozed is checked.
                if (DateTime.UtcNow <= pai.SnoozeTimeUTC && !chkShowSnooze.Checked)
                    continue;
                dt.Rows.Add(GenerateRow(dt, pai, localNow));
                totalRemindersUser++;
            }

            // The tab caption counts rows actually listed, so it drops while snoozed items are
            // hidden.
            tabUser.Text = GlobalStrings.User + " (" + dt.Rows.Count + ")";
            dt.DefaultView.Sort = SortString;
            HyperGridUser.DataSource = dt;
            HyperGridUser.DataBind();
        }

        private void GenerateGridSystem()
        {
            SystemTab.Visible = true;
            tabSystem.Visible = true;
            DataTable dt = MakeDataTable();
            SetupGrid(HyperGridSystem);
            HyperGridSystem.PreviewPaneCallback = "ItemSelectedSystem";

            DateTime localNow = DateTime.Now;
            foreach (EventReminderEntity pai in EventReminderEntity.GetActiveRemindersForUser(null))
            {
                // Same filter as the user grid, with the null check written out.
                if (pai.SnoozeTimeUTC.HasValue && DateTime.UtcNow <= pai.SnoozeTimeUTC && !chkShowSnooze.Checked)
                    continue;
                dt.Rows.Add(GenerateRow(dt, pai, localNow));
                totalRemindersSystem++;
            }

            tabSystem.Text = GlobalStrings.System + " (" + dt.Rows.Count + ")";
            dt.DefaultView.Sort = SortString;
            HyperGridSystem.DataSource = dt;
            HyperGridSystem.DataBind();
        }
        #endregion
    }
}
