/*
 * Turns on quality-control monitoring for one agent and stores a forward-to address and a
 * frequency as that agent's user settings. The agent ID comes from the "agentid" query value. With
 * an ID, the page edits that agent with the dropdown locked. Without one, the dropdown offers
 * agents not yet monitored, excluding the primary admin, and the frequency starts at 1. Saving
 * validates the input, writes the three settings and returns to the list page.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.HyperControls;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Settings
{
	public class frmQualityControl : CustomPage 
	{
		/// <summary>
		/// Null means a new entry whose agent is picked in the dropdown; a value means an existing
		/// agent from the query string.
		/// </summary>
		private int? UserID;
		protected ButtonBarIcon SaveIcon;
		protected ButtonBarIcon CancelIcon;
		protected DropDownSetting ddlAgent;
		protected TextSetting txtForwardTo;
		protected NumberSetting txtFrequency;
		#region Event Handlers

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			// Read in OnInit so Page_Load and the save handler both see it.
			UserID = Request.QueryInt("agentid");
		}
		
		protected void Page_Load(object sender, EventArgs e)
		{
			if (!IsPostBack)
			{
				if (UserID.HasValue)
				{
					UserEntity user = UserCache.GetByUserID(UserID.Value);
					ddlAgent.Items.Clear();
					ddlAgent.Items.Add(user.DisplayName, UserID.Value);
					ddlAgent.SelectedValue = UserID.Value.ToString();
					ddlAgent.ReadOnly = true;
					// Falls back to 1 when no frequency is stored; N0 drops decimals and adds
					// group separators, e.g. 1200 shows as "1,200" under an en-US culture.
					txtFrequency.Text = string.Format("{0:N0}", UserSettingEntity.GetIntSetting(user.UserID, UserSettingEntity.Keys.MonitorFrequency, 1));
					txtForwardTo.Text = UserSettingEntity.GetSetting(user.UserID, UserSettingEntity.Keys.MonitorEmailAddress);
				}
				else
				{
					List<UserEntity> users = UserCache.GetAllAgents();
					ddlAgent.Items.Add(GlobalStrings.ChooseOne, "");
					foreach (UserEntity user in users)
					{
						// The primary admin and agents already under review are left out of the list.
						if (!UserSettingEntity.GetBoolSetting(user.UserID, UserSettingEntity.Keys.MonitorEnabled, false) &&
							user.UserID != UserEntity.User_PrimaryAdmin)
						{
							string name = user.DisplayName;
							// A name that differs only in case shows once; otherwise e.g. user
							// "agent1" with display "Help Desk" appears as "agent1 (Help Desk)".
							if (user.UserName.ToLowerInvariant() != user.DisplayName.ToLowerInvariant())
								name = string.Format("{0} ({1})", user.UserName, user.DisplayName);

							ddlAgent.Items.Add(name, user.UserID);
						}
					}
					txtFrequency.Text = "1";
				}
			}
		}

		#endregion

		#region Button Handlers
		protected void SaveTextImageButton_Click(object sender, EventArgs e)
		{
			// Trimmed before ValidateSettings checks it.
			txtFrequency.Text = txtFrequency.Text.Trim();
			if (!ValidateSettings())
				return;

			if (!UserID.HasValue)
				UserID = Convert.ToInt32(ddlAgent.SelectedValue);

			UserSettingEntity.SetSetting(UserID.Value, UserSettingEntity.Keys.MonitorEmailAddress, txtForwardTo.Text);
			// Setting MonitorEnabled to "true" also keeps this agent out of the dropdown the next
			// time a new entry is made.
			UserSettingEntity.SetSetting(UserID.Value, UserSettingEntity.Keys.MonitorEnabled, "true");
			// An empty IntegerValue is stored as 0.
			UserSettingEntity.SetSetting(UserID.Value, UserSettingEntity.Keys.MonitorFrequency, txtFrequency.IntegerValue.GetValueOrDefault());

			Response.Redirect("frmQualityControls.aspx");
		}

		#endregion
	}
}
