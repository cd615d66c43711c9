/*
 * Edits one action on an alert's event hook. Page_Load calls SetFlagsFromQuery, which loads the
 * hook, its event definition and, when an actionGuid is given, the action being edited. On the
 * first request InitializeForm fills the action and frequency lists, and CreateActionsTable adds a
 * row of input controls for each visible input of the chosen action. Picking another action
 * rebuilds those rows from prefill values. Saving takes the hook out of EventRoot, rebuilds its
 * action list with the new action, adds it back and returns to frmAlert.aspx. The flags set during
 * load, together with eventTypeChanged, decide where each input's starting value comes from.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

using EvbeDex.Events;
using EvbeDex.Web.Controls;

using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.Data.Events;
using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses.Events;

namespace BridaNix.MRS.Alerts
{
    public class frmAlertAction : CustomPage
    {
        private const bool domainLevel = false;

        protected ButtonBarIcon btnSave;
        protected ButtonBarIcon btnCancel;
        protected EvbeDex.HyperControls.DropDownSetting ddlAction;
        protected Table ActionsTable;
        protected GlobalizedLabel GlobalizedLabel8;
        protected DropDownList ddlFrequency;
        protected EvbeDex.HyperControls.SettingsContainer SettingsContainer1;
        protected EvbeDex.HyperControls.TextSetting txtVariables;
        
        /// <summary>
        /// The naming-container part of ddlAction's UniqueID, put in front of a control ID to read
        /// that control's posted value from Request.Form; for example, a UniqueID of
        /// ctl00$Main$ddlAction with ID ddlAction gives ctl00$Main$.
        /// </summary>
        private string prefix = "";
        /// <summary>
        /// Query string appended to frmAlert.aspx for both the Cancel button and the redirect after
        /// saving.
        /// </summary>
        private string queryStringText = "";
        /// <summary>
        /// True only when the query string names an existing action through actionGuid; the form
        /// then starts from that action's stored values, and saving replaces it.
        /// </summary>
        private bool editMode = false;
        /// <summary>
        /// Set whenever the input rows are built for a newly selected action; it makes the input
        /// builders ignore posted values and use prefill values instead.
        /// </summary>
        private bool eventTypeChanged = false;
        private EventAction editAction = null;
        private Event editEvent = null;
        private EventHook editHook = null;
        /// <summary>
        /// True only when the query asks for level=system and the current management user is a
        /// system administrator.
        /// </summary>
        private bool systemLevel = false;


        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // The action list posts back on change so that the input rows can be rebuilt for the
            // new action.
            ddlAction.SelectedIndexChanged += new EventHandler(ddlAction_SelectedIndexChanged);
            btnSave.Click += new EventHandler(btnSave_Click);
        }

        /// <summary>
        /// Rebuilds the hook's action list and stores it: the hook is removed from EventRoot first,
        /// and the same editHook object is added back after SetActions.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // clear the existing event
            EventRoot.RemoveEventHook(editHook.Guid);

            // Works on a copy of the actions, which is written back with SetActions; in edit mode,
            // the editAction loaded in SetFlagsFromQuery is passed to Remove before the
            // replacement is appended.
            List<EventAction> actions = editHook.GetActionsClone();

            if (editMode)
            {
                actions.Remove(editAction);
            }

            // new event
            foreach (EventAction a in editEvent.PossibleActions)
            {
                // Only the template whose key matches the selected action is copied; if none
                // matches, nothing is appended and the hook is saved with the remaining actions.
                if (a.Key == ddlAction.SelectedValue)
                {
                    EventAction ea = new EventAction(a.Key,a.ResourceID);
                    ea.Constrained = true;
                    ea.ConstraintKey = a.ConstraintKey;

                    try
                    {
                        // The frequency list holds minutes, so a selected value of 120 gives a
                        // two-hour constraint; a value that fails int.Parse falls back to five
                        // minutes.
                        ea.ConstraintFrequency = new TimeSpan(0,int.Parse(ddlFrequency.SelectedValue),0);
                    }
                    catch
                    {
                        ea.ConstraintFrequency = new TimeSpan(0,5,0);
                    }

                    foreach (ActionInput ai in a.Inputs)
                    {
                        if (ai.Hidden)
                        {
                            // Hidden inputs have no form controls, so their value comes from the
                            // event's prefill data instead of the posted form.
                            ea.Inputs.Add(new ActionInput(ai.DescriptionResourceId, ai.Key, EventActionHelper.GetPrefillValue(ai.PrefillKey, editEvent, false, systemLevel) as string, true));
                        }
                        else
                        { 
                            // The input rows are not recreated on this postback, so each value is
                            // read straight from the posted form, under the prefix plus the input_
                            // ID used when the controls were built.
                            ea.Inputs.Add(new ActionInput(ai.DescriptionResourceId, ai.Key, Request.Form[prefix + "input_" + ai.Key]));
                        }
                    }

                    actions.Add(ea);
                    // Stops after the first matching template, so at most one action is added.
                    break;
                }
            }

            editHook.SetActions(actions);

            // save it
            EventRoot.AddEventHook(editHook);

            Response.Redirect("frmAlert.aspx"+queryStringText);
        }

        /// <summary>
        /// Marks the action as changed so the new rows start from prefill values, then builds rows
        /// for the template that matches the new selection.
        /// </summary>
        private void ddlAction_SelectedIndexChanged(object sender, EventArgs e)
        {
            eventTypeChanged = true;

            foreach (EventAction a in editEvent.PossibleActions)
            {
                if (a.Key == ddlAction.SelectedValue)
                {
                    CreateActionsTable(a);
                }
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, postbacks included, because the save and change handlers need
            // editHook, editEvent and editAction, and page fields are not kept between requests.
            SetFlagsFromQuery();

            btnCancel.NavigateURL = "frmAlert.aspx"+queryStringText;

            if (!IsPostBack)
            {
                InitializeForm();
            }
        }

        /// <summary>
        /// Returns the stored value of the edited action's input whose key matches
        /// case-insensitively; it returns an empty string when not editing or when no input
        /// matches. The hook argument is only checked for null.
        /// </summary>
        private string GetExistingTextValue(EventHook hook, string key)
        {
            if (hook != null && editAction != null && editAction.Inputs != null)
            {
                foreach (ActionInput i in editAction.Inputs)
                {
                    if (String.Compare(i.Key, key, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                    {
                        return i.Value;
                    }
                }
            }
            return "";
        }


        /// <summary>
        /// Fills the action list with the templates allowed by HasRequirements, sorted by localized
        /// label, with each item's value set to the action key. In edit mode the stored action and
        /// its frequency are preselected; otherwise the event's default frequency is used.
        /// </summary>
        public void InitializeForm()
        {
            Dictionary<string, string> actions = new Dictionary<string, string>();
            List<string> labels = new List<string>();

            foreach (EventAction a in editEvent.PossibleActions)
            {
                if (!HasRequirements(a.Requires))
                {
                    continue;
                }
                
                // Labels are looked up first so the list sorts by the text the user reads; the
                // dictionary maps each label back to its action key.
                string label = GlobalString(a.ResourceID);
                labels.Add(label);
                actions[label] = a.Key;
            }

            labels.Sort();

            ddlAction.Items.Clear();
            foreach (string label in labels)
            {
                ddlAction.Items.Add(label, actions[label]);
            }

            if (editMode)
            {
                ddlAction.SelectedValue = editAction.Key;
            }

            // Makes the input builders start from prefill values, except where an edited action
            // already has a stored value on this first request.
            eventTypeChanged = true;
            ddlFrequency.Items.Clear();

            // only offer the options at or above the event's minimum frequency
            if (editEvent.MinFrequency <= 0) { ddlFrequency.Items.Add(GlobalStrings.None, 0); }
            // For example, a MinFrequency of 15 leaves 15, 30 and 60 minutes and 2, 5, 12 and 24
            // hours, with no None entry; every item value is in minutes.
            if (editEvent.MinFrequency <= 1) { ddlFrequency.Items.Add(String.Format(GlobalStrings.MinutesFormatString, 1), 1); }
            if (editEvent.MinFrequency <= 2) { ddlFrequency.Items.Add(String.Format(GlobalStrings.MinutesFormatString, 2), 2); }
            if (editEvent.MinFrequency <= 5) { ddlFrequency.Items.Add(String.Format(GlobalStrings.MinutesFormatString, 5), 5); }
            if (editEvent.MinFrequency <= 15) { ddlFrequency.Items.Add(String.Format(GlobalStrings.MinutesFormatString, 15), 15); }
            if (editEvent.MinFrequency <= 30) { ddlFrequency.Items.Add(String.Format(GlobalStrings.MinutesFormatString, 30), 30); }
            if (editEvent.MinFrequency <= 60) { ddlFrequency.Items.Add(String.Format(GlobalStrings.MinutesFormatString, 60), 60); }
            if (editEvent.MinFrequency <= 120) { ddlFrequency.Items.Add(String.Format(GlobalStrings.HoursFormatString, 2), 120); }
            if (editEvent.MinFrequency <= 300) { ddlFrequency.Items.Add(String.Format(GlobalStrings.HoursFormatString, 5), 300); }
            if (editEvent.MinFrequency <= 720) { ddlFrequency.Items.Add(String.Format(GlobalStrings.HoursFormatString, 12), 720); }
            if (editEvent.MinFrequency <= 1440) { ddlFrequency.Items.Add(String.Format(GlobalStrings.HoursFormatString, 24), 1440); }

            if (editMode)
            {
                // The stored TimeSpan is turned back into whole minutes to match an item value, so
                // a two-hour constraint selects 120.
                ddlFrequency.SelectedValue = ((int)editAction.ConstraintFrequency.TotalMinutes).ToString();
            }
            else
            {
                ddlFrequency.SelectedValue = editEvent.DefaultFrequency.ToString();
            }

            // Builds the input rows for the action that is now selected.
            foreach (EventAction a in editEvent.PossibleActions)
            {
                if (a.Key == ddlAction.SelectedValue)
                {
                    CreateActionsTable(a);
                }
            }
        }

        /// <summary>
        /// Picks the starting text in priority order: the posted text when the action was not just
        /// changed, then the stored value on the first request, then the prefill value after an
        /// action change, otherwise empty. In edit mode on first load, the stored value beats the
        /// prefill value.
        /// </summary>
        private TextBox BuildTextBox(string ID, string prefillkey, string existing, ConditionInputType type, Event e)
        {
            TextBox t = new TextBox();
            t.ID = ID;

            string data = Request.Form[prefix + ID];
            if (!eventTypeChanged && !String.IsNullOrEmpty(data))
            {
                t.Text = data;
            }
            else if (!IsPostBack && !String.IsNullOrEmpty(existing))
            {
                t.Text = existing;
            }
            else if (eventTypeChanged && !String.IsNullOrEmpty(prefillkey))
            {
                t.Text = EventActionHelper.GetPrefillValue(prefillkey, e, false, systemLevel) as string;
            }
            else 
            {
                t.Text = "";
            }

            // Input becomes one 80-column line and TextArea becomes four rows of 80 columns; other
            // types keep the default size.
            if (type == ConditionInputType.Input)
            {
                t.Columns = 80;
            }

            if (type == ConditionInputType.TextArea)
            {
                t.TextMode = TextBoxMode.MultiLine;
                t.Columns = 80;
                t.Rows = 4;
            }

            return t;
        }

        /// <summary>
        /// Options exist only when eventTypeChanged is set and a prefill key is given; the prefill
        /// value is read as a dictionary of option text to option value. The selection follows
        /// BuildTextBox's order: the posted value first, then the stored value on first load;
        /// otherwise nothing is selected explicitly.
        /// </summary>
        private DropDownList BuildDropDownList(string ID, string prefillKey, string existing, Event e)
        {
            DropDownList dr = new DropDownList();

            if (eventTypeChanged && !String.IsNullOrEmpty(prefillKey))
            {
                Dictionary<string, string> prefiller = EventActionHelper.GetPrefillValue(prefillKey, e, false, systemLevel) as Dictionary<string, string>;
                
                foreach (string key in prefiller.Keys)
                {
                    string txt = key;
                    // This one key is shown through its localized string rather than as the stored
                    // text.
                    if (txt.EqualsInvariant("@defaultnotifprofile"))
                    {
                        txt = this.GlobalString(txt);
                    }

                    dr.Items.Add(txt, prefiller[key]);
                }
            }

            if (!eventTypeChanged && !String.IsNullOrEmpty(Request.Form[prefix + ID]))
            {
                dr.SelectedValue = Request.Form[prefix + ID];
            }
            else if (!IsPostBack && !String.IsNullOrEmpty(existing))
            {
                dr.SelectedValue = existing;
            }

            dr.ID = ID;
            return dr;
        }

        /// <summary>
        /// Select inputs become drop-down lists, and every other input type, including UserLookup
        /// and unlisted ones, becomes a text box. Both get the ID input_ plus the input key, which
        /// btnSave_Click uses to find the posted value.
        /// </summary>
        private void BuildInputControls(Control parent, ActionInput i, Event e)
        {
            // Text Holders
            string existing = "";
            existing = GetExistingTextValue(editHook, i.Key);
            switch (i.InputType)
            {
                case ConditionInputType.Input:
                case ConditionInputType.TextArea:
                case ConditionInputType.UserLookup:
                default:
                    parent.Controls.Add(BuildTextBox("input_" + i.Key, i.PrefillKey, existing, i.InputType, e));
                    break;
                case ConditionInputType.Select:
                    parent.Controls.Add(BuildDropDownList("input_" + i.Key, i.PrefillKey, existing, e));
                    break;
            }
        }

        /// <summary>
        /// None is always allowed. SystemAdmin is allowed only on a system-level page for a system
        /// administrator, and Domain only when the page is not system-level. Any other value is
        /// allowed.
        /// </summary>
        private bool HasRequirements(EventRequirements reqs)
        {
            switch (reqs)
            {
                case EventRequirements.None:
                    return true;

                case EventRequirements.SystemAdmin:
                    return systemLevel && UserHelper.ManagementUser.IsSysAdmin;
                    
                case EventRequirements.Domain:
                    return !systemLevel;
            }

            return true;
        }


        /// <summary>
        /// Builds the visible rows for one action template and sets its frequency; a template whose
        /// requirements are not met leaves the table and frequency unchanged.
        /// </summary>
        private void CreateActionsTable(EventAction a)
        {
            /*
             * prereqs we dont have
             * 
             * */
            if (!HasRequirements(a.Requires))
            {
                return;
            }


            // The variables help text is shown only for actions that use placeholders.
            txtVariables.Visible = a.ShowVariables;
            if (a.ShowVariables)
            {
                StringBuilder sb = new StringBuilder();
                foreach (EventCondition c in editEvent.Conditions)
                {
                    if (c.ShowInVariablesList)
                    {
                        // Each line is the localized description followed by the key between #
                        // marks, so a condition keyed Name and described as Name gives Name --
                        // #Name#<br />. Only conditions flagged ShowInVariablesList are listed.
                        sb.AppendFormat("{1} -- #{0}#<br />",c.Key, GlobalString(c.DescriptionResourceId));
                    }
                }

                // Unlike conditions, every argument is listed.
                foreach (EventArgument arg in editEvent.Arguments)
                {
                    sb.AppendFormat("{1} -- #{0}#<br />",arg.Key, GlobalString(arg.DescriptionResourceId));
                }

                txtVariables.Text = sb.ToString();
            }

            foreach (ActionInput i in a.Inputs)
            {
                // Hidden inputs get no row; their values are filled from prefill data when saving.
                if (!i.Hidden)
                {
                    TableRow tr = new TableRow();
                    TableCell tc = new TableCell();
                    tc.CssClass = "Indent Fixed";
                    tc.Text = GlobalString(i.DescriptionResourceId);
                    tr.Cells.Add(tc);

                    tc = new TableCell();
                    tc.CssClass = "Setting";
                    BuildInputControls(tc, i, editEvent);
                    tr.Cells.Add(tc);

                    ActionsTable.Rows.Add(tr);
                }
            }

            // The frequency is reset for each action: the stored value when editing, otherwise the
            // action's own default, falling back to the event's default. This overrides the choice
            // made in InitializeForm and any choice the user made before changing actions.
            if (editMode)
            {
                ddlFrequency.SelectedValue = ((int)editAction.ConstraintFrequency.TotalMinutes).ToString();
            }
            else
            {
                if (a.DefaultFrequencyInMinutes != null)
                {
                    ddlFrequency.SelectedValue = a.DefaultFrequencyInMinutes.ToString();
                }
                else
                {
                    ddlFrequency.SelectedValue = editEvent.DefaultFrequency.ToString();
                }
            }

        }


        private EventHook GetEventHookByGuid(string guid)
        {
            return EventRoot.GetEventHookByGuid(guid);
        }
        /// <summary>
        /// Returns the entry at position num in EventRoot's event list; it is called with the
        /// hook's EventGuid.
        /// </summary>
        private Event GetEventByEventNum(int num)
        {
            return EventRoot.GetEventList()[num];
        }

        /// <summary>
        /// Every other method reads the fields set here. A missing eventGuid, or an actionGuid that
        /// matches no action, sends the user to frmAlerts.aspx.
        /// </summary>
        private void SetFlagsFromQuery()
        {
            // Cuts ddlAction's own ID off its UniqueID to get the container prefix shared by the
            // dynamically built input controls.
            prefix = ddlAction.UniqueID.Substring(0,ddlAction.UniqueID.IndexOf(ddlAction.ID));
            systemLevel = (Request.QueryString["level"] == "system") && UserHelper.ManagementUser.IsSysAdmin;

            string guid = Request.QueryString["eventGuid"];
            if (guid == null)
            {
                Response.Redirect("frmAlerts.aspx");
                return;
            }

            editHook = GetEventHookByGuid(guid);
            editEvent = GetEventByEventNum(editHook.EventGuid);
            
            guid = Request.QueryString["actionGuid"];
            if (guid != null)
            {
                // Searches a copy of the hook's actions; if several share the Guid, the last one
                // is kept.
                foreach (EventAction a in editHook.GetActionsClone())
                {
                    if (a.Guid == guid)
                    {
                        editAction = a;
                    }
                }

                if (editAction == null)
                {
                    Response.Redirect("frmAlerts.aspx");
                    return;
                }

                editMode = true;
            }

            string byCat = Request.QueryString["bycat"];
            string byGrp = Request.QueryString["bygroup"];

            if (systemLevel)
            {
                queryStringText = "?level=system";
            }
            else
            {
                queryStringText = "?level=user";
            }
            // For example, a user-level page with bycat=7 and no bygroup gives
            // ?level=user&edit=<eventGuid>&fromAction=true&bycat=7; when both filters are present,
            // bygroup comes before bycat.
            queryStringText = queryStringText + "&edit=" + Request.QueryString["eventGuid"];

            queryStringText += "&fromAction=true";

            if (!String.IsNullOrEmpty(byGrp))
            {
                queryStringText = queryStringText + "&bygroup=" + byGrp;
            }
            if (!String.IsNullOrEmpty(byCat))
            {
                queryStringText = queryStringText + "&bycat=" + byCat;
            }
        }
    }
}
