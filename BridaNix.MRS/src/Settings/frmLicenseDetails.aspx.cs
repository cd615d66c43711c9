/*
 * Shows the details of one product license, chosen by the product query string value. Page_Load
 * first sends hosted-service installations back to the default page. LoadDetails then fills the
 * labels only for the bridanix value, and any other or missing value redirects to the license
 * manager. The license is fetched once and cached in a field through the BridaNixLicense property.
 */
using System;
using System.Web.UI;
using EvbeDex.LicensingEx;
using EvbeDex.Web;
using BridaNix.HelperClasses.Licensing;
using BridaNix.MRS.HelperClasses;
using BridaNix.Data;

namespace BridaNix.MRS.Settings
{
	public partial class frmLicenseDetails : CustomPage
	{
		private License _license;

		protected override void OnInit(EventArgs e)
		{
			btnBuyNow.NavigateUrl = LicensingHelper.Content_BuyNowUrl;
			btnTrial.Click += btnTrial_Click;
			base.OnInit(e);
		}

		protected void btnTrial_Click(object sender, EventArgs e)
		{
			// The trial button only reports that no trial is available, and it is also hidden
			// whenever the details load.
			ResultFailure = GlobalStrings.NoTrialAvailable;
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			if (GlobalSettings.WebConfigOption_HostedServiceRestrictions)
			{
				Response.Redirect("../Default.aspx");
			}
			Title = GlobalStrings.Licensing;
			LoadDetails();
		}

		private void LoadDetails()
		{
			// A missing product parameter becomes an empty string, so it reaches the default
			// redirect instead of throwing, and the match ignores case.
			switch ((Request.QueryString["product"] ?? "").ToLowerInvariant())
			{
				case "bridanix":
					LoadBridaNix();
					break;
				default:
					Response.Redirect("frmLicenseManager.aspx");
					break;
			}
		}

		private License BridaNixLicense => _license ?? (_license = LicensingHelper.ProductLicense);

		private void LoadBridaNix()
		{
			btnTrial.Visible = false;
			var numUsers = UserEntity.GetActivatedAgentCount();
			var status = GlobalStrings.Activated;
			if (BridaNixLicense.LicensePurchaseType == LicensePurchaseType.Lease)
				status = GlobalStrings.ActivatedLease;
			if (BridaNixLicense.LicensePurchaseType == LicensePurchaseType.Trial)
				status = GlobalStrings.ActivatedTrial;
			lblLicenseKey.Text = BridaNixLicense.LicenseKey.HasValue() ? BridaNixLicense.LicenseKey : GlobalStrings.NA;
			// A year above 3000 is displayed as never, and any other date uses the short date
			// format.
			lblExpiration.Text = BridaNixLicense.ExpirationDate.Year > 3000 ? GlobalStrings.Never : BridaNixLicense.ExpirationDate.ToShortDateString();
			lblFeature.Text = ApplicationFriendlyName;
			lblStatus.Text = (BridaNixLicense.IsActivated) ? status : GlobalStrings.Disabled;
			// A MaxUsers of 0 is shown as 1 and -1 as unlimited. For example, MaxUsers 0 with 4
			// activated agents formats LimitRange with 4 and the XAgents text for 1.
			var minUsers = (BridaNixLicense.MaxUsers == 0) ? 1 : BridaNixLicense.MaxUsers;
			lblLimits.Text = string.Format(GlobalStrings.LimitRange, numUsers, string.Format(GlobalStrings.XAgents, BridaNixLicense.MaxUsers == -1 ? GlobalStrings.Unlimited : minUsers.ToString()));
			if (LicensingHelper.IsFailoverMode)
			{
				lblLimits.Text += $"<br />{string.Format(GlobalStrings.XServers, LicensingHelper.ServersAllowed)}";
				lblFeature.Text += " / " + GlobalStrings.Failover;
			}
			lblTrial.Text = GlobalStrings.No;
			btnBuyNow.ResourceID = "@UpgradeNow";
			btnMoreInfo.Visible = false;
		}

		public string VPath => WebPath.VirtualAppPath;
	}
}
