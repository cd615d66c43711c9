/*
 * Lists the product licenses in a grid and handles the menu actions on them. Page_Load clears a
 * redirect cookie after activation and sends hosted-service installs away. It shows reactivation
 * only when a trimmed key exists, the license is activated and this is the primary activated
 * server, then builds the grid. GenerateGrid binds a row for the main product and, when the addon
 * exists and is not hidden, one for the communicator addon. Reactivation stores the refreshed keys
 * and signature and then forces cluster licensing to update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using EvbeDex.Common;
using EvbeDex.HyperControls;
using EvbeDex.LicensingEx;
using EvbeDex.LicensingEx.Storage;
using EvbeDex.Web;
using BridaNix.MRS.HelperClasses;
using BridaNix.HelperClasses.Licensing;
using BridaNix.HelperClasses.Threads;
using BridaNix.Data;

namespace BridaNix.MRS.Settings
{
	public partial class frmLicenseManager : CustomPage
	{
		private License _license;

		protected override void OnInit(EventArgs e)
		{
			btnReactivate.Click += btnReactivate_Click;
			btnBuyNow.NavigateUrl = LicensingHelper.Content_BuyNowUrl;
			btnTrial.Click += btnTrial_Click;
			base.OnInit(e);
		}

		/// <summary>
		/// Fetches the product license on first use and returns that same object on every later use
		/// by this page instance.
		/// </summary>
		private License BridaNixLicense => _license ?? (_license = LicensingHelper.ProductLicense);

		protected void Page_Load(object sender, EventArgs e)
		{
			try
			{
				// When a PostActivation cookie value is present, the doLicenseRedirect cookie
				// value is set empty. Cookie errors are swallowed so the page still loads.
				var cookieValue = CookieParser.GetCookieHashValue(Request, "PostActivation");
				if (!string.IsNullOrEmpty(cookieValue))
				{
					CookieParser.SetCookieHashValue(Context, "doLicenseRedirect", "");
				}
			}
			catch { }
			if (GlobalSettings.WebConfigOption_HostedServiceRestrictions)
			{
				Response.Redirect("../Default.aspx");
			}
			btnReactivate.Visible = LicensingHelper.CurrentLicenseKey.HasValueTrimmed() && LicensingHelper.IsLicenseActivated && LicensingHelper.IsPrimaryActivatedServer();
			contextMenu.CreateContext(HyperGrid1, menuBarLicenseManager);
			Title = GlobalStrings.Licensing;
			GenerateGrid();
		}

		protected void btnTrial_Click(object sender, EventArgs e)
		{
			try
			{
				// Single throws unless exactly one row is checked, and the empty catch below then
				// makes the click do nothing.
				var uid = HyperGrid1.CheckedRows.Single();
				if (uid.ToLowerInvariant() == "bridanixcommunicator")
				{
					// A trial is refused if the addon is missing, has no trial available or is
					// already active.
					if (BridaNixLicense.BridaNixCommunicatorAddon == null || !BridaNixLicense.BridaNixCommunicatorAddon.IsTrialAvailable || (BridaNixLicense.BridaNixCommunicatorAddon.IsActive))
					{
						ResultFailure = GlobalStrings.NoTrialAvailable;
						return;
					}

					// Need To Redirect to modal
					ScriptManager.RegisterStartupScript(this, GetType(), "radwindow", "SpawnHyperWindow(\"" + WebPath.VirtualAppPath + "Settings/Modals/frmRequestTrial.aspx?product=" + uid + "\", 500, 200, Refresh)", true);
				}
				else
				{
					ResultFailure = GlobalStrings.NoTrialAvailable;
					return;
				}
			}
			catch { }
		}

		private void GenerateGrid()
		{
			HyperGrid1.AddColumn(new HGCheckBoxColumn("Uid"));
			// Double-clicking a row opens the details page with the row Uid as the product
			// parameter. That page only handles bridanix, so the communicator Uid sends it back
			// here.
			HyperGrid1.DoubleClickUrlColumn = (HGUrlColumn)HyperGrid1.AddColumn(new HGUrlColumn("Uid", "frmLicenseDetails.aspx?product={0}"));
			HyperGrid1.AddColumn(new HGDataColumn("Description", GlobalStrings.Feature));
			HyperGrid1.AddColumn(new HGDataColumn("Status", GlobalStrings.Status));
			HyperGrid1.AddColumn(new HGDataColumn("Expiration", GlobalStrings.Expiration));
			HyperGrid1.AddColumn(new HGDataColumn("Limits", GlobalStrings.Limits));
			// The Servers column is added only when at least one server is allowed, though the
			// main product row always sets Servers.
			if (LicensingHelper.ServersAllowed > 0)
				HyperGrid1.AddColumn(new HGDataColumn("Servers", GlobalStrings.Servers));
			HyperGrid1.AddColumn(new HGBooleanColumn("Trial", GlobalStrings.TrialAvailable));
			var licenses = new List<LicenseItem>();
			licenses.Add(CreateBridaNixRow());

			// The count is at least one here, so the error shows whenever the product license is
			// not activated, before the addon row is added.
			if (licenses.Count > 0 && !LicensingHelper.IsLicenseActivated)
				ResultFailure = GlobalStrings.ErrorNotActivated;
			
			licenses.Add(CreateBridaNixCommunicatorRow());

			// The communicator row can be null, so nulls are filtered from the bound data and
			// skipped in the trial check.
			var licensesExist = licenses.Where(r => null != r);
			btnTrial.Visible = licenses.Any(p => p != null && p.Trial);
			HyperGrid1.DataSource = licensesExist;
			HyperGrid1.DataBind();
		}

		/// <summary>
		/// Row model bound to the grid, whose columns name these properties such as Uid,
		/// Description, Status and Trial.
		/// </summary>
		[DoNotObfuscateType]
		private class LicenseItem
		{
			public string Uid { get; set; }
			public string Feature { get; set; }
			public string Description { get; set; }
			public string Status { get; set; }
			public string Expiration { get; set; }
			public string Limits { get; set; }
			public bool Trial { get; set; }
			public string Servers { get; set; }
		}

		protected void btnReactivate_Click(object sender, EventArgs e)
		{
			// Only Success stores the new license key, encrypted activation key and signature and
			// refreshes the product name. Any other result code just reports failure.
			var result = LicensingHelper.RefreshActivation();
			switch (result.ResultCode)
			{
				case ActivationResult.ResultCodes.Success:
					LicensingHelper.CurrentLicenseKey = result.LicenseData.LicenseKey;
					LicensingHelper.CurrentActivationKey = result.LicenseData.EncryptedActivationKey;
					LicensingHelper.CurrentActivationSignature = result.LicenseData.ActivationSignature;
					RefreshApplicationFriendlyName();
					ResultSuccess = GlobalStrings.LicenseRefreshed;
					break;
				default:
					ResultFailure = GlobalStrings.UnableToRefresh;
					break;
			}
			// Runs after success and failure alike, flagging licensing for immediate update before
			// refreshing cluster status.
			ClusterManagementThread.ImmediatelyUpdateLicensing = true;
			ClusterManagementThread.RefreshStatus();
		}


		private LicenseItem CreateBridaNixRow()
		{
			var numAgents = UserEntity.GetActivatedAgentCount();
			var status = GlobalStrings.Activated;
			if (BridaNixLicense.LicensePurchaseType == LicensePurchaseType.Lease)
				status = GlobalStrings.ActivatedLease;
			if (BridaNixLicense.LicensePurchaseType == LicensePurchaseType.Trial)
				status = GlobalStrings.ActivatedTrial;
			// Description picks the Free or Professional product name, and any other edition gets
			// the Enterprise name.
			var license = new LicenseItem
			              {
				              Uid = "BridaNix",
				              Description = LicensingHelper.Edition == EditionType.Free ? ResourceManager.GetGlobalResourceString("@ProductName_Free") : LicensingHelper.Edition == EditionType.Professional ? ResourceManager.GetGlobalResourceString("@ProductName_Professional") : ResourceManager.GetGlobalResourceString("@ProductName_Enterprise"),
				              Feature = "",
				              Status = BridaNixLicense.IsActivated ? status : GlobalStrings.Disabled,
				              Expiration = BridaNixLicense.ExpirationDate.Year > 3000 ? GlobalStrings.Never : BridaNixLicense.ExpirationDate.ToShortDateString()
			              };
			// MaxUsers 0 displays as 1 and -1 as unlimited. For example, MaxUsers 25 with 7 agents
			// formats LimitRange with 7 and the XAgents text for 25.
			var minUsers = (BridaNixLicense.MaxUsers == 0) ? 1 : BridaNixLicense.MaxUsers;
			license.Limits =
				string.Format(GlobalStrings.LimitRange, numAgents, string.Format(GlobalStrings.XAgents, BridaNixLicense.MaxUsers == -1 ? GlobalStrings.Unlimited : minUsers.ToString()));
			// In failover mode the row shows the allowed server count and the description gains a
			// failover suffix, and otherwise one server is shown.
			if (LicensingHelper.IsFailoverMode)
			{
				license.Servers = string.Format(GlobalStrings.XServers, LicensingHelper.ServersAllowed);
				license.Description += " / " + GlobalStrings.Failover;
			}
			else
			{
				license.Servers = string.Format(GlobalStrings.XServers, 1);
			}
			// The main product never offers a trial from this grid.
			license.Trial = false;
			return license;
		}

		private LicenseItem CreateBridaNixCommunicatorRow()
		{
			var addon = BridaNixLicense.BridaNixCommunicatorAddon;
			if (addon == null || addon.IsHidden)
			{
				return null;
			}
			
			// An addon license type matching TRIAL shows as an activated trial, and anything else
			// as an activated subscription.
			var status = addon.LicenseType.EqualsInvariant("TRIAL") ? GlobalStrings.ActivatedTrial : GlobalStrings.ActivatedSubscription;
			// Expiration is shown only for an active addon with an expiry value. Trial is offered
			// only when the addon is inactive and a trial is available, which sets the trial
			// button's visibility.
			var license = new LicenseItem
			{
				Uid = "bridanixcommunicator",
				Description = GlobalStrings.BridaNixCommunicator,
				Feature = GlobalStrings.BridaNixCommunicator,
				Expiration = (addon.IsActive && addon.ExpiresUtc.HasValue) ? addon.ExpiresUtc.Value.ToShortDateString() : GlobalStrings.NA,
				Status = addon.IsActive ? status : GlobalStrings.Disabled,
				Limits = GlobalStrings.NA,
				Trial = (!addon.IsActive && addon.IsTrialAvailable)
			};

			return license;
		}

		public string VPath => WebPath.VirtualAppPath;
	}
}
