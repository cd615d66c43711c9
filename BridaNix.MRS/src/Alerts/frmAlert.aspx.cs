/*
 * Serves the page for adding or editing an event hook, which is a named alert tied to one event
 * type and carrying a set of conditions and a list of actions. Each request first reads the query
 * string into shared fields: add or edit mode, system or user level, the hook being edited, and
 * the query text reused by every redirect. The condition rows are then built from the selected
 * event's conditions. Saving reads those rows back from Request.Form through a naming prefix taken
 * from txtHookName, swaps the stored hook for a freshly built one and redirects. Actions are only
 * listed here, and adding or opening one goes to frmAlertAction.aspx once the hook exists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using EvbeDex.Web.Controls;
using BridaNix.HelperClasses;
using System.Web.Services;
using Telerik.Web.UI;
using EvbeDex.Events;
using BridaNix.Data;
using BridaNix.Data.Events;
using EG = EvbeDex.Events;
using EvbeDex.HyperControls;
using BridaNix.HelperClasses.Events;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Alerts
{
    /// <summary>
    /// The protected controls are matched by ID to the markup, while the private fields are
    /// refilled by SetFlagsFromQuery on every Page_Load and then read by the build and save
    /// methods.
    /// </summary>
    public class frmAlert : MRS.HelperClasses.CustomPage
    {
        protected ButtonBarIcon btnSave;
        protected ButtonBarIcon btnAdd;
        protected ButtonBarEditIcon btnEdit;
        protected ButtonBarDeleteIcon btnDelete;
        protected ButtonBarIcon btnCancel;
        protected RadTabStrip TabStrip;
        protected RadTab Tab1;
        protected RadTab Tab2;
        protected RadMultiPage MP1;
        protected RadPageView OptionsTab;
        protected System.Web.UI.UpdatePanel up1;
        protected TextSetting txtHookName;
        protected DropDownSetting ddlEventGroup;
        protected DropDownSetting ddlEventCategory;
        protected DropDownSetting ddlEventType;
        protected System.Web.UI.WebControls.Table OptionsTable;
        protected System.Web.UI.WebControls.Table ConditionsTable;
        protected GlobalizedCheckbox enabled_timeofday;
        protected System.Web.UI.WebControls.DropDownList conditiontype_timeofday;
        protected RadTimePicker condition_timeofday;
        protected GlobalizedLabel GlobalizedLabel7;
        protected RadTimePicker condition2_timeofday;
        protected RadPageView ActionsTab;
        protected HyperContextMenu HyperContextMenu1;
        protected System.Web.UI.UpdatePanel UpdatePanel2;
        protected HyperGrid HyperGrid1;

        /// <summary>
        /// Event definition behind the hook being edited, found from editHook.EventGuid; it is left
        /// null in add mode.
        /// </summary>
        private Event editEvent;
        /// <summary>
        /// Stored hook named by the "edit" query value; its conditions prefill the controls and its
        /// actions are carried over when saving.
        /// </summary>
        private EventHook editHook;
        private bool editMode;
        /// <summary>
        /// Set on the first load and by either dropdown's change handler, it tells the control
        /// builders to use stored or prefill values instead of posted ones, since posted values
        /// belong to the previous event type.
        /// </summary>
        private bool eventTypeChanged;
        /// <summary>
        /// True only for level=system requested by a system admin; it selects system-wide groups
        /// and categories, changes prefill lookups and blanks the owner on save.
        /// </summary>
        private bool systemLevel;

        /// <summary>
        /// Hook guid from the query in edit mode, replaced by the new hook's guid after a save so
        /// the following redirect can name it.
        /// </summary>
        private string editGuid = "";
        /// <summary>
        /// Naming-container part of txtHookName's UniqueID; for "ctl00$Main$txtHookName" it is
        /// "ctl00$Main$", and it is prepended to the IDs of the condition controls to find their
        /// Request.Form entries.
        /// </summary>
        private string prefix = "";
        /// <summary>
        /// Same container part taken from the ClientID, used when writing element ids into client
        /// script.
        /// </summary>
        private string prefixClient = "";
        /// <summary>
        /// Always begins with "?level=...", so every other parameter is appended with "&amp;".
        /// </summary>
        private string queryStringText = "";
        /// <summary>
        /// Gathers one CheckCondition call per condition-type dropdown built in this request.
        /// </summary>
        private string scriptsToRun = "";

        /// <summary>
        /// Handlers are attached before load so postback events from the dropdowns and buttons
        /// reach this page.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            ddlEventCategory.SelectedIndexChanged += ddlEventCategory_SelectedIndexChanged;
            ddlEventType.SelectedIndexChanged += ddEventType_SelectedIndexChanged;
            btnSave.Click += btnSave_Click;
            btnAdd.Click += btnAdd_Click;
            btnDelete.Click += btnDelete_Click;
            // The text before the control's own ID inside its UniqueID is the container path
            // shared by every control in the same container.
            prefix = txtHookName.UniqueID.Substring(0, txtHookName.UniqueID.IndexOf(txtHookName.ID));
            prefixClient = txtHookName.ClientID.Substring(0, txtHookName.ClientID.IndexOf(txtHookName.ID));
            base.OnInit(e);
        }

        /// <summary>
        /// On a first visit that came back from the action editor (fromAction set), the second tab
        /// is opened instead of the first.
        /// </summary>
        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            if (!IsPostBack)
            {
                if (!string.IsNullOrEmpty(Request.QueryString["fromAction"]))
                {
                    // The tab strip and the multipage are set to the same index so the highlighted
                    // tab matches the visible page view.
                    TabStrip.SelectedIndex = 1;
                    MP1.SelectedIndex = 1;
                }
            }
        }

        #region Page Life Cycle

        /// <summary>
        /// Runs on every request; flags are read before anything else because setup, Save and the
        /// change handlers all depend on them, and full setup runs only on the first GET.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.Events;
            HyperContextMenu1.CreateMenu(HyperGrid1, null, btnEdit, btnDelete);
            SetFlagsFromQuery();

            STRadHelper.Setup(TabStrip, MP1, Page);
            
            if (!IsPostBack)
            {
                // Cancel returns to the list keeping the level and the group and category filters.
                btnCancel.NavigateURL = "frmAlerts.aspx" + queryStringText;

                SetupCommon();
                // errorMsg is written by Save's redirects; lower-casing lets "valueRequired" and
                // "errorSaving" match these cases.
                switch (((Request.QueryString["errorMsg"] != null) ? Request.QueryString["errorMsg"].ToLowerInvariant() : string.Empty))
                {
                    case "valuerequired":
                        ResultFailure = GlobalString("~Event_ConditionValueRequired");
                        break;
                    case "errorsaving":
                        ResultFailure = Data.Strings.Alerts.frmAlert.ErrorSaving;
                        break;
                }

                //Add/edit
                if (!editMode)
                {
                    //Add new event
                    SetupNewAlert();
                }
                else
                {
                    //Edit
                    ddlEventType.ReadOnly = true;
                    // An existing hook cannot change its event type, so the category list is
                    // hidden, though SetupEdit still selects a category to fill the type list.
                    ddlEventCategory.Visible = false;
                    SetupEdit();
                }
            }
        }

        /// <summary>
        /// Drops every action whose guid is among the checked grid rows, saves the hook, and
        /// reloads the page in edit mode with fromAction set.
        /// </summary>
        void btnDelete_Click(object sender, EventArgs e)
        {
            // One clone is looped over while another is trimmed, so the loop never modifies the
            // list it walks; the inner break removes each action at most once.
            List<EventAction> oldActions = editHook.GetActionsClone();
            foreach (EventAction a in editHook.GetActionsClone())
                foreach (string s in HyperGrid1.CheckedRows)
                {
                    if (a.Guid == s)
                    {
                        oldActions.Remove(a);
                        break;
                    }
                }
            editHook.SetActions(oldActions);
            // Save rebuilds the hook from the edited hook's actions, so the shortened list set
            // just above is the one stored.
            Save();
            Response.Redirect("frmAlert.aspx" + queryStringText + "&edit=" + editGuid + "&fromAction=true");
        }

        /// <summary>
        /// An action needs an existing hook, so the hook is saved first; in add mode editGuid then
        /// holds the new hook's guid.
        /// </summary>
        void btnAdd_Click(object sender, EventArgs e)
        {
            if (Save())
                Response.Redirect("frmAlertAction.aspx" + queryStringText + "&eventGuid=" + editGuid);
        }

        /// <summary>
        /// Saves and returns to the list with the same level and filters.
        /// </summary>
        void btnSave_Click(object sender, EventArgs e)
        {
            if (Save())
                Response.Redirect("frmAlerts.aspx" + queryStringText);
        }

        /// <summary>
        /// Saves the event
        /// </summary>
        /// <returns>true if success, false if failure</returns>
        bool Save()
        {
            // Builds the condition controls for the selected event before validation and before
            // the form values are read.
            SetupEvent();
            if (!ValidateSettings())
                return false;

            string eventGuid;
            // An edited hook keeps its own event, while a new one takes the event chosen in the
            // type dropdown.
            if (editMode)
                eventGuid = editEvent.Guid;
            else
                eventGuid = ddlEventType.SelectedValue;

            // If the guid matches no event, the page reloads in the same mode with
            // errorMsg=errorSaving, which Page_Load turns into the failure message.
            Event e = GetEventByGuid(eventGuid);
            if (e == null)
            {
                ResultFailure = Data.Strings.Alerts.frmAlert.ErrorSaving;
                Response.Redirect("frmAlert.aspx" + queryStringText + "&edit=" + editGuid + "&errorMsg=errorSaving");
                return false;
            }

            // A new hook starts with no actions, and an edited one keeps a copy of its current
            // list.
            List<EventAction> actions = new List<EventAction>();
            if (editMode)
                actions = editHook.GetActionsClone();
            List<EventCondition> conditions = new List<EventCondition>();

            // Check extra conditions
            if (enabled_timeofday.Checked)
            {
                // A picker left empty falls back to the user's current local time.
                DateTime d1 = condition_timeofday.SelectedDate != null ? condition_timeofday.SelectedDate.Value : UserHelper.ManagementUser.LocalTime;
                DateTime d2 = condition2_timeofday.SelectedDate != null ? condition2_timeofday.SelectedDate.Value : UserHelper.ManagementUser.LocalTime;
                // The two times are ordered so d1 is the earlier; a pick of 17:00 and 09:00 is
                // stored as 09:00 to 17:00.
                if (d1 > d2)
                {
                    DateTime dtemp = d2;
                    d2 = d1;
                    d1 = dtemp;
                }

                // Only the UTC time of day is kept, as ticks: 09:00 local for a user at UTC+2
                // becomes 07:00, or 252,000,000,000 ticks.
                TimeSpan t1 = UserHelper.ManagementUser.TimeZone.ConvertToUtc(d1).TimeOfDay;
                TimeSpan t2 = UserHelper.ManagementUser.TimeZone.ConvertToUtc(d2).TimeOfDay;
                // The key "eventoccured" is the one SetConditions looks up to refill the time
                // controls when the hook is edited again.
                conditions.Add(EventCondition.ConditionFactory("evbedex.events.eventconditiontime", "@EventCondition_TimeOfDay", "eventoccured", t1.Ticks.ToString(), t2.Ticks.ToString(), conditiontype_timeofday.SelectedValue));
            }

            // Hidden conditions and those whose requirements fail are stored with their prefill
            // value and "Equals"; every other condition is stored only if its checkbox was posted
            // as "on".
            foreach (EventCondition c in e.Conditions)
            {
                if (c.Hidden || !HasRequirements(c.Requirements))
                {
                    string prefillValue = EventActionHelper.GetPrefillValue(c.PrefillKey, e, false, systemLevel) as string;
                    conditions.Add(EventCondition.ConditionFactory(c.GetType().ToString(), c.DescriptionResourceId, c.Key, prefillValue ?? "", "", "Equals"));
                }
                else if (Request.Form[prefix + "enabled_" + c.Key] == "on")
                {
                    string c1 = Request.Form[prefix + "condition_" + c.Key];
                    string c2 = Request.Form[prefix + "condition2_" + c.Key];
                    // A required condition with a blank or whitespace first value sends the page
                    // back with errorMsg=valueRequired.
                    if (c.Required && string.IsNullOrEmpty((c1 ?? "").Trim()))
                    {
                        ResultFailure = GlobalString("~Event_ConditionValueRequired");
                        Response.Redirect("frmAlert.aspx" + queryStringText + "&edit=" + editGuid + "&errorMsg=valueRequired");
                        return false;
                    }
                    // The comparison type comes from the dropdown built by BuildConditionsDropDown
                    // under the same key.
                    string ctype = Request.Form[prefix + "conditiontype_" + c.Key];
                    conditions.Add(EventCondition.ConditionFactory(c.GetType().ToString(), c.DescriptionResourceId, c.Key, c1, c2, ctype));
                }
            }

            // Cleanup
            if (editMode)
                EventRoot.RemoveEventHook(editGuid);

            // Create event
            EventHook eh = new EventHook();
            eh.SetActions(actions);
            eh.SetConditions(conditions);
            eh.EventGuid = e.EventId;
            eh.EventGroup = ddlEventGroup.SelectedValue;
            // Format "n" gives 32 hex digits with no hyphens.
            eh.Guid = !editMode ? (Guid.NewGuid().ToString("n")) : editGuid;
            // Kept so a redirect after saving, such as btnAdd's, carries the guid of the hook just
            // written.
            editGuid = eh.Guid;
            eh.Name = txtHookName.Text;
            // System-level hooks have no owner; user-level ones are owned by the current user,
            // which SetFlagsFromQuery checks before allowing an edit.
            if (systemLevel)
            {
                eh.GroupID = "";
                eh.Owner = "";
            }
            else
            {
                eh.GroupID = "";
                eh.Owner = UserHelper.ManagementUser.UserID.ToString();
            }
            eh.RepeatFrequency = eh.RepeatFrequency;
            eh.Repeating = false;

            EventRoot.AddEventHook(eh);
            return true;
        }

        /// <summary>
        /// Posted condition values belong to the previous type, so the flag makes the builders take
        /// prefill values when the rows are rebuilt.
        /// </summary>
        void ddEventType_SelectedIndexChanged(object sender, EventArgs e)
        {
            eventTypeChanged = true;
            SetupEvent();
        }

        /// <summary>
        /// The type list is refilled before SetupEvent so that it reads its selection from the new
        /// category's events.
        /// </summary>
        void ddlEventCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            eventTypeChanged = true;
            PopulateEventsFromCategory();
            SetupEvent();
        }

        #endregion

        #region Setup Methods...

        /// <summary>
        /// Determines if page is editing a current or adding a new event
        /// </summary>
        void SetFlagsFromQuery()
        {
            prefix = txtHookName.UniqueID.Substring(0, txtHookName.UniqueID.IndexOf(txtHookName.ID));
            prefixClient = txtHookName.ClientID.Substring(0, txtHookName.ClientID.IndexOf(txtHookName.ID));

            // The first load counts as a type change, so controls take stored or prefill values
            // rather than form values.
            if (!IsPostBack)
                eventTypeChanged = true;

            systemLevel = ((Request.QueryString["level"] == "system") && UserHelper.ManagementUser.IsSysAdmin);

            editGuid = Request.QueryString["edit"];
            editMode = !string.IsNullOrEmpty(editGuid);
            if (editMode)
            {
                // A non-system user opening a hook owned by someone else is sent back to the list.
                editHook = GetEventHookByGuid(editGuid);
                if (!systemLevel && editHook != null && editHook.Owner != UserHelper.ManagementUser.UserID.ToString())
                    Response.Redirect("frmAlerts.aspx");
                // The hook's EventGuid is used as a number to index the event list.
                editEvent = GetEventByEventNum(editHook.EventGuid);
            }

            //Save query strings for redirects after save/cancel/etc
            string category = Request.QueryString["bycat"];
            string group = Request.QueryString["bygroup"];

            if (systemLevel)
                queryStringText = "?level=system";
            else
                queryStringText = "?level=user";

            // Filters are carried only when present, giving for example
            // "?level=user&bygroup=G&bycat=C".
            if (!string.IsNullOrEmpty(group))
                queryStringText += "&bygroup=" + group;

            if (!string.IsNullOrEmpty(category))
                queryStringText += "&bycat=" + category;
        }

        /// <summary>
        /// populates dropdownlist using category selection
        /// </summary>
        void PopulateEventsFromCategory()
        {
            var cat = ddlEventCategory.SelectedValue;

            List<Event> events = GetEventsByCategory(cat);
            ddlEventType.Items.Clear();
            // Keying by localized name lists the events alphabetically; two events with the same
            // localized name keep only the later one.
            SortedList<string, Event> sortedEvents = new SortedList<string, Event>();

            foreach (Event e in events)
            {
                // Events whose requirements fail for this user and level are left out of the list.
                if (HasRequirements(e.Requirements))
                    sortedEvents[GlobalString(e.NameResourceId)] = e;
            }
            foreach (string sortedKey in sortedEvents.Keys)
            {
                ddlEventType.Items.Add(sortedKey, sortedEvents[sortedKey].Guid);
            }
        }

        /// <summary>
        /// Selects the stored group and category, refills the type list, selects the hook's event,
        /// builds its conditions and shows its name; an exception from either of the first two
        /// assignments is ignored.
        /// </summary>
        void SetupEdit()
        {
            try
            {
                ddlEventGroup.SelectedValue = editHook.EventGroup;
            }
            catch { }
            try
            {
                ddlEventCategory.SelectedValue = editEvent.CategoryResourceId;
            }
            catch { }

            PopulateEventsFromCategory();

            ddlEventType.SelectedValue = editEvent.Guid;
            SetupEvent();
            txtHookName.Text = editHook.Name;
        }

        /// <summary>
        /// Nothing is built when no type is selected or the guid matches no event.
        /// </summary>
        void SetupEvent()
        {
            var eventGuid = ddlEventType.SelectedValue;
            if (string.IsNullOrEmpty(eventGuid))
                return;

            Event e = GetEventByGuid(eventGuid);
            if (e == null)
                return;

            SetConditions(e);
            SetActions(e);
        }

        /// <summary>
        /// Sets up the page for a new event
        /// </summary>
        void SetupNewAlert()
        {
            PopulateEventsFromCategory();
            SetupEvent();
        }

        /// <summary>
        /// Fills the group and category lists, and a group name starting with "@" is shown
        /// translated while the raw name is kept as the value.
        /// </summary>
        void SetupCommon()
        {
            List<EventGroupEntity> groups = GetEventGroups();
            List<string> categories = GetEventCategories();

            ddlEventGroup.Items.Clear();
            ddlEventCategory.Items.Clear();

            foreach (var g in groups)
            {
                var groupName = g.EventGroupName;
                if (groupName.StartsWith("@"))
                    groupName = GlobalString(groupName);
                ddlEventGroup.Items.Add(groupName, g.EventGroupName);
            }
            // With no stored groups, a single default group is offered so a hook always gets a
            // group value.
            if (ddlEventGroup.Items.Count == 0)
                ddlEventGroup.Items.Add(GlobalStrings.DefaultEventGroup, "@DefaultEventGroup");

            foreach (string c in categories)
                ddlEventCategory.Items.Add(GlobalString(c), c);
        }

        /// <summary>
        /// The action grid is filled only in edit mode, since a new hook has no actions yet.
        /// </summary>
        void SetActions(Event e)
        {
            if (!editMode)
                return;

            DataTable dt = new DataTable();
            dt.Columns.Add("Guid");
            dt.Columns.Add("Type");
            dt.Columns.Add("Text");

            HyperGrid1.Columns.Clear();
            HyperGrid1.Columns.Add(new HGCheckBoxColumn("Guid"));
            HyperGrid1.Columns.Add(new HGDataColumn("Type", GlobalStrings.Type));
            HyperGrid1.Columns.Add(new HGDataColumn("Text", GlobalStrings.Inputs));
            // Double-clicking a row opens the action editor with the row's guid put in place of
            // {0}.
            HyperGrid1.DoubleClickUrlColumn = HyperGrid1.AddColumn(new EvbeDex.HyperControls.HGUrlColumn("Guid", "frmAlertAction.aspx" + queryStringText + "&eventGuid=" + editGuid + "&actionGuid={0}"));
            // The Delete key runs the same command as the delete button.
            HyperGrid1.DeleteKeyCallback = btnDelete.GetJavascriptCommand();

            foreach (EG.EventAction action in editHook.GetActionsClone())
            {
                DataRow dr = dt.NewRow();
                dr["Guid"] = action.Guid;
                dr["Type"] = GlobalString(action.ResourceID);
                StringBuilder sb = new StringBuilder();
                bool first = true;
                // Builds "Description=value" pairs from the visible inputs, separated by ", ".
                foreach (ActionInput input in action.Inputs)
                {
                    if (!input.Hidden)
                    {
                        var value = input.Value;
                        // The alert profile input is displayed through
                        // EventActionHelper.GetAlertProfile rather than its raw value.
                        if (input.Key == "alertprofileguid")
                            value = EventActionHelper.GetAlertProfile(input.Value, false, systemLevel);
                        // Values longer than 15 characters are cut: "abcdefghijklmnopqrst" shows
                        // as "abcdefghijklmno...".
                        if (value != null && value.Length > 15)
                            value = value.Substring(0, 15) + "...";
                        sb.Append((first ? "" : ", ") + GlobalString(input.DescriptionResourceId) + "=" + value);
                        first = false;
                    }
                }
                // The whole summary is capped at 80 characters plus "..." when longer.
                dr["Text"] = sb.Length > 80 ? sb.ToString(0, 80) + "..." : sb.ToString();
                dt.Rows.Add(dr);
            }
            HyperGrid1.DataSource = dt;
            HyperGrid1.DataBind();
        }

        /// <summary>
        /// Determines if this condition should have the checkbox checked, preserves postback value
        /// </summary>
        /// <param name="c">Condition to check</param>
        /// <param name="hook">Last known event hook</param>
        /// <returns></returns>
        bool IsConditionChecked(EventCondition c, EventHook hook)
        {
            // A posted value wins; a checkbox left unchecked is absent from the form, so then the
            // stored hook decides, and a key it holds counts as checked.
            if (Request.Form[prefix + "enabled_" + c.Key] != null)
                return (Request.Form[prefix + "enabled_" + c.Key] == "on");
            else if (hook != null && hook.ConditionsByKey.ContainsKey(c.Key))
                return true;
            return false;
        }

        /// <summary>
        /// Creates a table row with the 2 cells using the labelText and valueText
        /// </summary>
        /// <param name="labelText">The text to put in the name cell</param>
        /// <param name="valueText">The text to put in the value cell</param>
        /// <returns></returns>
        TableRow CreateTextRow(string labelText, string valueText)
        {
            TableRow r = new TableRow();

            // The label cell uses the same CSS classes as the checkbox cell in CreateConditionRow
            // so both tables line up.
            TableCell c = new TableCell();
            c.CssClass = "Indent Fixed";
            c.Text = labelText;
            r.Cells.Add(c);

            c = new TableCell();
            c.CssClass = "Setting";
            c.Text = valueText;
            r.Cells.Add(c);

            return r;
        }

        CheckBox BuildCheckBox(string ID, string Text, bool chked)
        {
            return new CheckBox { Text = Text, Checked = chked, ID = ID };
        }

        DropDownList BuildConditionsDropDown(EventCondition c)
        {
            DropDownList ddlCond = new DropDownList();

            // One entry per comparison the condition supports, labelled from the
            // "~EventCondition_" resource for that comparison.
            foreach (string cond in c.GetConditions())
                ddlCond.Items.Add(GlobalString("~EventCondition_" + cond), cond);

            // The posted comparison wins, then the one stored in the edited hook; otherwise the
            // list keeps its default selection.
            if (Request.Form[prefix + "conditiontype_" + c.Key] != null)
                ddlCond.SelectedValue = Request.Form[prefix + "conditiontype_" + c.Key];
            else if (editHook != null && editHook.ConditionsByKey.ContainsKey(c.Key))
                ddlCond.SelectedValue = editHook.ConditionsByKey[c.Key].GetCondition();
            ddlCond.ID = "conditiontype_" + c.Key;
            // Passes the dropdown's client id and the id of the span holding the second value,
            // both of which the script needs to locate.
            ddlCond.Attributes["onchange"] = "CheckCondition('" + prefixClient + "conditiontype_" + c.Key + "', 'condition2Parent_" + c.Key + "');";

            scriptsToRun += "CheckCondition('" + prefixClient + "conditiontype_" + c.Key + "', 'condition2Parent_" + c.Key + "');\r\n";

            return ddlCond;
        }

        TextBox BuildTextBox(string ID, string prefillkey, string existing, ConditionInputType type, Event e)
        {
            var txt = new TextBox();
            txt.ID = ID;
            var postbackValue = Request.Form[prefix + ID];
            // Priority is posted value when the type is unchanged, then the stored value on first
            // load, then the prefill value after a type change, else empty.
            if (!eventTypeChanged && !string.IsNullOrEmpty(postbackValue))
                txt.Text = postbackValue;
            else if (!IsPostBack && !string.IsNullOrEmpty(existing))
                // This is our current event
                txt.Text = existing;
            else if (eventTypeChanged && !string.IsNullOrEmpty(prefillkey))
            {
                txt.Text = EventActionHelper.GetPrefillValue(prefillkey, e, false, systemLevel) as string;
            }
            else
                txt.Text = "";
            if (type == ConditionInputType.Text)
                txt.Columns = 80;
            // Large text becomes a multi-line box 80 columns wide and 4 rows high.
            if (type == ConditionInputType.LargeText)
            {
                txt.TextMode = TextBoxMode.MultiLine;
                txt.Columns = 80;
                txt.Rows = 4;
            }

            return txt;
        }

        DropDownList BuildDropDownList(string ID, string prefillKey, string existing, Event e)
        {
            var ddlSelect = new DropDownList();
            // Options, as text and value pairs from the prefill dictionary, are loaded only when
            // eventTypeChanged is set.
            if (eventTypeChanged && !string.IsNullOrEmpty(prefillKey))
            {
                Dictionary<string, string> options = EventActionHelper.GetPrefillValue(prefillKey, e, false, systemLevel) as Dictionary<string, string>;
                if (options != null)
                    foreach (var o in options.Keys)
                    {
                        ddlSelect.Items.Add(o, options[o]);
                    }
            }

            // Assigning a value missing from the list can throw, and the catch then leaves the
            // selection as it was.
            try
            {
                if (!eventTypeChanged && !string.IsNullOrEmpty(Request.Form[prefix + ID]))
                    ddlSelect.SelectedValue = Request.Form[prefix + ID];
                else if (!IsPostBack && !string.IsNullOrEmpty(existing))
                    // This is our current event
                    ddlSelect.SelectedValue = existing;
            }
            catch { }

            ddlSelect.ID = ID;
            return ddlSelect;
        }

        /// <summary>
        /// Returns the stored first value as text, or "" when there is no hook, no condition under
        /// the key, or the read throws.
        /// </summary>
        string GetExistingTextValue(EventHook hook, string key)
        {
            try
            {
                if (hook != null && hook.ConditionsByKey.ContainsKey(key))
                    return hook.ConditionsByKey[key].GetValue1().ToString();
            }
            catch { }
            return "";
        }

        /// <summary>
        /// Same as GetExistingTextValue but for the second value, used as the upper end of a range.
        /// </summary>
        string GetExistingTextValue2(EventHook hook, string key)
        {
            try
            {
                if (hook != null && hook.ConditionsByKey.ContainsKey(key))
                    return hook.ConditionsByKey[key].GetValue2().ToString();
            }
            catch { }
            return "";
        }

        /// <summary>
        /// Adds a first value control and a second one inside a hidden span that starts with the
        /// localized "and"; DdlString uses dropdowns and every other input type uses text boxes.
        /// </summary>
        void BuildConditionControls(Control parent, EventCondition c, Event e)
        {
            var txtParam0 = GetExistingTextValue(editHook, c.Key);
            var txtParam1 = GetExistingTextValue2(editHook, c.Key);
          
            var type = c.InputType;
            switch (type)
            {
                case ConditionInputType.DdlString:
                    parent.Controls.Add(BuildDropDownList("condition_" + c.Key, c.PrefillKey, txtParam0, e));
                    parent.Controls.Add(new LiteralControl(" <span style=\"display: none;\" id=\"condition2Parent_" + c.Key + "\"> " + GlobalStrings.and + " "));
                    parent.Controls.Add(BuildDropDownList("condition2_" + c.Key, c.PrefillKey, txtParam1, e));
                    parent.Controls.Add(new LiteralControl("</span>"));
                    break;

                case ConditionInputType.LargeText:
                case ConditionInputType.Number:
                case ConditionInputType.Text:
                default:
                    parent.Controls.Add(BuildTextBox("condition_" + c.Key, c.PrefillKey, txtParam0, c.InputType, e));
                    parent.Controls.Add(new LiteralControl("<span style=\"display: none;\" id=\"condition2Parent_" + c.Key + "\"> " + GlobalStrings.and + " "));
                    parent.Controls.Add(BuildTextBox("condition2_" + c.Key, c.PrefillKey, txtParam1, c.InputType, e));
                    parent.Controls.Add(new LiteralControl("</span>"));
                    break;
            }
        }

        TableRow CreateConditionRow(EventCondition c, Event e)
        {
            bool chk = IsConditionChecked(c, editHook);
            CheckBox cb = BuildCheckBox("enabled_" + c.Key, GlobalString(c.DescriptionResourceId), chk);
            // A required condition is always checked, and its client click handler checks it again
            // if the user clears it.
            if (c.Required)
            {
                cb.Checked = true;
                cb.Attributes["onClick"] = "this.checked = true";
            }

            TableRow r = new TableRow();

            TableCell tc = new TableCell();
            tc.CssClass = "Indent Fixed";
            tc.Controls.Add(cb);
            r.Cells.Add(tc);

            tc = new TableCell();
            tc.CssClass = "Setting";
            tc.Controls.Add(BuildConditionsDropDown(c));
            tc.Controls.Add(new LiteralControl("&nbsp;"));
            BuildConditionControls(tc, c, e);
            r.Cells.Add(tc);

            return r;
        }

        void SetConditions(Event e)
        {
            // The time-of-day controls are set only on the first load; after that their posted
            // values stay.
            if (!IsPostBack)
            {
                conditiontype_timeofday.Items.Clear();
                conditiontype_timeofday.Items.Add(GlobalString("~EventCondition_Between"), "Between");
                conditiontype_timeofday.Items.Add(GlobalString("~EventCondition_Outside"), "Outside");
                if (editHook != null && editHook.ConditionsByKey.ContainsKey("eventoccured"))
                {
                    EventCondition ec = editHook.ConditionsByKey["eventoccured"];
                    enabled_timeofday.Checked = true;
                    // Stored UTC ticks are added to today's UTC midnight and converted to the
                    // user's zone: 252,000,000,000 ticks is 07:00 UTC, or 09:00 at UTC+2.
                    DateTime dtReal = DateTime.UtcNow;
                    DateTime dt = new DateTime(dtReal.Year, DateTime.UtcNow.Month, DateTime.UtcNow.Day);
                    
                    DateTime d1 = dt.Add(TimeSpan.FromTicks((long)ec.GetValue1()));
                    DateTime d2 = dt.Add(TimeSpan.FromTicks((long)ec.GetValue2()));

                    DateTime d1Convert = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(d1);
                    DateTime d2Convert = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(d2);

                    // Only hour, minute and second of the converted time are kept, placed on
                    // today's UTC date.
                    condition_timeofday.SelectedDate = new DateTime(dt.Year, dt.Month, dt.Day, d1Convert.Hour, d1Convert.Minute, d1Convert.Second);
                    condition2_timeofday.SelectedDate = new DateTime(dt.Year, dt.Month, dt.Day, d2Convert.Hour, d2Convert.Minute, d2Convert.Second);

                    // "outside" selects the second entry, and any other stored comparison selects
                    // "Between".
                    conditiontype_timeofday.SelectedIndex = ec.GetCondition().EqualsInvariant("outside") ? 1 : 0;

                }
                else
                {
                    // A hook without a time condition defaults to 09:00 to 17:00 today in the
                    // user's local time.
                    DateTime dt = UserHelper.ManagementUser.LocalTime;
                    condition_timeofday.SelectedDate = dt.Subtract(dt.TimeOfDay).AddHours(9);
                    condition2_timeofday.SelectedDate = dt.Subtract(dt.TimeOfDay).AddHours(17);
                }
            }

            // Conditions this user and level may not set are shown read-only with their prefill
            // value, matching the fixed value Save stores for them.
            foreach (EventCondition c in e.Conditions)
            {
                if (!HasRequirements(c.Requirements))
                    OptionsTable.Rows.Add(CreateTextRow(GlobalString(c.DescriptionResourceId), EventActionHelper.GetPrefillValue(c.PrefillKey, e, false, systemLevel) as string));
            }

            // Visible conditions whose requirements hold become editable rows, the same set Save
            // reads from the form.
            foreach (EventCondition c in e.Conditions)
            {
                if (!c.Hidden && HasRequirements(c.Requirements))
                    ConditionsTable.Rows.Add(CreateConditionRow(c, e));
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Retrieves the event hook by guid of given event guid (string) NOT event GUID
        /// </summary>
        /// <param name="guid">Guid of event hook</param>
        /// <returns></returns>
        EventHook GetEventHookByGuid(string guid)
        {
            return EventRoot.GetEventHookByGuid(guid);
        }

        /// <summary>
        /// Gets an event by its event number
        /// </summary>
        /// <param name="num">Number of the event we are retrieving</param>
        /// <returns></returns>
        Event GetEventByEventNum(int num)
        {
            // The event is found by indexing the event list with the number.
            var elh = EventRoot.GetEventList();
            return elh[num];
        }

        /// <summary>
        /// Retrieves a list of event groups (unique names)
        /// </summary>
        /// <returns></returns>
        List<EventGroupEntity> GetEventGroups()
        {
            // System-level admins get the groups read with a null user id, and everyone else gets
            // the groups for their own user id.
            if (systemLevel && UserHelper.ManagementUser.IsSysAdmin)
                return EventGroupEntity.GetByUserID(null);
            else
                return EventGroupEntity.GetByUserID(UserHelper.ManagementUser.UserID);
        }

        /// <summary>
        /// Retrieves a list of event categories
        /// </summary>
        /// <returns></returns>
        List<string> GetEventCategories()
        {
            return EventRoot.GetEventCategories(systemLevel);
        }

        bool HasRequirements(EventRequirements reqs)
        {
            // SystemAdminSystemLevel needs a system admin working at system level, NoSystemLevel
            // allows only user level, and every other value is always allowed.
            switch (reqs)
            {
                case EventRequirements.SystemAdminSystemLevel:
                    return (systemLevel && UserHelper.ManagementUser.IsSysAdmin);
                case EventRequirements.NoSystemLevel:
                    return !systemLevel; 
                default:
                    return true;
            }
        }

        /// <summary>
        /// Gets events by a catetory that is specified in event
        /// </summary>
        /// <param name="cat">Category to get events from</param>
        /// <returns></returns>
        List<Event> GetEventsByCategory(string cat)
        {
            return EventRoot.GetEventsByCategory(cat);
        }

        /// <summary>
        /// Gets an event by a guid
        /// </summary>
        /// <param name="guid">Guid of the event we are retrieving</param>
        /// <returns></returns>
        Event GetEventByGuid(string guid)
        {
            return EventRoot.GetEventByGuid(guid);
        }

        #endregion
    }
}
