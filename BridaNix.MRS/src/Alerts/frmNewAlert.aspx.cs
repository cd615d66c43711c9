/*
 * Lets a user create a new alert (an event hook) from a popup form. On the first request it fills
 * the group and category drop-downs, then fills the event-type drop-down from the chosen category,
 * filtered by requirement rules and sorted by localized name. Changing the category rebuilds the
 * type list. OK saves a hook with no actions or conditions and sends script that hands the new
 * hook's edit URL to the hosting window and closes the popup. The isSystemLevel flag, read once in
 * OnInit, decides which groups, categories, events and owner apply.
 */
using System;
using System.Collections.Generic;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using static BridaNix.Data.Strings.Alerts;
using BridaNix.HelperClasses;
using BridaNix.MRS.HelperClasses;
using System.Web.UI.WebControls;
using System.Web.UI;
namespace BridaNix.MRS.Alerts
{
    using EvbeDex.Events;
    using BridaNix.Data.Events;

    public partial class frmNewAlert : CustomPage
    {
        /// <summary>
        /// True only when the query value "level" is exactly "system"; every system-wide choice on
        /// the page also requires the current user to be a sysadmin, except the category lookup.
        /// </summary>
        private bool isSystemLevel;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            this.PopupStyle = PopupType.None;
            // Any other value, or no "level" at all, leaves the page at user level.
            this.isSystemLevel = Request.QueryString["level"] != null && Request.QueryString["level"] == "system";
            // Handlers are attached during init so they are in place before postback events are
            // raised.
            this.CategorySetting.SelectedIndexChanged += this.CategorySetting_SelectedIndexChanged;
            this.OkButton.Click += this.OkButton_Click;

            base.OnInit(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The lists are built only on the first request, because SetupDropDowns clears them
            // and refilling on a postback would drop the posted choices.
            if (this.IsPostBack)
            {
                return;
            }

            this.SetupDropDowns();
        }

        private void SetupDropDowns()
        {
            var eventGroups = this.GetEventGroups();
            var eventCategories = this.GetEventCategories();
            this.GroupSetting.Items.Clear();
            this.CategorySetting.Items.Clear();

            string name;
            foreach (var group in eventGroups)
            {
                name = group.EventGroupName;
                // A name starting with "@" is a resource key: for "@DefaultEventGroup" the item
                // shows the localized text, while its value stays "@DefaultEventGroup".
                if (name.StartsWith("@"))
                {
                    name = this.GlobalString(name);
                }

                this.GroupSetting.Items.Add(name, group.EventGroupName);
            }

            if (this.GroupSetting.Items.Count == 0)
            {   // Should never happen.  But if it does, this group always exists.
                this.GroupSetting.Items.Add(BridaNix.Data.GlobalStrings.DefaultEventGroup, "@DefaultEventGroup");
            }

            foreach (var cat in eventCategories)
            {
                // Category names are always treated as resource keys, so each one is shown
                // localized and posted back as the raw key.
                this.CategorySetting.Items.Add(this.GlobalString(cat), cat);
            }

            // Fills the type list for whichever category is selected once the category list is
            // filled.
            this.PopulateEventsFromCategory();
        }

        /// <summary>
        ///     Get the event groups that are available in this context.
        /// </summary>
        /// <returns>List of event groups.</returns>
        private List<EventGroupEntity> GetEventGroups()
        {
            // The unfiltered list (user id null) is returned only when both system level is
            // requested and the user is a sysadmin; a non-admin asking for system level still gets
            // only their own groups.
            if (this.isSystemLevel && UserHelper.ManagementUser.IsSysAdmin)
            {
                return EventGroupEntity.GetByUserID(null);
            }
            else
            {
                return EventGroupEntity.GetByUserID(UserHelper.ManagementUser.UserID);
            }
        }

        /// <summary>
        ///     Retrieves a distinct list of event categories that represent all of the events
        ///     that should be available at the current user level.
        /// </summary>
        /// <returns>The event categories.</returns>
        private List<string> GetEventCategories()
        {
            // Depends only on the level flag and not on sysadmin status; HasRequirements later
            // hides the events the user may not pick.
            return EventRoot.GetEventCategories(this.isSystemLevel);
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            string newEventHookGuid;
            // On false nothing is sent to the client, so the popup stays open showing whatever
            // ResultFailure or validation set.
            if (this.Save(out newEventHookGuid))
            {
				// For example, a guid of 32 hex digits at system level gives
				// "<root>Alerts/frmAlert.aspx?edit=<guid>&level=system".
				string url = string.Format("{0}Alerts/frmAlert.aspx?edit={1}&level={2}",
				                           WebPath.HttpAbsoluteRootPath, newEventHookGuid,
				                           this.isSystemLevel ? "system" : "user");
            	// Produces "$(GetRadWindow().element).val('<url>'); ClosePopup();", which writes
            	// the URL into the element obtained through GetRadWindow() on the client before
            	// closing; the URL sits inside single quotes.
            	string script = string.Format("$({0}).val('{1}'); ClosePopup();",
                    "GetRadWindow().element",
                    url);

                // Registered as a startup script so it runs once the page returned by the postback
                // has loaded.
                Page.ClientScript.RegisterStartupScript(GetType(), "saveUrl", script, true);     
            }
        }

