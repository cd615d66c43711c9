/*
 * Edits one condition of a WhosOn filter held in the page's session, then returns to the filter
 * page. The first load fills the field list from the condition-column enum, and the field handler
 * rebuilds the operator list and shows the one input control that suits the field's data type.
 * ConditionValue reads and writes whichever of the three input controls is visible, so the field
 * handler must run before a stored value is loaded or a typed value is read. On Add, the inputs
 * are checked, written into the condition entity and stored with SaveChild under the query-string
 * child ID before redirecting with the session GUID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;
using EvbeDex.HyperControls;
using EvbeDex.Web.Controls;
using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses;
using BridaNix.Data;
using BridaNix.Data.WhosOn;
using EvbeDex.Web;
using BridaNix.Data.Caching;

namespace BridaNix.MRS.Settings
{
    public partial class frmWhosOnFilterCondition : SessionPage<WhosOnFilterEntity, WhosOnFilterConditionEntity>
    {
        #region Page Events
        /// <summary>
        /// Attaches the Add, Cancel and field-change handlers in code before the base page
        /// initialises.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            btnAdd.Click += btnAdd_Click;
            btnCancel.Click += btnCancel_Click;
            ddWhosOnField.SelectedIndexChanged += ddWhosOnField_SelectedIndexChanged;
            base.OnInit(e);
        }

        /// <summary>
        /// Cached condition for this request; filled lazily by the Condition getter or replaced by
        /// btnAdd_Click when a new condition is created.
        /// </summary>
        private WhosOnFilterConditionEntity _condition;

        /// <summary>
        /// Returns the cached condition, otherwise the session child named by QSSessionChildID;
        /// with no child ID it stays null, which both Page_Load and btnAdd_Click treat as adding a
        /// new condition.
        /// </summary>
        public WhosOnFilterConditionEntity Condition
        {
            get
            {
                if (_condition != null)
                {
                    return _condition;
                }
            
                if (QSSessionChildID != null)
                {
                    _condition = GetChild(QSSessionChildID.Value);
                }
                return _condition;
            }
            set { _condition = value; }
        }

        
        protected void Page_Load(object sender, EventArgs e)
        {
            PopupStyle = PopupType.RadWindow;

            Title = GlobalStrings.Conditions;

            // Controls are filled only on the first request; on postbacks the lists and inputs
            // keep the user's state.
            if (!IsPostBack)
            {
                // Date and time inputs start hidden; the field handler decides which input is
                // shown.
                dtDateValue.Visible = false;
                tfTimeValue.Visible = false;

                Global.Settings.Load(GlobalSettings.SettingsLocation.Database);
                
                ddWhosOnOperator.Items.Clear();
                List<ListItem> lsortList = new List<ListItem>();

                // One item per ConditionColumns value, with the display name as text and the
                // enum's integer as value, so btnAdd_Click can cast the value back.
                foreach (WhosOnFilterTypes.ConditionColumns ConditionField in Enum.GetValues(typeof(WhosOnFilterTypes.ConditionColumns)))
                {
                    lsortList.Add(new ListItem(WhosOnFilterTypes.GetDisplayName(ConditionField), ((int)ConditionField).ToString()));
                }

                // Sorted by display text, so list order follows the visible names rather than the
                // enum order.
                var sorted = from p in lsortList orderby p.Text select p;

                foreach (ListItem item in sorted)
                {
                    ddWhosOnField.Items.Add(item);
                }

                // Editing: the field is selected first and the handler is called directly so the
                // operator list exists and the matching input is visible; only then can the
                // operator be selected and the stored value be routed by the ConditionValue setter
                // to the right control.
                if (Condition != null)
                {
                    ddWhosOnField.SelectedValue = Condition.Field.ToString();
                    ddWhosOnField_SelectedIndexChanged(null, null);
                    ddWhosOnOperator.SelectedValue = Condition.Operator.ToString();
                    ConditionValue = Condition.ConditionValue;
                }
                else
                {
                    // Adding: the handler still runs for the first field in alphabetical order so
                    // the operators and input match the default selection.
                    ddWhosOnField_SelectedIndexChanged(null, null);
                }

            }
        }

        #endregion

        
        protected void btnAdd_Click(object sender, EventArgs e)
        {
            // Checks run in order; the first failure sets ResultFailure and returns, leaving the
            // condition unsaved.
            if (!ValidateSettings())
            {
                return;
            }

            int conditionOperator = -1;
            int ConditionFieldint = -1;

            if (!int.TryParse(ddWhosOnField.SelectedValue, out ConditionFieldint))
            {
                ResultFailure = GlobalStrings.ConditionErrorFields;
                return;
            }

            WhosOnFilterTypes.ConditionColumns conditionColumn = (WhosOnFilterTypes.ConditionColumns)ConditionFieldint;

            // An unset date comes back from ConditionValue as an empty string and is rejected
            // here.
            if (string.IsNullOrEmpty(ConditionValue))
            {
                ResultFailure = GlobalStrings.ConditionErrorValue;
                return;
            }

            if (!int.TryParse(ddWhosOnOperator.SelectedValue, out conditionOperator))
            {
                ResultFailure = GlobalStrings.OperatorIncorrect;
                return;
            }

            // The value is re-checked against the field's data type; String fields get no extra
            // check.
            WhosOnFilterTypes.DataType newType = WhosOnFilterTypes.GetType(conditionColumn);
            if (newType == WhosOnFilterTypes.DataType.DateTime)
            {
                DateTime TestConditionValue = DateTime.MinValue;

                if (!DateTime.TryParse(ConditionValue, out TestConditionValue))
                {
                    ResultFailure = GlobalStrings.ConditionDateTypeError;
                    return;
                }
            }
            else if (newType == WhosOnFilterTypes.DataType.TimeSpan)
            {
                TimeSpan TestConditionValue = TimeSpan.Zero;

                if (!TimeSpan.TryParse(ConditionValue, out TestConditionValue) || tfTimeValue.IntegerValue == null)
                {
                    ResultFailure = GlobalStrings.ConditionDateTypeError;
                    return;
                }
            }
            else if (newType == WhosOnFilterTypes.DataType.Number)
            {
                // Number values must parse as an unsigned integer, so "15" passes while "-3" or
                // "abc" is rejected.
                uint TestConditionValue = 1;

                if (!uint.TryParse(ConditionValue, out TestConditionValue))
                {
                    ResultFailure = GlobalStrings.ConditionNumberTypeError;
                    return;
                }

                // Text containing a period is rejected with its own decimals message.
                if(txtTextValue.Text.Contains(".")){
                    ResultFailure = GlobalStrings.CannotContainDecimals;
                    return;
                }
            }

            // A new condition is marked as not default; an existing one keeps its IsDefault value.
            if (Condition == null)
            {
                Condition = new WhosOnFilterConditionEntity();
               
                Condition.IsDefault = false;
                
            }
            
            // Every saved condition is enabled, including an edited one that was disabled before.
            Condition.Operator = conditionOperator;
            Condition.ConditionValue = ConditionValue;
            Condition.IsEnabled = true;
            Condition.Field = (int)conditionColumn;
            // SaveChild gets the same child ID that loaded the condition, null when adding.
            SaveChild(Condition, QSSessionChildID);

            Response.Redirect(WebPath.VirtualAppPath + "Settings/frmWhosOnFilter.aspx?sguid=" + SessionGUID);
        }

        protected void btnCancel_Click(object sender, EventArgs e)
        {
            Response.Redirect(WebPath.VirtualAppPath + "Settings/frmWhosOnFilter.aspx?sguid=" + SessionGUID);
        }

        /// <summary>
        /// Adjust the operator that can be selected on the client page based on
        /// what filter is being applied.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ddWhosOnField_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing drops any earlier operator choice; Page_Load reselects the stored operator
            // after this call when editing.
            ddWhosOnOperator.Items.Clear();

            int condFieldInt = -1;

            if (int.TryParse(ddWhosOnField.SelectedValue, out condFieldInt))
            {
                WhosOnFilterTypes.ConditionColumns condColumn = (WhosOnFilterTypes.ConditionColumns)condFieldInt;

                // Equals and DoesntEqual are offered for every data type.
                ddWhosOnOperator.Items.Add(new ListItem(GlobalStrings.Equals, ((int)WhosOnFilterTypes.OperatorType.Equals).ToString()));
                ddWhosOnOperator.Items.Add(new ListItem(GlobalStrings.DoesntEqual, ((int)WhosOnFilterTypes.OperatorType.DoesntEqual).ToString()));


                WhosOnFilterTypes.DataType type = WhosOnFilterTypes.GetType(condColumn);

                // String fields get text-matching operators; every other type gets GreaterThan and
                // LessThan instead.
                if (type == WhosOnFilterTypes.DataType.String)
                {
                    ddWhosOnOperator.Items.Add(new ListItem(GlobalStrings.StartsWith, ((int)WhosOnFilterTypes.OperatorType.StartsWith).ToString()));
                    ddWhosOnOperator.Items.Add(new ListItem(GlobalStrings.EndsWith, ((int)WhosOnFilterTypes.OperatorType.EndsWith).ToString()));
                    ddWhosOnOperator.Items.Add(new ListItem(GlobalStrings.Contains, ((int)WhosOnFilterTypes.OperatorType.Contains).ToString()));
                }
                else
                {
                    ddWhosOnOperator.Items.Add(new ListItem(GlobalStrings.GreaterThan, ((int)WhosOnFilterTypes.OperatorType.GreaterThan).ToString()));
                    ddWhosOnOperator.Items.Add(new ListItem(GlobalStrings.LessThan, ((int)WhosOnFilterTypes.OperatorType.LessThan).ToString()));
                }

                // Exactly one input is left visible: the time frame for TimeSpan, the date picker
                // for DateTime, and the text box for String, Number and any other type.
                if (type == WhosOnFilterTypes.DataType.TimeSpan)
                {
                    txtTextValue.Visible = false;
                    tfTimeValue.Visible = true;
                    dtDateValue.Visible = false;
                }
                else if (type == WhosOnFilterTypes.DataType.DateTime)
                {
                    txtTextValue.Visible = false;
                    tfTimeValue.Visible = false;
                    dtDateValue.Visible = true;
                }
                else
                {
                    txtTextValue.Visible = true;
                    tfTimeValue.Visible = false;
                    dtDateValue.Visible = false;
                }
            }
            else
            {
                // A field value that is not an integer, such as from an empty list, sends the user
                // back to the filter page.
                Response.Redirect(WebPath.VirtualAppPath + "Settings/frmWhosOnFilter.aspx?sguid=" + SessionGUID);
            }
        }

        /// <summary>
        /// Bridges the stored string and the visible input; both accessors test visibility in the
        /// same order, date then time then text, so they agree with the field handler's choice.
        /// </summary>
        public string ConditionValue
        {
            get
            {
                if (dtDateValue.Visible)
                {
                    // No date picked gives an empty string, which btnAdd_Click reports as a
                    // missing value.
                    if(dtDateValue.SelectedDate == null)
                        return String.Empty;

                    // Formatted with DateTime.ToString in the current culture and parsed back with
                    // DateTime.TryParse in btnAdd_Click and in the setter.
                    return dtDateValue.SelectedDate.Value.ToString();
                }
                else if (tfTimeValue.Visible)
                {
                    return tfTimeValue.Value.ToString();
                }

                return txtTextValue.Text;
            }
            set
            {
                if (dtDateValue.Visible)
                {
                    // Unparsable text or DateTime.MinValue leaves the picker unchanged.
                    DateTime TestConditionValue = DateTime.MinValue;

                    if (DateTime.TryParse(value, out TestConditionValue) && TestConditionValue != DateTime.MinValue)
                    {
                        dtDateValue.SelectedDate = TestConditionValue;
                    }
                }
                else if (tfTimeValue.Visible)
                {
                    TimeSpan TestConditionValue = TimeSpan.Zero;

                    // A zero span is treated like no value, so "00:00:00" leaves the time control
                    // as it was.
                    if (TimeSpan.TryParse(value, out TestConditionValue) && TestConditionValue != TimeSpan.Zero)
                    {
                        tfTimeValue.Value = TestConditionValue;
                    }
                }
                else
                {
                    txtTextValue.Text = value;
                }
            }
        }
    }
}
