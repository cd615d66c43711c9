/*
 * Lists recurring tasks in a grid that has a context menu, a refresh link and a delete action,
 * either for every user or only for the current management user. The IsGlobal query flag chooses
 * both the column set and the row filter. GenerateGrid is the one place that rebuilds the grid. It
 * runs on the first load, on refresh, on the grid's regenerate event and after a delete, so every
 * one of these paths shows the same columns and filtering. Each entity is wrapped in
 * RecurringTaskGridData, whose property names match the field names the columns bind to.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using BridaNix.MRS.HelperClasses;
using EvbeDex.HyperControls;
using EvbeDex.Web;
using BridaNix.Data;
using EvbeDex.Web.WebControls;

namespace BridaNix.MRS.Tasks
{
    public partial class frmRecurringTasks : HelperClasses.CustomPage
    {
        /// <summary>
        /// Read from the query string on every access, so postbacks keep the mode only while the
        /// URL keeps the IsGlobal parameter; any result other than true means personal mode.
        /// </summary>
        public bool isGlobal
        {
            get
            {
                if (Request.QueryBool("IsGlobal") == true)
                    return true;
                else
                    return false;
            }
        }

        protected override void OnInit(EventArgs e)
        {
            // The handler is attached before base.OnInit, so it is in place before postback events
            // are raised later in the page lifecycle.
            RefreshButton.Click += new EventHandler(RefreshButton_Click);
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = isGlobal ? GlobalStrings.GlobalTasks + " - " + GlobalStrings.Recurring : GlobalStrings.MyTasks + " - " + GlobalStrings.Recurring;

            // The context menu is attached on every request, postbacks included, while the grid is
            // built only on the first load below.
            contextMenu.CreateContext((WebControl)HyperGrid1, (System.ComponentModel.IComponent)menuBarRecurringTasks);

            if (!IsPostBack)
            {
                GenerateGrid();
            }
        }

        protected void RefreshButton_Click(object sender, EventArgs e)
        {
            GenerateGrid();
        }

        public void GenerateGrid()
        {
            if (isGlobal == true)
            {
                // Global mode adds an Owner column, because its rows can belong to different
                // users.
                HyperGrid1.Columns =
                    new List<HGDataColumn>
                        {
                            new HGUrlColumn("RecurringTaskID", "javascript:SpawnEditWindow({0});"),
                            new HGCheckBoxColumn("RecurringTaskID"),

                            new HGDataColumn("Subject", GlobalStrings.Subject),
                            new HGDataColumn("Owner", GlobalStrings.Owner),
                            new HGDataColumn("Frequency", GlobalStrings.Frequency),
                            new HGDataColumn("StartDateUTC", GlobalStrings.StartDate),
                        };
            }
            else
            {
                HyperGrid1.Columns =
                    new List<HGDataColumn>
                        {
                            new HGUrlColumn("RecurringTaskID", "javascript:SpawnEditWindow({0});"),
                            new HGCheckBoxColumn("RecurringTaskID"),

                            new HGDataColumn("Subject", GlobalStrings.Subject),
                            new HGDataColumn("Frequency", GlobalStrings.Frequency),
                            new HGDataColumn("StartDateUTC", GlobalStrings.StartDate),
                        };
            }

            // The first column is the URL column that calls SpawnEditWindow, so double-clicking a
            // row opens the same editor as its link.
            HyperGrid1.DoubleClickUrlColumn = (HGUrlColumn)HyperGrid1.Columns[0];

            var recurringEntities = RecurringTaskEntity.GetAll(false);
            var recurringGridData = new List<RecurringTaskGridData>();
            foreach (var recurring in recurringEntities)
            {
                // In personal mode, only tasks whose UserID equals the management user's ID are
                // kept. In global mode, every task returned by GetAll is kept.
                if (isGlobal == true || recurring.UserID == UserHelper.ManagementUser.UserID)
                {
                    recurringGridData.Add(new RecurringTaskGridData(recurring));
                }
            }

            HyperGrid1.QuickBind(recurringGridData);
        }

        protected void HyperGrid1_RegenerateGrid(object sender, EventArgs args)
        {
            GenerateGrid();
        }

        protected void btnDelete_Click(object sender, EventArgs e)
        {
            // Each checked row ID is deleted one at a time, and the grid is then rebuilt so the
            // removed rows disappear.
            foreach (int recurringId in HyperGrid1.CheckedRowIntegers)
                RecurringTaskEntity.Delete(recurringId);

            GenerateGrid();
        }

        /// <summary>
        /// Adapts one RecurringTaskEntity to the string fields the grid binds by name, computing
        /// each value on read.
        /// </summary>
        public class RecurringTaskGridData
        {
            public RecurringTaskEntity recurringTask;

            public string Subject { get { return recurringTask.Subject; } }
            public string RecurringTaskID { get { return recurringTask.RecurringTaskID.ToString(); } }
            /// <summary>
            /// The stored UTC start is converted with ToLocalTime, which uses the server's time
            /// zone, before it is formatted.
            /// </summary>
            public string StartDateUTC { get { return recurringTask.StartDateUTC.ToLocalTime().ToShortDateAndTimeString(true); } }
            /// <summary>
            /// Looks up the owner in the user cache for each row, but only the global column set
            /// binds this field.
            /// </summary>
            public string Owner { get { return UserEntity.Cache.Get(recurringTask.UserID).FullName; } }
            public string Frequency
            {
                get 
                {
                    // Maps the integer task type to a localized label. Any value outside the five
                    // listed types gives an empty cell.
                    switch (recurringTask.RecurringTaskType)
                    {
                        case ((int)RecurringTaskEntity.RecurringTaskTypes.Hourly):
                            return GlobalStrings.Hourly;
                        case ((int)RecurringTaskEntity.RecurringTaskTypes.Daily):
                            return GlobalStrings.Daily;
                        case ((int)RecurringTaskEntity.RecurringTaskTypes.Weekly):
                            return GlobalStrings.Weekly;
                        case ((int)RecurringTaskEntity.RecurringTaskTypes.Monthly):
                            return GlobalStrings.Monthly;
                        case ((int)RecurringTaskEntity.RecurringTaskTypes.Yearly):
                            return GlobalStrings.Yearly;
                        default:
                            return "";
                    }
                }
            }

            public RecurringTaskGridData(RecurringTaskEntity recurringTask)
            {
                this.recurringTask = recurringTask;
            }
        }

        public string VPath
        {
            get { return WebPath.VirtualAppPath; }
        }
    }
}
