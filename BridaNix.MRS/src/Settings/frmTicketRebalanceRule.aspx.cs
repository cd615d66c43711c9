/*
 * Provides the editing page for a single ticket rebalance rule. OnInit reads the optional RuleID
 * query value, loads that rule and its user rows, and fills the group drop-down and agent
 * checklist. On the first request, Page_Load calls LoadItem to copy the rule into the controls.
 * SaveTextImageButton_Click writes the controls back to the rule, saves it, rewrites its user rows
 * and redirects to the rule list. With no RuleID, TheRebalanceRule stays null, so LoadItem shows
 * defaults and saving creates a new rule.
 */
using Telerik.Web.UI;
using EvbeDex.Web.Controls;
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.HyperControls;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.Translation;
using System.Xml.Serialization;
using EvbeDex.Licensing;
using System.Runtime.Remoting.Contexts;


namespace BridaNix.MRS.Settings
{
    public partial class frmTicketRebalanceRule : CustomPage
    {

        /// <summary>
        /// Null when the query has no RuleID, which makes the page create a new rule instead of
        /// editing one.
        /// </summary>
        protected int? RebalanceRuleID;
        protected RebalanceRuleEntity TheRebalanceRule;
        /// <summary>
        /// User IDs stored for the loaded rule; LoadItem uses them to tick the agent checklist.
        /// </summary>
        protected List<int> TheRebalanceRuleUserIDs = new List<int>();
        /// <summary>
        /// The lists are filled here, before base.OnInit, so their items exist again on postback
        /// before posted selections are applied to them.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            RebalanceRuleID = Request.QueryInt("RuleID");
            if (RebalanceRuleID != null)
            {
                TheRebalanceRule = RebalanceRuleEntity.Get(RebalanceRuleID.Value);
                // TheRebalanceRuleUserIDs is used to check agents in LoadItem.
                TheRebalanceRuleUserIDs.Clear();
                foreach (UserInRebalanceRuleEntity user in UserInRebalanceRuleEntity.GetByRebalanceRuleID(RebalanceRuleID.Value))
                {
                    TheRebalanceRuleUserIDs.Add(user.UserID);
                }
            }

            // Setup values
            ddlGroup.Items.Clear();
            foreach (DepartmentEntity dept in DepartmentCache.GetAll())
            {
                foreach (GroupEntity gr in GroupCache.GetByDepartment(dept.DepartmentID))
                {
                    // A group is offered only when neither it nor its department is internal or
                    // deleted; the entry shows "Department / Group" and its value is the GroupID.
                    if (!dept.IsInternal && !dept.IsDeleted && !gr.IsInternal && !gr.IsDeleted)
                        ddlGroup.Items.Add(TranslationHelper.GetTranslation(dept.DisplayName) + " / " + TranslationHelper.GetTranslation(gr.GroupName), gr.GroupID);
                }
            }
            chklistUsers.Items.Clear();
            // The checklist holds every non-deleted agent, not only members of the chosen group;
            // each item's value is the UserID, which LoadItem and Save parse back with int.Parse.
            foreach (UserEntity user in UserCache.GetAllAgents())
            {
                if (!user.IsDeleted)
                    chklistUsers.Items.Add(user.UserName, user.UserID);
            }

            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.RebalanceRules;

            // The three time pickers are set up on every request, postbacks included, while
            // LoadItem runs only on the first one.
            STRadHelper.Setup(this.timeRebalance1.TimePicker, this);
            STRadHelper.Setup(this.timeRebalance2.TimePicker, this);
            STRadHelper.Setup(this.timeRebalance3.TimePicker, this);

            if (!IsPostBack)
            {
                txtRuleName.Focus();
                LoadItem();
            }
        }

