/*
 * Lists VoIP accounts in a grid with a context menu. AccountsGrid_RegenerateGrid does all the
 * binding, and it is called by the first page load, the refresh button, the grid's own
 * RegenerateGrid event and every delete. So each path reloads all accounts and resets the
 * grid-count text in the master page's secondary title. Deleting takes the checked rows' integers,
 * deletes each account, then rebuilds. On first load a missing or inactive communicator addon
 * licence sets a failure message, though the grid is still bound.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using EvbeDex.MasterPages.V5;
using BridaNix.Data;
using EvbeDex.HyperControls;
using EvbeDex.Web;
using EvbeDex.Web.WebControls;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.MRS.Settings
{
    public class frmVoipAccounts : CustomPage
    {
        protected MenuContext contextMenu;
        protected MenuBar menuBarVoipAccounts;
        protected MenuItem btnNew;
        protected MenuItem btnEdit;
        protected MenuItem btnDelete;
        protected MenuItem btnRefresh;
        protected UpdatePanel MainUpdatePanel;
        protected HyperGrid AccountsGrid;

        #region Public Methods

        public string VPath
        {
            get { return WebPath.VirtualAppPath; }
        }

        #endregion

        #region Event Handlers

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            this.btnDelete.Click += new EventHandler(btnDelete_Click);
            this.btnRefresh.Click += new EventHandler(btnRefresh_Click);
            AccountsGrid.RegenerateGrid += AccountsGrid_RegenerateGrid;
        }

        void btnRefresh_Click(object sender, EventArgs e)
        {
            AccountsGrid_RegenerateGrid(sender, e);
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.VoipAccounts;
            // The context menu is created on every request, not only the first, tying the edit and
            // delete items to the grid rows.
            contextMenu.CreateContext(AccountsGrid, btnEdit, btnDelete);

            if (!IsPostBack)
            {
                AccountsGrid_RegenerateGrid(sender,e);

                if(BridaNix.HelperClasses.Licensing.LicensingHelper.ProductLicense == null || BridaNix.HelperClasses.Licensing.LicensingHelper.ProductLicense.BridaNixCommunicatorAddon == null || !BridaNix.HelperClasses.Licensing.LicensingHelper.ProductLicense.BridaNixCommunicatorAddon.IsActive)
                    ResultFailure = GlobalStrings.BridaNixCommunicatorDisabled;
            }
        }

        void AccountsGrid_RegenerateGrid(object sender, EventArgs args)
        {
            List<VoipAccountEntity> accounts = VoipAccountEntity.GetAll(null);
            // Group names come from the group cache by GroupID, while agent names are resolved
            // later, per row, by GridData.AgentName.
            List<GridData> theGrid = accounts.Select(i => new GridData { VoipAccountID = i.VoipAccountID, PhoneNumberFormatted = i.PhoneNumberFormatted, GroupID = i.GroupID, UserID = i.UserID, Group = GroupEntity.Cache.Get(i.GroupID).GroupName }).ToList();
            // Columns are cleared first so repeated calls rebuild the same five columns instead of
            // appending duplicates.
            AccountsGrid.Columns.Clear();
            // The URL column formats each VoipAccountID into a SpawnEditWindow script call, and
            // the next line makes that same URL the row's double-click action.
            AccountsGrid.Columns.Add(new HGUrlColumn("VoipAccountID", "javascript:SpawnEditWindow('{0}');"));
            AccountsGrid.DoubleClickUrlColumn = AccountsGrid.LastColumn as HGUrlColumn;
            AccountsGrid.Columns.Add(new HGCheckBoxColumn("VoipAccountID"));
            AccountsGrid.Columns.Add(new HGDataColumn("DisplayName", GlobalStrings.Agent));
            AccountsGrid.Columns.Add(new HGDataColumn("Group", GlobalStrings.Group));
            AccountsGrid.Columns.Add(new HGDataColumn("PhoneNumberFormatted", GlobalStrings.PhoneNumber));
            AccountsGrid.DataSource = theGrid;
            AccountsGrid.DataBind();
            (Master as Inner).SetSecondaryTitle(string.Format(GlobalStrings.GridCounter, theGrid.Count));
        }

        void btnDelete_Click(object sender, EventArgs e)
        {
            // The checkbox column is bound to VoipAccountID, so the checked integers are passed
            // straight to Delete as account IDs; an empty selection deletes nothing but still
            // rebuilds the grid.
            List<int> accountsToDelete = AccountsGrid.CheckedRowIntegers;

            foreach (var id in accountsToDelete)
            {
                VoipAccountEntity.Delete(id);
            }

            AccountsGrid_RegenerateGrid(sender, e);
        }
        #endregion

        public class GridData
        {
            public string LineType
            {
                get { return GlobalStrings.Agent; }
            }
            public int VoipAccountID { get; set; }
            public string AgentName
            {
                get
                {
                    UserEntity agent = UserEntity.Cache.GetSpecificAgent(this.UserID);
                    if (agent != null)
                        return agent.FullName;
                    else
                        return "";
                }
            }
            /// <summary>
            /// The Agent column binds here, which returns AgentName: the cached agent's full name
            /// for UserID, or an empty string when the cache has no such agent.
            /// </summary>
            public string DisplayName { get { return AgentName; } }
            public string PhoneNumberFormatted { get; set; }
            public int? GroupID { get; set; }
            public int UserID { get; set; }
            public string Group { get; set; }
        }
    }
}
