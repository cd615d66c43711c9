namespace BridaNix.MRS.Alerts
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Globalization;
    using System.Web.UI.WebControls;
    using BridaNix.Data;
    using Data.Events;
    using HelperClasses;
    using EvbeDex.HyperControls;
    using EvbeDex.Common;
    using EvbeDex.Events;
    using EvbeDex.Web.Controls;

    /// <summary>
    /// Page to display the list of alert event hooks.
    /// </summary>
    public partial class frmAlerts : CustomPage
    {
        /// <summary>
        /// List of all events avaliable in the system.
        /// </summary>
        private Dictionary<int, Event> _list;

        /// <summary>
        /// Is this in a system admin mode?
        /// </summary>
        public bool systemLevel;

        #region session storage

        private string ColumnChoice
        {
            get
            {
                // These values live in session state, so the search text, column choice and sort
                // carry over between visits to this page in the same session.
                if (Session["LastEventAlertsSearchColString"] == null)
                {
                    return String.Empty;
                }

                return (string)Session["LastEventAlertsSearchColString"];
            }
            set { Session["LastEventAlertsSearchColString"] = value; }
        }

        private string SearchString
        {
            get
            {
                if (Session["LastEventAlertsStrSearchString"] == null)
                {
                    return String.Empty;
                }

                return (string)Session["LastEventAlertsStrSearchString"];
            }
            set { Session["LastEventAlertsStrSearchString"] = value; }
        }

        private string SortString
        {
            get
            {
                if (Session["LastEventsSortString"] == null)
                {
                    // The default must match one of the sort strings enabled on the grid columns,
                    // since it is applied to both the grid and the DataView.
                    return "Name asc";
                }

                return (string)Session["LastEventsSortString"];
            }
            set { Session["LastEventsSortString"] = value; }
        }

        #endregion

        /// <summary>
        /// Overrides onInit.  Attaches the event to the buttonbar click events and the search buttons.
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnInit(EventArgs e)
        {
            btnDelete.Click += btnDelete_Click;
            HyperGrid1.SortChanged += HyperGrid1_SortChanged;

            btnGo.Click += btnGo_Click;
            btnClear.Click += btnClear_Click;

            base.OnInit(e);
        }

        /// <summary>
        /// Generates the grid with all events sorted by the name asc.  Generates the proper buttons as well.
        /// </summary>
        /// <param name="sender">Sender as an object (unused)</param>
        /// <param name="e">EventArgs (unused)</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.Events;
            HyperContextMenu1.CreateMenu(HyperGrid1, null, btnEdit, btnDelete);

            // System-wide mode needs both the query string flag and a system admin; a non-admin
            // who asks for level=system silently gets only their own rules.
            systemLevel = Request.QueryString["level"] == "system" && UserHelper.ManagementUser.IsSysAdmin;

            // Pressing Enter in the search box or the column list posts back through btnGo, so a
            // search runs without clicking the button.
            txtSearchString.Attributes.Add("OnKeyPress", "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(btnGo, "") + "});");
            lstColumn.Attributes.Add("OnKeyPress", "return EnterHandler(event, function(){" + ClientScript.GetPostBackEventReference(btnGo, "") + "});");
            
            // The column list and first grid build happen only on the first load; on postbacks the
            // Go, Clear, Delete and sort handlers rebuild the grid themselves.
            if (!IsPostBack)
            {
                lstColumn.Items.Add(GlobalStrings.AllFields, "all");
                lstColumn.Items.Add(GlobalStrings.Name, "name");
                lstColumn.Items.Add(GlobalStrings.EventCategory, "category");
                lstColumn.Items.Add(GlobalStrings.EventType, "type");
                lstColumn.Items.Add(GlobalStrings.Conditions, "condition");
                lstColumn.Items.Add(GlobalStrings.Actions, "action");

                txtSearchString.Text = SearchString;
                lstColumn.SelectedValue = ColumnChoice;

                GenerateGrid();
            }
        }
        #region DataRetrieval

        /// <summary>
        /// This method retrieves a list of all event hooks based on if it is system mode or in user mode.
        /// </summary>
        /// <returns>List of EventHook objects.</returns>
        private List<EventHook> GetHooks()
        {
            // Admin status is checked again here rather than trusting the systemLevel field alone.
            // A null owner returns the rules of every owner.
            if (systemLevel && UserHelper.ManagementUser.IsSysAdmin)
            {
                return EventRoot.GetEventHooksByOwner(null);
            }
            
            return EventRoot.GetEventHooksByOwner(UserHelper.ManagementUser.UserID);
        }

        /// <summary>
        /// This method gets an event under EventNum and then returns it to the user.
        /// </summary>
        /// <param name="eventNum"></param>
        /// <returns></returns>
        private Event GetEvent(int eventNum)
        {
            // The event list is loaded once per page instance and reused for every hook on this
            // request.
            if (_list == null)
            {
                _list = EventRoot.GetEventList();
            }

            if (!_list.ContainsKey(eventNum))
            {
                // A hook whose event number is unknown gets a blank event, so its row still shows,
                // with empty category and type. With a category filter active, such a row never
                // matches.
                return new Event("", "", "", "", EventRequirements.None);
            }

            return _list[eventNum];
        }

        /// <summary>
        /// This method removes the event hook from the system.
        /// </summary>
        /// <param name="guid">Guid of event hook to remove.</param>
        private void DeleteHook(string guid)
        {
            EventRoot.RemoveEventHook(guid);
        }

        #endregion

        /// <summary>
        /// This method generates the user's list of event hooks.
        /// </summary>
        private void GenerateGrid()
        {
            HyperGrid1.SortString = SortString;
            HyperGrid1.SortDownImg = UserHelper.SelectedSkinVPath + "Images/Misc/down.gif";
            HyperGrid1.SortUpImg = UserHelper.SelectedSkinVPath + "Images/Misc/up.gif";

            // The columns are rebuilt from scratch on every call, so repeated postbacks do not
            // stack duplicate columns.
            HyperGrid1.Columns.Clear();
            HyperGrid1.Columns = new List<HGDataColumn>();

            HyperGrid1.Columns.Add(new HGCheckBoxColumn("Guid"));
            HyperGrid1.AddColumn(new HGDataColumn("Name", GlobalStrings.Name)).EnableSorting("Name asc", "Name desc");
            HyperGrid1.AddColumn(new HGDataColumn("EventCategory", GlobalStrings.EventCategory)).EnableSorting("EventCategory asc", "EventCategory desc");
            HyperGrid1.AddColumn(new HGDataColumn("EventType", GlobalStrings.EventType)).EnableSorting("EventType asc", "EventType desc");
            HyperGrid1.AddColumn(new HGDataColumn("Conditions", GlobalStrings.Conditions));
            HyperGrid1.AddColumn(new HGDataColumn("Actions", GlobalStrings.Actions));

            // The Delete key in the grid runs the same command as the delete button.
            HyperGrid1.DeleteKeyCallback = btnDelete.GetJavascriptCommand();

            string category = Request.QueryString["bycat"];
            bool filterByCat = false;
            if (!String.IsNullOrEmpty(category))
            {
                filterByCat = true;
            }

            string group = Request.QueryString["bygroup"];
            bool filterByGroup = false;
            if (!String.IsNullOrEmpty(group))
            {
                filterByGroup = true;
            }

            string queryString = "";
            if (systemLevel)
            {
                queryString = "&level=system";
            }
            else
            {
                queryString = "&level=user";
            }

            if (filterByGroup)
            {
                queryString = queryString + "&bygroup=" + group;
            }

            if (filterByCat)
            {
                queryString = queryString + "&bycat=" + category;
            }
            // The edit link carries the scope and the current group and category filters; {0}
            // becomes the hook guid.
            HyperGrid1.DoubleClickUrlColumn = HyperGrid1.AddColumn(new HGUrlColumn("Guid", "frmAlert.aspx?edit={0}" + queryString));

            DataTable dt = new DataTable();
            dt.Columns.Add("Guid");
            dt.Columns.Add("Name");
            dt.Columns.Add("EventCategory");
            dt.Columns.Add("EventType");
            dt.Columns.Add("Conditions");
            dt.Columns.Add("Actions");
            dt.Columns.Add("rowNum");

            foreach (EventHook hook in GetHooks())
            {
                Event evt = GetEvent(hook.EventGuid);

                // Both filters compare case-insensitively using the invariant culture, so
                // "Tickets" matches "tickets".
                if (filterByCat && String.Compare(category, evt.CategoryResourceId, true, CultureInfo.InvariantCulture) != 0)
                    continue;

                if (filterByGroup && String.Compare(group, hook.EventGroup, true, CultureInfo.InvariantCulture) != 0)
                    continue;

                // True means the row is kept. An empty search, or a column choice outside the
                // known cases, keeps every row that passed the category and group filters.
                bool hasFilter = true;
                if (SearchString.Trim() != "")
                {
                    // Only the search text is lowered here; the field values are matched through
                    // ContainsInvariant.
                    string strippedSearchStr = SearchString.Trim().ToLowerInvariant();

                    // Check the search methods
                    switch (ColumnChoice.Trim().ToLowerInvariant())
                    {
                        case "all":
                            // For "all", a row is dropped only when none of the five fields
                            // contains the text.
                            if (!hook.Name.ContainsInvariant(strippedSearchStr) && !GlobalString(evt.CategoryResourceId).ContainsInvariant(strippedSearchStr) && !GlobalString(evt.NameResourceId).ContainsInvariant(strippedSearchStr) && !StringifyConditions(hook.GetConditionsClone()).ContainsInvariant(strippedSearchStr) && !StringifyActions(hook.GetActionsClone()).ContainsInvariant(strippedSearchStr))
                                hasFilter = false;
                            break;

                        case "name":
                            if (!hook.Name.ContainsInvariant(strippedSearchStr))
                                hasFilter = false;
                            break;

                        case "category":
                            if (!GlobalString(evt.CategoryResourceId).ContainsInvariant(strippedSearchStr))
                                hasFilter = false;
                            break;

                        case "type":
                            if (!GlobalString(evt.NameResourceId).ContainsInvariant(strippedSearchStr))
                                hasFilter = false;
                            break;

                        case "condition":
                            if (!StringifyConditions(hook.GetConditionsClone()).ContainsInvariant(strippedSearchStr))
                                hasFilter = false;
                            break;

                        case "action":
                            if (!StringifyActions(hook.GetActionsClone()).ContainsInvariant(strippedSearchStr))
                                hasFilter = false;
                            break;
                    }
                }

                if (hasFilter)
                {
                    DataRow dr = dt.NewRow();
                    dr["Guid"] = hook.Guid;
                    dr["Name"] = hook.Name;
                    dr["EventCategory"] = GlobalString(evt.CategoryResourceId);
                    dr["EventType"] = GlobalString(evt.NameResourceId);
                    dr["Conditions"] = StringifyConditions(hook.GetConditionsClone());
                    dr["Actions"] = StringifyActions(hook.GetActionsClone());
                    dt.Rows.Add(dr);
                }
            }

            // The sort is applied to the view and then copied into a new table, so the row order
            // really changes. rowNum is numbered after sorting, so three rows get 0, 1 and 2 in
            // the order they are displayed.
            dt.DefaultView.Sort = SortString;
            dt = dt.DefaultView.ToTable("newTable");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                dt.Rows[i]["rowNum"] = i;
            }

            HyperGrid1.DataSource = dt;
            HyperGrid1.DataBind();
        }

        /// <summary>
        /// Event handler for the sort change.  This stores the new sort string and then regenerates the grid.
        /// </summary>
        /// <param name="sender">sender object (unused)</param>
        /// <param name="args">EventArgs with the new sort string (only _needed_ one.)</param>
        private void HyperGrid1_SortChanged(object sender, HyperGrid.SortChangedEventArgs args)
        {
            // Save the new sort string
            SortString = args.SortString;

            GenerateGrid();
        }

        /// <summary>
        /// Event handler for the click of the delete id on the button bar.  This method deletes all
        /// the checked rows in the hypergrid.
        /// </summary>
        /// <param name="sender">Sender object (unused)</param>
        /// <param name="e">EventArgs (unused)</param>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            List<EventHook> hooks = GetHooks();
            foreach (string row in HyperGrid1.CheckedRows)
            {
                string guid = row;
                // Only checked guids that belong to the hooks in the current scope are removed. A
                // posted guid outside that list, such as another user's rule on a non-admin page,
                // is ignored. The comparison ignores case.
                if (hooks.Exists(h => String.Equals(h.Guid.ToString(), guid, StringComparison.OrdinalIgnoreCase)))
                {
                    DeleteHook(row);
                }
            }

            // The grid is rebuilt so deleted rows disappear from this response.
            GenerateGrid();
        }

        /// <summary>
        /// Clears the session search parameter
        /// </summary>
        protected void btnClear_Click(object sender, EventArgs e)
        {
            SearchString = "";
            // Clear resets the column to "all" rather than to an empty value, so the list keeps a
            // valid selection.
            ColumnChoice = "all";

            GenerateGrid();
        }

        /// <summary>
        /// Sets the session search parameter
        /// </summary>
        protected void btnGo_Click(object sender, EventArgs e)
        {
            SearchString = txtSearchString.Text;
            ColumnChoice = lstColumn.SelectedValue;

            GenerateGrid();
        }

        /// <summary>
        /// Method that converts a list of actions to a string for viewing.
        /// </summary>
        /// <param name="actions"></param>
        /// <returns></returns>
        private string StringifyActions(List<EventAction> actions)
        {
            List<string> list = new List<string>();
            foreach (EventAction action in actions)
            {
                list.Add(GlobalString(action.ResourceID));
            }
            // The names are sorted so the joined text is the same whatever order the conditions
            // are stored in. That keeps both the display and the search stable.
            list.Sort();

            return TextHelper.JoinStrings(list, ", ");
        }

        /// <summary>
        /// Method that converts a list of conditions into a string for viewing.
        /// </summary>
        /// <param name="conditions"></param>
        /// <returns></returns>
        private string StringifyConditions(List<EventCondition> conditions)
        {
            List<string> list = new List<string>();
            foreach (EventCondition condition in conditions)
            {
                list.Add(GlobalString(condition.DescriptionResourceId));
            }
            // The names are sorted for the same reason as in StringifyActions.
            list.Sort();

            return TextHelper.JoinStrings(list, ", ");
        }
    }
}