        private void LoadItem()
        {
            
            // The defaults are 9:00, 12:00 and 15:00 today; for an existing rule, a time slot that
            // is not set keeps its default but stays unchecked.
            timeRebalance1.SelectedDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 9, 0, 0);
            timeRebalance2.SelectedDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 12, 0, 0);
            timeRebalance3.SelectedDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 15, 0, 0);

            if (TheRebalanceRule == null)
            {
                // A new rule starts with every agent ticked, which Save stores as
                // IncludeAllUsersInGroup.
                foreach (ListItem item in chklistUsers.Items)
                {
                    item.Selected = true;
                }
                return;
            }

            txtRuleName.Text = TheRebalanceRule.RuleName;
            ddlGroup.SelectedValue = TheRebalanceRule.GroupID.ToString();

            foreach (ListItem item in chklistUsers.Items)
            {
                // When IncludeAllUsersInGroup is set, every agent is ticked, including agents
                // added after the rule was saved.
                item.Selected = TheRebalanceRule.IncludeAllUsersInGroup || TheRebalanceRuleUserIDs.Contains(int.Parse(item.Value));
            }


            // Stored seconds become a TimeSpan; for example, 90 shows as 00:01:30.
            if (TheRebalanceRule.HoldSecondsCompose != null)
                tfHoldComposeSeconds.Value = new TimeSpan(0, 0, TheRebalanceRule.HoldSecondsCompose.Value);
            if (TheRebalanceRule.HoldSecondsTicketRead != null)
                tfHoldReadSeconds.Value = new TimeSpan(0, 0, TheRebalanceRule.HoldSecondsTicketRead.Value);
            if (TheRebalanceRule.HoldSecondsTicketAssigned != null)
                tfHoldAssignedSeconds.Value = new TimeSpan(0, 0, TheRebalanceRule.HoldSecondsTicketAssigned.Value);
            // The pinned hold and the interval are optional: their checkboxes stay cleared unless
            // a stored value exists.
            tfHoldPinnedSeconds.Checked = false;
            if (TheRebalanceRule.HoldSecondsPinnedTicket != null)
            {
                tfHoldPinnedSeconds.Checked = true;
                tfHoldPinnedSeconds.Value = new TimeSpan(0, 0, TheRebalanceRule.HoldSecondsPinnedTicket.Value);
            }
            tfRebalanceOnIntervalSeconds.Checked = false;
            if (TheRebalanceRule.ExecuteOnIntervalSeconds != null)
            {
                tfRebalanceOnIntervalSeconds.Checked = true;
                tfRebalanceOnIntervalSeconds.Value = new TimeSpan(0, 0, TheRebalanceRule.ExecuteOnIntervalSeconds.Value);
            }

            timeRebalance1.Checked = false;
            if (TheRebalanceRule.ExecuteAtTimeUTC1 != null)
            {
                timeRebalance1.Checked = true;
                // Only the time of day is kept after converting the stored UTC value to the
                // management user's time zone, and it is placed on today's date for the picker.
                TimeSpan ts = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(TheRebalanceRule.ExecuteAtTimeUTC1.Value).TimeOfDay;
                timeRebalance1.SelectedDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, ts.Hours, ts.Minutes, ts.Seconds);
            }

            timeRebalance2.Checked = false;
            if (TheRebalanceRule.ExecuteAtTimeUTC2 != null)
            {
                timeRebalance2.Checked = true;
                TimeSpan ts = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(TheRebalanceRule.ExecuteAtTimeUTC2.Value).TimeOfDay;
                timeRebalance2.SelectedDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, ts.Hours, ts.Minutes, ts.Seconds);
            }

            timeRebalance3.Checked = false;
            if (TheRebalanceRule.ExecuteAtTimeUTC3 != null)
            {
                timeRebalance3.Checked = true;
                TimeSpan ts = UserHelper.ManagementUser.TimeZone.ConvertFromUtc(TheRebalanceRule.ExecuteAtTimeUTC3.Value).TimeOfDay;
                timeRebalance3.SelectedDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, ts.Hours, ts.Minutes, ts.Seconds);
            }

            chkExecuteOnAgentActivate.Checked = TheRebalanceRule.ExecuteOnAgentActivate;
            chkExecuteOnAgentDeactivate.Checked = TheRebalanceRule.ExecuteOnAgentDeactivate;

        }

        public void SaveTextImageButton_Click(Object sender, EventArgs args)
        {
            if (!ValidateSettings())
                return;

            if (TheRebalanceRule == null)
                TheRebalanceRule = new RebalanceRuleEntity();

            // Set the object 
            TheRebalanceRule.RuleName = txtRuleName.Text;
            // The department is taken from the chosen group, so the two always agree.
            TheRebalanceRule.GroupID = int.Parse(ddlGroup.SelectedValue);
            TheRebalanceRule.DepartmentID = GroupCache.Get(TheRebalanceRule.GroupID).DepartmentID;

            // TotalSeconds is cast to int, so fractional seconds are dropped. These three holds
            // are saved whether or not anything is ticked, unlike the pinned hold and the interval
            // below.
            TheRebalanceRule.HoldSecondsCompose = (int)tfHoldComposeSeconds.Value.TotalSeconds;
            TheRebalanceRule.HoldSecondsTicketRead = (int)tfHoldReadSeconds.Value.TotalSeconds;
            TheRebalanceRule.HoldSecondsTicketAssigned = (int)tfHoldAssignedSeconds.Value.TotalSeconds;
            if (tfHoldPinnedSeconds.Checked)
                TheRebalanceRule.HoldSecondsPinnedTicket = (int)tfHoldPinnedSeconds.Value.TotalSeconds;
            else
                TheRebalanceRule.HoldSecondsPinnedTicket = null;

            if (tfRebalanceOnIntervalSeconds.Checked)
                TheRebalanceRule.ExecuteOnIntervalSeconds = (int)tfRebalanceOnIntervalSeconds.Value.TotalSeconds;
            else
                TheRebalanceRule.ExecuteOnIntervalSeconds = null;

            DateTime dt;

            // A time is stored only when its picker has a value and is checked; otherwise it is
            // cleared to null. The time is placed on today's date before conversion; for a zone
            // two hours ahead of UTC, 09:00 is stored as 07:00 UTC.
            if (timeRebalance1.SelectedDate != null)
            {
                dt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, timeRebalance1.SelectedDate.Value.Hour, timeRebalance1.SelectedDate.Value.Minute, timeRebalance1.SelectedDate.Value.Second);
                if (timeRebalance1.Checked)
                    TheRebalanceRule.ExecuteAtTimeUTC1 = UserHelper.ManagementUser.TimeZone.ConvertToUtc(dt);
                else
                    TheRebalanceRule.ExecuteAtTimeUTC1 = null;
            }
            else
                TheRebalanceRule.ExecuteAtTimeUTC1 = null;

            if (timeRebalance2.SelectedDate != null)
            {
                dt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, timeRebalance2.SelectedDate.Value.Hour, timeRebalance2.SelectedDate.Value.Minute, timeRebalance2.SelectedDate.Value.Second);
                if (timeRebalance2.Checked)
                    TheRebalanceRule.ExecuteAtTimeUTC2 = UserHelper.ManagementUser.TimeZone.ConvertToUtc(dt);
                else
                    TheRebalanceRule.ExecuteAtTimeUTC2 = null;
            }
            else
                TheRebalanceRule.ExecuteAtTimeUTC2 = null;

            if (timeRebalance3.SelectedDate != null)
            {
                dt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, timeRebalance3.SelectedDate.Value.Hour, timeRebalance3.SelectedDate.Value.Minute, timeRebalance3.SelectedDate.Value.Second);
                if (timeRebalance3.Checked)
                    TheRebalanceRule.ExecuteAtTimeUTC3 = UserHelper.ManagementUser.TimeZone.ConvertToUtc(dt);
                else
                    TheRebalanceRule.ExecuteAtTimeUTC3 = null;
            }
            else
                TheRebalanceRule.ExecuteAtTimeUTC3 = null;

            TheRebalanceRule.ExecuteOnAgentActivate = chkExecuteOnAgentActivate.Checked;
            TheRebalanceRule.ExecuteOnAgentDeactivate = chkExecuteOnAgentDeactivate.Checked;
            // allusers stays true only if every item is ticked; with an empty checklist it also
            // stays true.
            bool allusers = true;
            foreach (ListItem item in chklistUsers.Items)
            {
                if (!item.Selected)
                    allusers = false;
            }

            TheRebalanceRule.IncludeAllUsersInGroup = allusers;

            // The rule is saved before its user rows are written, because those rows use the
            // rule's RebalanceRuleID.
            TheRebalanceRule.Save();


            // Delete previous entries
            UserInRebalanceRuleEntity.DeleteByRebalanceRuleID(TheRebalanceRule.RebalanceRuleID);

            // The per-user rows were deleted above, so when every agent is ticked the rule keeps
            // no user rows and relies on IncludeAllUsersInGroup alone.
            if (!allusers)
            {
                // Save the selected users to the rule
                foreach (ListItem item in chklistUsers.Items)
                {
                    if (item.Selected)
                    {
                        UserInRebalanceRuleEntity userInRule = new UserInRebalanceRuleEntity();
                        userInRule.RebalanceRuleID = TheRebalanceRule.RebalanceRuleID;
                        userInRule.UserID = int.Parse(item.Value);
                        userInRule.Save();
                    }
                }
            }
            Response.Redirect("frmTicketRebalanceRules.aspx");
        }
    }
}
