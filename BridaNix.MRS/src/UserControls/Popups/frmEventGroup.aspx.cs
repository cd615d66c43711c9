/*
 * Popup page that creates, renames or deletes an event group, choosing the mode in OnInit from the
 * editfolder and deletefolder query-string keys. A group belongs to the current user, or to no
 * user when a sysadmin works at system level, and EffectiveUserID supplies that owner to every
 * lookup. Page_Load shapes the form for the mode on the first request. The save handler validates
 * the name, moves event hooks from the old group name to the new one, updates the group entity and
 * calls ReloadLeftBar on the client.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.Data.Events;
using BridaNix.HelperClasses.Validation;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.UserControls.Popups
{
	
	public class frmEventGroup : CustomPage
	{

		protected ButtonBarIcon CancelButton;
		protected ButtonBarIcon SaveButton;

        protected EvbeDex.HyperControls.SettingsContainer SettingsContainer1;
        protected EvbeDex.HyperControls.SettingsHeader txtNote;
        protected EvbeDex.HyperControls.TextSetting txtOldFolderName;
        protected EvbeDex.HyperControls.TextSetting txtFolderName;
        protected EvbeDex.HyperControls.DropDownSetting ddlParent;

        /// <summary>
        /// newMode is derived as neither editing nor deleting. If both keys are present, Page_Load
        /// prepares the edit form, but the save handler takes the delete branch because it tests
        /// deleteMode first.
        /// </summary>
        private bool newMode = true;
        private bool deleteMode = false;
        private bool editMode = false;

		// systemLevel must be set before OnLoad is called
		private bool systemLevel = false;


        /// <summary>
        /// Returns the user ID for this page taking into account whether or not this is a system level object,
        /// if the user is a sysadmin, and if sysadmin has changed the select box to user level
        /// </summary>
        public int? EffectiveUserID
        {
            get
            {
                // Null stands for system level: a sysadmin gets null when level=system or the
                // drop-down says "system". Everyone else, and a sysadmin choosing "user", gets
                // their own UserID.
                if (UserHelper.ManagementUser.IsSysAdmin && (systemLevel || ddlParent.SelectedValue == "system"))
                    return null;
                return UserHelper.ManagementUser.UserID;
            }
        }


		/// <summary>
		/// Raises the Init event.
		/// </summary>
		/// <param name="e">
		/// An <see cref="System.EventArgs"/> that contains the event data.
		/// </param>
		protected override void OnInit(System.EventArgs e)
		{
			
			base.OnInit(e);
            // Only whether each key is present matters here; its value is read later as the
            // existing group name.
            editMode = !(Request.QueryString["editfolder"] == null);
            deleteMode = !(Request.QueryString["deletefolder"] == null);
            systemLevel = Request.QueryString["level"] == "system";
            newMode = !editMode && !deleteMode;
            SaveButton.Click += new EventHandler(SaveButton_Click);			
		}

        private List<EventGroupEntity> GetGroups()
        {
            return EventGroupEntity.GetByUserID(EffectiveUserID);
        }

        
        /// <summary>
        /// Get-or-create: returns the owner's first group whose name matches exactly and
        /// case-sensitively. Otherwise it saves and returns a new group with that name and owner,
        /// so the result is never null.
        /// </summary>
        public EventGroupEntity GetEventGroup(int? userID, string name)
        {
            foreach (EventGroupEntity entity in EventGroupEntity.GetByUserID(userID))
            {
                if (entity.EventGroupName == name)
                    return entity;
            }
            
            EventGroupEntity foldr = new EventGroupEntity();
            foldr.EventGroupName = name;
            foldr.UserID = userID;
            foldr.Save();

            return foldr;
        }

        public void RemapEventGroup(string oldName, string newName)
        {
            List<EvbeDex.Events.EventHook> hooks = EventRoot.GetEventHooksByOwner(EffectiveUserID);
            foreach (EvbeDex.Events.EventHook hook in hooks)
            {
                // Unlike GetEventGroup, this match ignores case under the invariant culture. Each
                // matching hook is removed by Guid, renamed and added back through EventRoot.
                if (string.Compare(hook.EventGroup, oldName, true, CultureInfo.InvariantCulture) == 0)
                {
                    EventRoot.RemoveEventHook(hook.Guid);
                    hook.EventGroup = newName;
                    EventRoot.AddEventHook(hook);
                }
            }
        }

        private void SaveButton_Click(object sender, System.EventArgs e)
        {
            // Delete moves this owner's hooks to "@DefaultEventGroup", which is created if
            // missing, before removing the group row.
            if (deleteMode)
            {
                //Must remap event action folders
                EventGroupEntity del = GetEventGroup(EffectiveUserID, txtOldFolderName.Text);
                EventGroupEntity groupDefault = GetEventGroup(EffectiveUserID, "@DefaultEventGroup");
			    
			    RemapEventGroup(del.EventGroupName, groupDefault.EventGroupName);

                EventGroupEntity.Delete(del.EventGroupID);
            }
            else if (editMode)
            {
                // Only the new name is validated. Hooks are remapped while the entity still has
                // its old name, and the entity is renamed afterwards.
                if (!ValidateInput())
					return;
                EventGroupEntity edit = GetEventGroup(EffectiveUserID, txtOldFolderName.Text);

                RemapEventGroup(edit.EventGroupName, txtFolderName.Text);

                edit.EventGroupName = txtFolderName.Text;
                edit.Save();
            }
            else if (newMode)
            {
                if (!ValidateInput())
					return;
                // Adding relies on GetEventGroup creating the group when it is missing; an
                // existing name saves nothing new.
                EventGroupEntity addee = GetEventGroup(EffectiveUserID, txtFolderName.Text);
            }
            
            ClientScript.RegisterStartupScript(GetType(), "closepopup", "ReloadLeftBar();", true);
        }

        private bool ValidateInput()
        {
            string err;

            if (!InputValidator.ValidateFolderName(txtFolderName.Text, out err))
            {
                ResultFailure = err;
                return false;
            }

			return true;
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			PopupStyle = PopupType.Normal;
            Title = GlobalStrings.EventGroup;

            if (!IsPostBack)
            {
                if (newMode)
                {
                    txtOldFolderName.Visible = false;
                    // The values "user" and "system" are what EffectiveUserID compares against.
                    if (UserHelper.ManagementUser.IsSysAdmin)
                    {
                        ddlParent.Visible = true;
                        ddlParent.Items.Add(new ListItem(GlobalStrings.User, "user"));
                        ddlParent.Items.Add(new ListItem(GlobalStrings.System, "system"));                        
                    }
                }
                else if (editMode)
                {
                    txtOldFolderName.Visible = true;
                    txtOldFolderName.Text = Request.QueryString["editfolder"];
                    ddlParent.Visible = false;
                }
                else if (deleteMode)
                {
                    txtOldFolderName.Text = Request.QueryString["deletefolder"];
                    txtNote.Visible = true;
                    SettingsContainer1.Visible = false;
                    string groupTxt = txtOldFolderName.Text;
                    // Names starting with "@", such as "@DefaultEventGroup", are looked up through
                    // GlobalString before being shown in the note.
                    if (groupTxt.StartsWith("@"))
                        groupTxt = GlobalString(txtOldFolderName.Text);
					txtNote.Text = string.Format(GlobalStrings.EventGroupDelete, groupTxt);
                    SaveButton.ResourceIDGlobal = "@OK";
                }
            }
		}

	} //end of class
} //end of namespace
