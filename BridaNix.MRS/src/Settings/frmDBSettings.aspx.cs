/*
 * Lets an admin enter, test and save the database connection settings, and routes the admin on to
 * a database upgrade, license activation or the root page. On first load, Page_Load chooses which
 * buttons and panels show, based on the "nodb" query flag and whether the existing database needs
 * an upgrade. Next (which Save reuses) tests the connection, saves it, then either sends the admin
 * to Upgrading.aspx, shows the licensing note, or reports success. Both upgrade routes tell
 * Upgrading.aspx to return here with backfromupgrade=true. On that return, BackFromUpdate reloads
 * navigation, empties the runtime cache and redirects onward.
 */
using System;
using System.Collections;
using System.Threading;
using System.Web;
using System.Web.UI;
using EvbeDex.HyperControls;
using EvbeDex.Web.Controls;
using BridaNix.Data;
using BridaNix.HelperClasses.Threads;
using BridaNix.MRS.HelperClasses;
using SettingsStrings = BridaNix.Data.Strings.Settings.frmDBSettings;

namespace BridaNix.MRS.Settings
{
	public class frmDBSettings : CustomPage 
	{
		protected ButtonBarIcon SaveIcon;
		protected ButtonBarIcon NextIcon;
		protected ButtonBarIcon NextInitIcon;
		protected ButtonBarIcon BackIcon;
		protected ButtonBarIcon BackToBeginningIcon;
		protected UpdatePanel UpanelDBSetup;
		protected SettingsContainer CreateOrUpgradeNoteContainer;
		protected SettingsHeader head1;
		protected SettingsHeader body1;
		protected SettingsContainer LicensingNeededNoteContainer;
		protected SettingsHeader head2;
		protected SettingsHeader body2;
		protected UserControls.Common.DatabaseSettingsControl DatabaseSettingsControl1;

		/// <summary>
		/// Kept in view state so a "nodb" flag seen on the first request still applies on later
		/// postbacks; when nothing is stored it reads as false.
		/// </summary>
		protected bool NoDB
		{
			get { return ViewState["___NoDB"] != null ? (bool) ViewState["___NoDB"] : false; }
			set { ViewState["___NoDB"] = value; }
		}

		#region Event Handlers
		protected void Page_Load(object sender, EventArgs e)
		{
			// Response.Redirect with one argument ends the request, so none of the setup below
			// runs for hosted deployments.
			if (GlobalSettings.WebConfigOption_HostedServiceRestrictions)
			{
				Response.Redirect("../Default.aspx");
			}

			DatabaseSettingsControl1.RenderMode = UserControls.Common.DatabaseSettingsControl.RenderType.Settings;

			// Cleared on every request before any click handler runs, so only a handler from the
			// current postback can set a success message.
			ResultSuccess = "";
			if (!IsPostBack)
			{
				NextIcon.Visible = true;
				NextInitIcon.Visible = false;
				BackToBeginningIcon.Visible = false;
				CreateOrUpgradeNoteContainer.Visible = false;
				DatabaseSettingsControl1.Visible = true;
				SaveIcon.Visible = true;

				// Only the exact value "true" sets the flag; any other value leaves it as it was.
				if (Request.QueryString["nodb"] == "true")
				{
					NoDB = true;
				}
				
				if(NoDB)
				{
					NextIcon.Visible = true;
					SaveIcon.Visible = false;
				}
				else
				{
					NextIcon.Visible = false;
					SaveIcon.Visible = true;
					// An upgrade view is shown only when the current major version is non-zero;
					// with major 0 the normal form stays visible even if NeedsUpgrade is true.
					if (DatabaseUpgrade.NeedsUpgrade && DatabaseUpgrade.CurrentDBVersion.Major != 0)
					{
						NextIcon.Visible = false;
						NextInitIcon.Visible = true;
						BackToBeginningIcon.Visible = true;
						CreateOrUpgradeNoteContainer.Visible = true;
						DatabaseSettingsControl1.Visible = false;
						SaveIcon.Visible = false;
					}
				}
				// Settings are loaded even when the control was just hidden, so BackButton_Click
				// or BackToBeginningImageButton_Click can reveal a filled form.
				DatabaseSettingsControl1.LoadSettings();

				// Set by the dest URL that NextImageButton_Click and NextInitButton_Click pass to
				// Upgrading.aspx.
				if(Request.QueryString["backfromupgrade"] == "true")
				{
					BackFromUpdate();
				}
			}
		}

