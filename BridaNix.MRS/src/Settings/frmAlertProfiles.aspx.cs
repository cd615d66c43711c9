/*
 * Lists notification profiles and deletes the checked ones. OnInit decides the scope:
 * sysadmin=true in the query string together with a system-admin user shows the ownerless
 * profiles, and any other request shows only the current user's profiles. GenerateGrid reads that
 * flag, so OnInit must run before the grid is built. On delete, each checked profile is first
 * searched for in the alert actions of the event hooks, and a profile is kept if it is the default
 * or is referenced there. After the grid is rebuilt, one message reports why profiles were kept.
 */
using System;
using System.Collections.Generic;
using BridaNix.Data;
using BridaNix.Data.Events;
using BridaNix.HelperClasses.Security;
using BridaNix.MRS.HelperClasses;
using EvbeDex.Web.Controls;
using EvbeDex.HyperControls;
using EvbeDex.Events;

namespace BridaNix.MRS.Settings
{
    public partial class frmAlertProfiles : CustomPage
    {
        /// <summary>
        /// This is set in OnInit and then used for the grid's links and for the owner filter.
        /// </summary>
        public bool IsSystemAdminLevel;

        /// <summary>
        /// This looks only at the query value, with no rights check. The delete handler uses it to
        /// choose which owner's hooks to search.
        /// </summary>
        public bool IsSystemAdminRequested
        {
            get
            {
                if ((Request.QueryString["sysadmin"] ?? "").EqualsInvariant("true"))
                    return true;
                else
                {
                    return false;
                }
            }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Both conditions must hold. For example, a non-admin opening ?sysadmin=true still
            // gets false and sees only their own profiles.
            IsSystemAdminLevel = Request.QueryString["sysadmin"] == "true" && UserHelper.ManagementUser.IsSysAdmin;
            if (IsSystemAdminLevel)
                NewIcon.NavigateURL = "frmAlertProfile.aspx?sysadmin=true";
        }


        protected void Page_Load(object sender, EventArgs e)
        {
            HyperContextMenu1.CreateMenu(HyperGrid1, null, EditIcon, DeleteIcon);
            
            if (!IsPostBack)
            {
                GenerateGrid();
            }
        }

        public void GenerateGrid()
        {
            
            // The columns are replaced as a whole. The URL column must stay first because the cast
            // below takes Columns[0].
            HyperGrid1.Columns = new List<HGDataColumn>()
                                    {
                                        new HGUrlColumn("EventProfileID", "~/Settings/frmAlertProfile.aspx?EventProfileID={0}" + (IsSystemAdminLevel ? "&sysadmin=true" : "")),
                                        new HGCheckBoxColumn("EventProfileID"),
                                        new HGDataColumn("NameWithDefault", Data.Strings.Settings.frmAlertProfiles.NotificationProfileName),
                                        new HGDataColumn("Type", Data.GlobalStrings.Type)
                                    };
            HyperGrid1.DoubleClickUrlColumn = (HGUrlColumn)HyperGrid1.Columns[0];

            // A null user ID asks for the profiles that have no owner. Otherwise, the current
            // user's ID limits the list to their own.
            HyperGrid1.QuickBind<EventProfileEntity>(EventProfileEntity.GetByUserID(IsSystemAdminLevel ? null : new int?(UserHelper.ManagementUser.UserID)));
        }

        protected void HyperGrid1_RegenerateGrid(object sender, EventArgs args)
        {
            GenerateGrid();
        }

        protected void DeleteIcon_Click(object sender, EventArgs e)
        {
            bool anyDeleted = false;
            bool anyNotDeleted = false;
            bool anyInUse = false;
            bool profileInUse = false;
            List<EventHook> hooks;
            // Keys that do not parse as integers are skipped without any message.
            foreach (string key in HyperGrid1.CheckedRows)
            {
                int id;
                if (int.TryParse(key, out id))
                {
                    // The flag is reset for each checked profile so that one profile's result does
                    // not carry over to the next.
                    profileInUse = false;
                    // The hooks are fetched again for every checked row.
                    hooks = IsSystemAdminRequested ? EventRoot.GetEventHooksByOwner(null) : EventRoot.GetEventHooksByOwner(new int?(UserHelper.ManagementUser.UserID));
                    foreach (EventHook hook in hooks)
                    {
                        // Each hook's actions are read through GetActionsClone. Only alert actions
                        // with an alertprofileguid input are compared against the checked row's
                        // key string.
                        foreach (EventAction act in hook.GetActionsClone())
                        {
                            // This is an outbound alert
                            if (act.ResourceID.Equals("@EventAction_Alert"))
                            {
                                // See if the profile is this one
                                foreach (ActionInput input in act.Inputs)
                                {
                                    if (input.Key == "alertprofileguid")
                                    {
                                        if (input.Value == key)
                                        {
                                            profileInUse = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            // These breaks leave the action loop and then the hook loop as soon as
                            // one reference is found.
                            if (profileInUse)
                                break;
                        }
                        
                        if (profileInUse)
                            break;
                    }

                    if (profileInUse)
                        anyInUse = true;

                    EventProfileEntity ep = EventProfileEntity.Get(id);

                    // Only delete this event profile if it is not the default
                    if (!ep.IsDefaultProfile && !profileInUse)
                    {
                        EventProfileEntity.Delete(id);
                        anyDeleted = true;
                    }

                    // Only default profiles set this flag. A profile kept because it is in use
                    // sets only anyInUse.
                    if (ep.IsDefaultProfile)
                        anyNotDeleted = true;
                }
            }
            // The grid is rebuilt before the messages are set, so it shows what remains.
            GenerateGrid();
            
            // Display error messages
            if (anyNotDeleted && !anyDeleted)
            {
                this.ResultFailure = Data.Strings.Settings.frmAlertProfiles.Error_CannotDeleteDefaultProfile;
            }
            else if (anyInUse)
            {
                this.ResultFailure = Data.Strings.Settings.frmAlertProfiles.Error_CannotDeleteInUseProfile;
            }
        }
    }
}
