/*
 * Lists the cluster's registered servers in a grid and lets an administrator enable, disable,
 * delete or promote the checked rows. Page_Load sends users away unless failover licensing is on,
 * and builds the grid on first load. Each button handler reloads all servers from ServerEntity and
 * acts on the grid's checked server IDs. It then marks cluster settings changed, raises
 * ClusterManagementThread.ImmediatelyUpdateLicensing and rebuilds the grid so the page shows the
 * saved state. Status text and icons are derived per row from the enabled flag, the active flag
 * and whether the last heartbeat is under 30 seconds old.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using EvbeDex.Web.WebControls;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using EvbeDex.HyperControls;
using EvbeDex.Common;
using BridaNix.Data;
using BridaNix.HelperClasses;
using BridaNix.HelperClasses.Licensing;
using BridaNix.HelperClasses.Threads;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data.Strings.Settings;

namespace BridaNix.MRS.Settings
{
    public class frmServers : CustomPage
    {
        #region Controls

        protected MenuBar menuBarServers;

        protected MenuItem btnEnable;
        protected MenuItem btnDisable;
        protected MenuItem btnSetPrimary;
        protected MenuItem btnDelete;
        protected MenuItem btnRefresh;

        protected HyperContextMenu HyperContextMenu1;

        protected UpdatePanel UpdatePanel1;
        protected HyperGrid HyperGrid1;

        #endregion

        /// <summary>
        /// Row shape bound to HyperGrid1; the column keys in GenerateGrid match these property
        /// names, so renaming one breaks its column. Icon and StatusString are computed each time
        /// they are read, from IsEnabled, IsActive and DateLastHeartbeatUtc.
        /// </summary>
        [EvbeDex.Common.DoNotObfuscateType]
        private class griditem
        {
            public int ServerID { get; set; }
            public string Icon
            {
                get
                {
                    // A disabled server shows the inactive icon whatever its heartbeat. An enabled
                    // one counts as alive only if its last UTC heartbeat is later than 30 seconds
                    // before now: 10 seconds ago gives the active icon, while 45 seconds ago or no
                    // heartbeat gives the away icon.
                    if (!IsEnabled) return "AgentStatusInactive.gif";
                    if (DateLastHeartbeatUtc != null && DateLastHeartbeatUtc.Value > DateTime.UtcNow.AddSeconds(-30)) return "AgentStatusActiveAll.gif";
                    return "AgentStatusAFK.gif";
                }
            }
            public string MachineName { get; set; }
            public string UniqueKey { get; set; }
            public DateTime? DateLastHeartbeatUtc { get; set; }
            public string StatusString
            {
                get
                {
                    // The "Primary, " prefix goes in front of every outcome below, so a primary
                    // server without a recent heartbeat reads "Primary, Unavailable".
                    string primaryString = LicensingHelper.IsPrimaryActivatedServer(MachineName, UniqueKey) ? "Primary, " : "";

                    if (!IsEnabled)
                        return primaryString + "Disabled";
                    // Same 30-second window as Icon. Within it, IsActive picks between Active and
                    // Passive; outside it, the server is Unavailable whatever that flag says.
                    if (DateLastHeartbeatUtc != null && DateLastHeartbeatUtc.Value > DateTime.UtcNow.AddSeconds(-30))
					{
						if (IsActive)
							return primaryString + "Active";
						return primaryString + "Passive";
					}
                    return primaryString + "Unavailable";
                }
            }
            public bool IsActive { get; set; }
            public bool IsEnabled { get; set; }
            public string FilePath { get; set; }
            public string LicensingMode { get; set; }
        }

        #region Events and Triggers

        /// <summary>
        /// Click handlers are attached on every request, since ASP.NET does not keep event
        /// subscriptions between requests and postback events are raised after init.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            btnRefresh.Click += btnRefresh_Click;
            btnEnable.Click += btnEnable_Click;
            btnDisable.Click += btnDisable_Click;
            btnSetPrimary.Click += btnSetPrimary_Click;
            btnDelete.Click += btnDelete_Click;
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Title = GlobalStrings.Clustering;
            // The single-argument Redirect ends the request, so the grid is never built when
            // failover licensing is off.
            if (!LicensingHelper.IsFailoverMode)
                Response.Redirect(WebPath.VirtualAppPath + "Default.aspx");

            // Postbacks skip the build because each handler calls GenerateGrid itself after
            // changing data.
            if (!IsPostBack)
                GenerateGrid();
        }

        void btnRefresh_Click(object sender, EventArgs e)
        {
            GenerateGrid();
        }

        /// <summary>
        /// Rebuilds columns and rows the same way as a first load.
        /// </summary>
        protected void HyperGrid1_RegenerateGrid(object sender, EventArgs args)
        {
            GenerateGrid();
        }

        #endregion

        #region Data Methods

        /// <summary>
        /// Replaces the column list and binds fresh rows, so it can be called again after any
        /// change without duplicating columns.
        /// </summary>
        private void GenerateGrid()
        {
            var grid = HyperGrid1;
            // The checkbox column keyed on ServerID supplies the values that the button handlers
            // read from CheckedRowIntegers.
            grid.Columns = new List<HGDataColumn>()
			{
				new HGCheckBoxColumn("ServerID"),
                new HGImageColumn("Icon", "{0}") { CssClass = "statusimage" },
                new HGDataColumn("MachineName", GlobalStrings.ServerName) { HorizontalAlign = HorizontalAlign.Left },
                new HGDataColumn("FilePath", Strings.Settings.frmServers.FilePath) { HorizontalAlign = HorizontalAlign.Left },
				new HGDateTimeColumn("DateLastHeartbeatUtc", Strings.Settings.frmServers.LastHeartbeat, true) { HorizontalAlign = HorizontalAlign.Center, DataFormatString="{0:d} {0:t}" },
				new HGDataColumn("StatusString", GlobalStrings.Status)  { HorizontalAlign = HorizontalAlign.Center },
                new HGDataColumn("LicensingMode", GlobalStrings.Mode)  { HorizontalAlign = HorizontalAlign.Center },
            };

            // Enabled servers sort first, then by machine name, giving e.g. enabled "B", enabled
            // "C", disabled "A". FilePath is the physical path of the application serving this
            // page, so every row shows the same value. A null LicensingMode is looked up as the
            // "@NA" resource key.
            var result = ServerEntity.GetAll().OrderByDescending(s => s.IsEnabled).ThenBy(s => s.MachineName).Select(s => new griditem() {
                ServerID = s.ServerID,
                MachineName = s.MachineName,
                UniqueKey = s.UniqueKey,
                DateLastHeartbeatUtc = s.DateLastHeartbeatUtc,
                IsActive = s.IsActiveServer,
                IsEnabled = s.IsEnabled,
				FilePath = WebPath.PhysicalAppPath,
                LicensingMode = ResourceManager.GetGlobalResourceString(s.LicensingMode ?? "@NA")
            });

            HyperGrid1.QuickBind(result.ToList());
        }

        /// <summary>
        /// Deletes each checked server that passes three guards. A refused server sets
        /// ResultFailure and the loop moves on, so the other checked servers are still deleted.
        /// </summary>
        protected void btnDelete_Click(object sender, EventArgs e)
        {
            // Find all the servers
            var allServers = ServerEntity.GetAll();
            foreach(var id in HyperGrid1.CheckedRowIntegers)
            {
                // Find the specific server
                var server = allServers.FirstOrDefault(p => p.ServerID == id);
                if (server != null)
                {
                    // In failover mode, refuses the record for the machine running this page,
                    // matched by machine name and by install ID with EqualsInvariant.
                    if (LicensingHelper.IsFailoverMode && server.MachineName == WebPath.MachineName && server.UniqueKey.EqualsInvariant(GlobalSettings.Settings.UniqueInstallID))
                    {
                        ResultFailure = String.Format(Strings.Settings.frmServers.Error_CannotDeleteLoggedInServer, server.MachineName);
                        continue;
                    }

                    // Primary and active servers are refused next, in that order, so a server that
                    // is both reports the primary message.
                    if (LicensingHelper.IsPrimaryActivatedServer(server.MachineName, server.UniqueKey))
                    {
                        ResultFailure = String.Format(Strings.Settings.frmServers.Error_CannotDeletePrimaryServer, server.MachineName);
                        continue;
                    }

                    if (server.IsActiveServer)
                    {
                        ResultFailure = String.Format(Strings.Settings.frmServers.Error_CannotDeleteActiveServer, server.MachineName);
                        continue;
                    }

                    ServerEntity.Delete(server.ServerID);
                }
            }

            // Runs even when every checked server was refused or none was checked.
            ServerEntity.UpdateClusterSettingsChanged(GlobalSettings.Settings.UniqueInstallID);

            // Alert all other servers that database was changed
            ClusterManagementThread.ImmediatelyUpdateLicensing = true;

            // Regenerate the grid since stuff has changed
            GenerateGrid();
        }

        protected void btnSetPrimary_Click(object sender, EventArgs e)
        {
            // Exactly one checked row is required; zero, or two or more, set a message and the
            // grid is rebuilt.
            if (HyperGrid1.CheckedRowIntegers.Count != 1)
            {
                ResultFailure = GlobalStrings.OnlyOneSelectionForAction;
                GenerateGrid();
                return;
            }

            // Find all the servers
            var allServers = ServerEntity.GetAll();

            // Verify the new primary server is enabled
            if (allServers.Count(p => p.ServerID == HyperGrid1.CheckedRowIntegers[0] && p.IsEnabled) != 1)
            {
                ResultFailure = Strings.Settings.frmServers.Error_NewPrimaryServerMustBeEnabled;
                GenerateGrid();
                return;
            }

            // Make the checked server active and all other enabled servers passive
            List<ServerEntity> edited = new List<ServerEntity>();

            // Suppose B is checked and enabled, A is enabled and C is disabled. B becomes active,
            // A becomes passive, and C is neither changed nor saved.
            foreach (ServerEntity server in allServers)
            {
                if (server.ServerID == HyperGrid1.CheckedRowIntegers[0] && server.IsEnabled)
                {
                    server.IsActiveServer = true;
                    edited.Add(server);
                }
                else if (server.ServerID != HyperGrid1.CheckedRowIntegers[0] && server.IsEnabled)
                {
                    server.IsActiveServer = false;
                    edited.Add(server);
                }
            }

            // Save changes
            foreach (ServerEntity e1 in edited)
            {
                e1.Save();
            }
            ServerEntity.UpdateClusterSettingsChanged(GlobalSettings.Settings.UniqueInstallID);

            // Alert all other servers that database was changed
            ClusterManagementThread.ImmediatelyUpdateLicensing = true;

            // Regenerate the grid since stuff has changed
            GenerateGrid();
        }

        /// <summary>
        /// Enables the checked servers after one licence check across the whole selection, so
        /// either all of them are enabled or none are.
        /// </summary>
        protected void btnEnable_Click(object sender, EventArgs e)
        {
            // Find all the servers
            var allServers = ServerEntity.GetAll();

            // Make sure we have a server slot available
            var licensesAllowed = LicensingHelper.ServersAllowed;
            // Counts servers that are enabled or checked, so a checked server that is already
            // enabled counts once. With 3 allowed, 2 enabled and 2 disabled ones checked, the
            // count is 4, which exceeds 3, so nothing is enabled; exactly 3 of 3 passes.
            var licensesUsed = allServers.Count(p => p.IsEnabled || HyperGrid1.CheckedRowIntegers.Any(m => m == p.ServerID));
            if (licensesUsed > licensesAllowed)
            {
                ResultFailure = String.Format(Strings.Settings.frmServers.Error_TooManyServers, licensesAllowed);
                GenerateGrid();
                return;
            }

            // Find the specific servers
            foreach (var id in HyperGrid1.CheckedRowIntegers)
            {
                // A checked ID with no matching server is ignored.
                var server = allServers.FirstOrDefault(p => p.ServerID == id);
                if (server != null)
                {
                    server.IsEnabled = true;
                    server.Save();
                }
            }

            ServerEntity.UpdateClusterSettingsChanged(GlobalSettings.Settings.UniqueInstallID);

            // Alert all other servers that database was changed
            ClusterManagementThread.ImmediatelyUpdateLicensing = true;

            // Regenerate the grid since stuff has changed
            GenerateGrid();
        }

        /// <summary>
        /// Disables checked servers using the same three guards and messages as btnDelete_Click,
        /// clearing IsEnabled and saving instead of deleting.
        /// </summary>
        protected void btnDisable_Click(object sender, EventArgs e)
        {
            // Find all the servers
            var allServers = ServerEntity.GetAll();

            // Find the specific servers
            foreach (var id in HyperGrid1.CheckedRowIntegers)
            {
                var server = allServers.FirstOrDefault(p => p.ServerID == id);
                if (server != null)
                {
                    if (LicensingHelper.IsFailoverMode && server.MachineName == WebPath.MachineName && server.UniqueKey.EqualsInvariant(GlobalSettings.Settings.UniqueInstallID))
                    {
                        ResultFailure = String.Format(Strings.Settings.frmServers.Error_CannotDeleteLoggedInServer, server.MachineName);
                        continue;
                    }

                    if (LicensingHelper.IsPrimaryActivatedServer(server.MachineName, server.UniqueKey))
                    {
                        ResultFailure = String.Format(Strings.Settings.frmServers.Error_CannotDeletePrimaryServer, server.MachineName);
                        continue;
                    }

                    if (server.IsActiveServer)
                    {
                        ResultFailure = String.Format(Strings.Settings.frmServers.Error_CannotDeleteActiveServer, server.MachineName);
                        continue;
                    }

                    server.IsEnabled = false;
                    server.Save();
                }
            }

            ServerEntity.UpdateClusterSettingsChanged(GlobalSettings.Settings.UniqueInstallID);

            // Alert all other servers that database was changed
            ClusterManagementThread.ImmediatelyUpdateLicensing = true;

            // Regenerate the grid since stuff has changed
            GenerateGrid();
        }

        #endregion
    }
}