		/* Button Handlers */
		protected void SaveTextImageButton_Click(object sender, EventArgs e)
		{
			// Runs Next's test, save and upgrade chain, which can redirect away; the success text
			// is set only when no failure was recorded.
			NextImageButton_Click(this, e);
			if (ResultFailure.Length == 0)
				ResultSuccess = GlobalStrings.SettingsSaved;
			
			// Reloads the global settings from the database after every save attempt, including a
			// failed one.
			Global.Settings.Load(GlobalSettings.SettingsLocation.Database);
		}

		protected void BackButton_Click(object sender, EventArgs e)
		{
			CreateOrUpgradeNoteContainer.Visible = false;
			DatabaseSettingsControl1.Visible = true;

			BackIcon.Visible = false;
			NextIcon.Visible = true;
			NextInitIcon.Visible = false;
			BackToBeginningIcon.Visible = false;
		}

		protected void NextImageButton_Click(object sender, EventArgs e)
		{
			string errMsg;
			// Each step runs only if the previous one succeeded; the first failure puts its
			// message in ResultFailure and skips the rest.
			if (!DatabaseSettingsControl1.Test(out errMsg))
				ResultFailure = errMsg;
			else if (!DatabaseSettingsControl1.SaveSettings(out errMsg))
				ResultFailure = errMsg;
			else if (DatabaseUpgrade.NeedsUpgrade)
				Response.Redirect("~/Upgrading.aspx?dest=" + HttpUtility.UrlEncode("Settings/frmDBSettings.aspx?backfromupgrade=true"));
			else if (!Licensing.IsLicenseActivated)
			{
				// Saved but unlicensed: the form is hidden and only the licensing note with a way
				// back to the start remains.
				LicensingNeededNoteContainer.Visible = true;
				CreateOrUpgradeNoteContainer.Visible = false;
				NextIcon.Visible = false;
				NextInitIcon.Visible = false;
				BackToBeginningIcon.Visible = true;
				DatabaseSettingsControl1.Visible = false;
				SaveIcon.Visible = false;
			}
			else
				ResultSuccess = GlobalStrings.SettingsSaved;
			// Runs after every branch of the chain except the upgrade redirect, which ends the
			// request first.
			Licensing.Refresh();
		}

		protected void NextInitButton_Click(object sender, EventArgs e)
		{
			// Starts the shared upgrade thread before sending the browser to the progress page,
			// which then returns here.
			DatabaseUpgradeThread.Current.Start();
			Thread.Sleep(100);
			Response.Redirect("~/Upgrading.aspx?dest=" + HttpUtility.UrlEncode("Settings/frmDBSettings.aspx?backfromupgrade=true"));
		}

		protected void BackFromUpdate()
		{
			Global.LoadNavigation();

			// Every entry in HttpRuntime.Cache is removed, so nothing cached before the upgrade is
			// reused.
			IDictionaryEnumerator cacheEnum = HttpRuntime.Cache.GetEnumerator();
			while (cacheEnum.MoveNext())
			{
				HttpRuntime.Cache.Remove(cacheEnum.Key.ToString());
			}
			
			// Unlicensed installs go to the activation page; activated ones get the created
			// message and are sent to root.aspx.
			if (!Licensing.IsLicenseActivated)
			{
				Response.Redirect("frmActivation.aspx");

				LicensingNeededNoteContainer.Visible = true;
				CreateOrUpgradeNoteContainer.Visible = false;
				DatabaseSettingsControl1.Visible = false;
				SaveIcon.Visible = false;
				NextIcon.Visible = true;
				NextInitIcon.Visible = false;
				BackToBeginningIcon.Visible = false;
			}
			else
			{
				ResultSuccess = SettingsStrings.DBCreatedSuccessfully;
				CreateOrUpgradeNoteContainer.Visible = false;
				DatabaseSettingsControl1.Visible = true;
				SaveIcon.Visible = true;
				NextIcon.Visible = false;
				NextInitIcon.Visible = false;
				BackToBeginningIcon.Visible = false;
				Response.Redirect("~/root.aspx");
			}
		}

		/// <summary>
		/// Returns to the editable settings form with Next available and Save hidden.
		/// </summary>
		protected void BackToBeginningImageButton_Click(object sender, EventArgs e)
		{
			LicensingNeededNoteContainer.Visible = false;
			NextIcon.Visible = true;
			NextInitIcon.Visible = false;
			CreateOrUpgradeNoteContainer.Visible = false;
			DatabaseSettingsControl1.Visible = true;
			BackToBeginningIcon.Visible = false;
			SaveIcon.Visible = false;
		}
		#endregion
	}
}
