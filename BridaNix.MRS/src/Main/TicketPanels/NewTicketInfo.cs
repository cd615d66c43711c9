using System;
using System.Collections.Generic;
using System.Data.SqlClient;

using System.Web.UI;
using System.Web.UI.WebControls;

using BridaNix.Data;
using BridaNix.Business;
using BridaNix.HelperClasses;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.UserControls;
using LoginProviderProxy = BridaNix.HelperClasses.LoginProviderProxy;

namespace BridaNix.MRS.Main.TicketPanels
{
	/// <summary>
	/// Data collected for a new ticket.
	/// </summary>
	[Serializable]
	public class NewTicketInfo
	{
		/// <summary>
		/// Serializable, so every field here must stay serializable. The field controls are held as
		/// a Base64 string instead of as a list.
		/// </summary>
		public int UserID;

		public int DepartmentID;

		public int CustomTemplateID;

		public string Subject;

		public string Body;

		public Dictionary<int, string> CustomFields = new Dictionary<int, string>();
		
		public List<string> Attachments = new List<string>();
		
		/// <summary>
        /// Backing variable for the serialization of the UserFieldControlClasses
		/// </summary>
        private string UserFieldControlsBase64 = string.Empty;

		public List<CustomDataFieldInCustomTemplateEntity> Mappings = new List<CustomDataFieldInCustomTemplateEntity>();
		
        public List<LoginProviderProxy.ExternalCustomFieldData> ExternalCustomFieldData = new List<LoginProviderProxy.ExternalCustomFieldData>();
		
		/// <summary>
        /// Property to gather and serialize the UserFieldControlClasses
		/// </summary>
        public List<UserFieldControl> UserFieldControls
		{
			get
			{
			    try
                {
                    // Each get deserializes a new list. Changing the returned list or its items
                    // has no lasting effect until it is assigned back through the setter. Any
                    // failure to deserialize yields an empty list.
                    return UserFieldControlsBase64.DeserializeFromBase64<List<UserFieldControl>>();
			    }
			    catch {} 
			    return new List<UserFieldControl>();
		    }
		    set { UserFieldControlsBase64 = value.SerializeToBase64<List<UserFieldControl>>(); }
        }
		/// <summary>
        /// Function that returns a UserFieldControlsClass with the specified CustomDateFieldID
		/// </summary>
		/// <param name="id"></param>
        /// <returns></returns>
        public UserFieldControl GetFieldControl(int id)
		{
			// Returns the first match, or null if none matches.
			foreach(UserFieldControl temp in UserFieldControls){
                if (id == temp.Field.CustomFieldID)
                {
					return temp;
				}
			}
			return null;
		}
		/// <summary>
        /// Function that returns a UserFieldControl with the specified DisplayName
		/// </summary>
		/// <param name="name"></param>
        /// <returns></returns>
        public UserFieldControl GetFieldControlByName(string name)
		{
			foreach(UserFieldControl temp in UserFieldControls){
                // Matching ignores case and uses the invariant culture. A null name throws.
                if (name.Equals(temp.Field.DisplayName, StringComparison.InvariantCultureIgnoreCase))
                {
					return temp;
				}
			}
			return null;
		}

		/// <summary>
        /// Function that updates the UserFieldControlS with the specified DisplayName
		/// </summary>
		/// <param name="name"></param>
		/// <param name="field"></param>
        public void UpdateFieldControl(string name, UserFieldControl field)
		{
            // Every entry with this name is replaced, not just the first, and order is kept. With
            // no match the list is unchanged and the field is not appended.
            List<UserFieldControl> temp = new List<UserFieldControl>();
			foreach(UserFieldControl fieldControl in UserFieldControls)
			{
                if (name.Equals(fieldControl.Field.DisplayName, StringComparison.InvariantCultureIgnoreCase))
				{
                    temp.Add(field);
				}
				else
				{
					temp.Add(fieldControl);
				}
			}	
			UserFieldControls = temp;
		}
		/// <summary>
        /// Function that updates the UserFieldControls with the specified CustomDateFieldID
		/// </summary>
		/// <param name="id"></param>
		/// <param name="field"></param>
        public void UpdateFieldControl(int id, UserFieldControl field)
		{
            var temp = new List<UserFieldControl>();
			foreach(UserFieldControl fieldControl in UserFieldControls)
			{
                // Same as the name overload, matching on CustomFieldID instead.
                if (fieldControl.Field.CustomFieldID == id)
				{
                    temp.Add(field);
				}
				else
				{
					temp.Add(fieldControl);
				}
			}	
			UserFieldControls = temp;
		}
	}
}