        private void CategorySetting_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.PopulateEventsFromCategory();
            this.SetupEvent();
        }

        private void PopulateEventsFromCategory()
        {
            var category = this.CategorySetting.SelectedValue;
            var events = this.GetEventsByCategory(category);

            this.TypeSetting.Items.Clear();
            // Keyed by localized display name so the list comes out alphabetical; two events with
            // the same localized name share one key, and the later one replaces the earlier.
            var sortedEvents = new SortedList<string, Event>();
            foreach (var evt in events)
            {
                if (this.HasRequirements(evt.Requirements))
                {
                    sortedEvents[this.GlobalString(evt.NameResourceId)] = evt;
                }
            }

            foreach (var key in sortedEvents.Keys)
            {
                this.TypeSetting.Items.Add(key, sortedEvents[key].Guid);
            }
        }

        /// <summary>
        /// None and any unlisted value pass. SysAdmin needs system level plus a sysadmin user.
        /// ClientLevel passes only at user level, so those events are hidden at system level.
        /// </summary>
        private bool HasRequirements(EventRequirements reqs)
        {
            switch (reqs)
            {
                case EventRequirements.None:
                    return true;
                case EventRequirements.SysAdmin:
                    return this.isSystemLevel && UserHelper.ManagementUser.IsSysAdmin;
                case EventRequirements.ClientLevel:
                    return !this.isSystemLevel;
                default:
                    return true;
            }
        }

        private void SetupEvent()
        {
            var eventGuid = this.TypeSetting.SelectedValue;
            // An empty type list (for example, a category with no permitted events) leaves nothing
            // to look up.
            if (string.IsNullOrEmpty(eventGuid))
            {
                return;
            }
            var evt = this.GetEventByGuid(eventGuid);
        }

        private Event GetEventByGuid(string guid)
        {
            return EventRoot.GetEventByGuid(guid);
        }

        private List<Event> GetEventsByCategory(string cat)
        {
            return EventRoot.GetEventsByCategory(cat);
        }

        private bool Save(out string guid)
        {
            this.SetupEvent();
            guid = string.Empty;
            // On a failed validation the out guid stays empty.
            if (!this.ValidateSettings())
            {
                return false;
            }

        	string eventGuid = TypeSetting.SelectedValue;
        	Event evt = this.GetEventByGuid(eventGuid);
            // The selected guid may not resolve to an event; the generic save error is shown and
            // nothing is stored.
            if (evt == null)
            {
                this.ResultFailure = BridaNix.Data.Strings.Alerts.frmAlert.ErrorSaving;
                return false;
            }
			
            List<EventAction> actions = new List<EventAction>();
            List<EventCondition> conditions = new List<EventCondition>();
            EventHook eventHook = new EventHook();
            
            eventHook.SetActions(actions);
            eventHook.SetConditions(conditions);
            eventHook.EventGuid = evt.EventId;
            eventHook.EventGroup = GroupSetting.SelectedValue;
            // The "n" format gives 32 hex digits with no hyphens; the same string becomes the edit
            // query value in OkButton_Click.
            eventHook.Guid = Guid.NewGuid().ToString("n");
            eventHook.Name = NameTextSetting.Text;

            // A sysadmin at system level gets an empty owner; everyone else gets their own user id
            // as a string.
            if (this.isSystemLevel && UserHelper.ManagementUser.IsSysAdmin)
            {
                eventHook.GroupID = "";
                eventHook.Owner = "";
            }
            else
            {
                eventHook.GroupID = "";
                eventHook.Owner = UserHelper.ManagementUser.UserID.ToString();
            }
            eventHook.Repeating = false;

            EventRoot.AddEventHook(eventHook);
            // Set only after AddEventHook returns, so if storing throws, the out value stays
            // empty.
            guid = eventHook.Guid;

            return true;
        }
    }
}
