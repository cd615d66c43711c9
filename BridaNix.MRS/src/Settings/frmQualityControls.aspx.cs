/*
 * Lists agents whose monitor setting is enabled in a paged grid and lets the user clear those
 * settings for checked rows. GenerateGrid reads each agent's monitor settings into private row
 * objects and binds them 20 per page. Page_Load builds the grid only on the first request; after
 * that the regenerate event and deletion rebuild it.
 */
using System;
using EvbeDex.HyperControls;
using BridaNix.Data;
using BridaNix.Data.Caching;
using System.Collections.Generic;

namespace BridaNix.MRS.Settings
{
    public class frmQualityControls : BridaNix.MRS.HelperClasses.CustomPage
    {
        protected EvbeDex.Web.Controls.ButtonBarIcon NewIcon;
        protected EvbeDex.Web.Controls.ButtonBarEditIcon EditIcon;
        protected EvbeDex.Web.Controls.ButtonBarDeleteIcon DeleteIcon;
        protected EvbeDex.Web.Controls.HyperContextMenu HyperContextMenu1;
        protected System.Web.UI.UpdatePanel UpdatePanel1;
        protected HyperGrid HyperGrid1;
        protected System.Web.UI.UpdatePanel UpdatePanel2;
        protected HyperPager HyperPager1;

        /// <summary>
        /// Row view of an agent: ID and display name come from the wrapped user, while the address
        /// and frequency come from user settings.
        /// </summary>
        private class gridItem
        {
            private readonly UserEntity TheUser;
            
            public gridItem(UserEntity userIn)
            {
                TheUser = userIn;
            }

            public string MonitorEmailAddress { get; set; }

            public int FrequencyVal = 1;
            public string FrequencyString
            {
                // Formats the fixed value 1 and FrequencyVal through the X_Y string, so a
                // frequency of 5 passes 1 and 5.
                get { return string.Format(GlobalStrings.X_Y, 1, FrequencyVal); }
            }

            public int UserID { get { return TheUser.UserID; } }

            public string DisplayName { get { return TheUser.DisplayName; } }
        }

        public void GenerateGrid()
        {
            // Column order matters. The double-click URL is taken from index 0, which links to the
            // single-agent page by agentid. The check box column on UserID supplies the IDs that
            // DeleteIcon_Click reads.
            HyperGrid1.Columns = new List<HGDataColumn>
                                     {
                                         new HGUrlColumn("UserID", "~/Settings/frmQualityControl.aspx?agentid={0}"),
                                         new HGCheckBoxColumn("UserID"),
                                         new HGDataColumn("DisplayName", GlobalStrings.Agent),
                                         new HGDataColumn("MonitorEmailAddress", GlobalStrings.ForwardTo),
                                         new HGNumberColumn("FrequencyString", GlobalStrings.Frequency){HorizontalAlign=System.Web.UI.WebControls.HorizontalAlign.Center}
                                     };
            HyperGrid1.DoubleClickUrlColumn = (HGUrlColumn)HyperGrid1.Columns[0];

            var items = new List<gridItem>();
            foreach (var user in UserCache.GetAllAgents())
            {
                // Only agents whose MonitorEnabled setting is true get a row; a missing setting
                // counts as false and a missing frequency as 1.
                if (UserSettingEntity.GetBoolSetting(user.UserID, UserSettingEntity.Keys.MonitorEnabled, false))
                    items.Add(new gridItem(user){
                                                    MonitorEmailAddress = UserSettingEntity.GetSetting(user.UserID, UserSettingEntity.Keys.MonitorEmailAddress),
                                                    FrequencyVal = UserSettingEntity.GetIntSetting(user.UserID, UserSettingEntity.Keys.MonitorFrequency,1)
                                                });

            }

            HyperGrid1.QuickBind(items, HyperPager1, 20);
        }


        protected void HyperGrid1_RegenerateGrid(object sender, EventArgs args)
        {
            GenerateGrid();
        }

        protected void Page_Load(object sender, EventArgs e)
		{
			// The context menu is attached on every request, even when the grid is not
			// regenerated.
			HyperContextMenu1.CreateMenu(HyperGrid1, null, EditIcon, DeleteIcon);

            ShowGridFooter = true;

            if (!IsPostBack)
            {
                GenerateGrid();
            }
        }

        protected void DeleteIcon_Click(object sender, EventArgs e)
        {
            // Clears the address and stores MonitorEnabled as false.ToString(). The users
            // themselves stay, but the rebuilt grid drops them once that setting reads as false.
            foreach (int TheUserID in HyperGrid1.CheckedRowIntegers)
            {
                UserSettingEntity.SetSetting(TheUserID, UserSettingEntity.Keys.MonitorEmailAddress, "");
                UserSettingEntity.SetSetting(TheUserID, UserSettingEntity.Keys.MonitorEnabled, false.ToString());
            }
            GenerateGrid();
        }
    }
}
