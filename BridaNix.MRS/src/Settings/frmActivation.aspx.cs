/*
 * Drives a wizard-style license page. The page first shows a summary of the current license, then
 * a key-entry step, then, for keys that are not trial or lease, a credentials step. Each step is
 * shown by switching the three multi-views (MPH, BPH, BrPH) to matching views together. Activate
 * does the real work: it stores the key and activation string in Licensing and, on success,
 * refreshes the application name and navigation before ShowIntroPage redraws the summary. Messages
 * go through the inherited ResultFailure and ResultSuccess properties. Leased licenses get a
 * separate reactivation path that redirects back to this page.
 */
namespace BridaNix.MRS.Settings
{
	using System;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	using Microsoft.Win32;
	using BridaNix.MRS.HelperClasses;
	using EvbeDex.HyperControls;
	using EvbeDex.Licensing;
	using EvbeDex.Web.Controls;
	using EvbeDex.Common;
	using BridaNix.Data;
	using BridaNix.HelperClasses;


	/// <summary>
	/// This form will allow for new activations of the product.
	/// </summary>
	public class frmActivation : CustomPage
	{
		protected MultiView MultiViewBPH;
		protected View CurrentLicenseViewBPH;
		protected ButtonBarIcon ActivateIcon;
		protected ButtonBarIcon ActivateNewKeyIcon;
		protected ButtonBarIcon ReactivateLeaseIcon;
		protected View ActivateKeyStep1ViewBPH;
		protected ButtonBarIcon ActivateStep1NextIcon;
		protected View ActivateKeyStep2ViewBPH;
		protected ButtonBarIcon ActivationStep2BackIcon;
		protected ButtonBarIcon ActivationStep2NextIcon;
		protected MultiView MultiViewBrPH;
		protected View CurrentLicenseViewBrPH;
		protected View ActivateKeyStep1ViewBrPH;
		protected ButtonBarIcon CancelIcon1;
		protected View ActivateKeyStep2ViewBrPH;
		protected ButtonBarIcon CancelIcon2;
		protected MultiView MultiViewMPH;
		protected View CurrentLicenseViewMPH;
		protected TextSetting txtBeta;
		protected TextSetting txtLicenseKey;
		protected TextSetting txtProduct;
		protected TextSetting txtProductEdition;
		protected TextSetting txtVersion;
		protected TextSetting txtAgentLimit;
		protected TextSetting txtLicenseType;
		protected TextSetting txtStatus;
		protected TextSetting txtExpires;
		protected View ActivateKeyStep1ViewMPH;
		protected SettingsContainer SettingsContainer1;
		protected TextSetting txtLicenseKeyInput;
		protected View ActivateKeyStep2ViewMPH;
		protected SettingsContainer SettingsContainer2;
		protected TextSetting txtEmailAddress;
		protected PasswordSetting txtPassword;

		/// <summary>
		/// Each render pushes the rendered product name and version into an element of the parent
		/// frame, so the header outside this page matches the current license; the script does
		/// nothing if that element is absent.
		/// </summary>
		protected override void OnPreRender(EventArgs e)
		{
			// update the product verison at top right of page
			ScriptManager.RegisterStartupScript(Page, this.GetType(), "Annoying", "var el = parent.document.getElementById('PageHeaderVersion'); if (el) el.innerHTML = '" + ProductNameAndVersion.GetRenderedString(2) + "';", true);

			base.OnPreRender(e);
		}

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// When the hosted-service restriction is on, the page redirects to the default page;
			// the single-argument Redirect ends the response, so the summary below is not built.
			if (GlobalSettings.WebConfigOption_HostedServiceRestrictions)
			{
				Response.Redirect("~/Default.aspx");
			}
			// Only the first request builds the summary; postbacks keep whatever view the click
			// handlers set.
			if (!IsPostBack)
			{
				ShowIntroPage();
			}
		}

		/// <summary>
		/// Moves all three multi-views back to the summary and fills it, taking the free path when
		/// no key is stored and the keyed path otherwise; Activate calls this after a successful
		/// activation to redraw.
		/// </summary>
		public void ShowIntroPage()
		{
			MultiViewMPH.SetActiveView(CurrentLicenseViewMPH);
			MultiViewBPH.SetActiveView(CurrentLicenseViewBPH);
			MultiViewBrPH.SetActiveView(CurrentLicenseViewBrPH);

			// The beta note appears only while beta mode is on, the beta expiry has not passed and
			// the free version is in use; otherwise txtBeta keeps its markup visibility.
			if (Licensing.BetaMode && Licensing.BetaExpiration >= DateTime.Now && Licensing.IsFreeVersion)
			{
				txtBeta.Visible = true;
				string str = Licensing.BetaExpiration.ToShortDateString();
				txtBeta.Text = string.Format(Strings.Settings.frmActivation.ActiveExpires, str);
			}

			if (Licensing.CurrentLicenseKey == "")
			{
				CalcFreeData();
			}
			else
			{
				CalcLicenseData();
			}
		}

		/// <summary>
		/// Fills the summary when no key is stored, taking the agent limit from
		/// Licensing.ProductLicense instead of from a parsed activation string.
		/// </summary>
		private void CalcFreeData()
		{
			ResultFailure = "";

			txtLicenseKey.Text = GlobalStrings.NA;
			if (Licensing.IsLicenseActivated)
			{
				//Check to see if there are too many active users in the system
				try
				{
					// A UserLicenses of -1 means no limit, so the count is compared only for other
					// values; for example, 5 licenses and 7 activated agents set the
					// too-many-agents message. Failures while counting are swallowed so the
					// summary still renders.
					int currentAgentCount = UserEntity.GetActivatedAgentCount();
					if (Licensing.ProductLicense.UserLicenses != -1 && Licensing.ProductLicense.UserLicenses < currentAgentCount)
					{
						ResultFailure = Strings.Settings.frmActivation.TooManyAgents;
					}
				}
				catch {}

				txtExpires.Text = GlobalStrings.Never;
				txtProductEdition.Text = GlobalStrings.Free;
				txtStatus.Text = GlobalStrings.Active;
				txtLicenseType.Text = GlobalStrings.Free;
				txtProduct.Visible = true;
				txtProduct.Text = "BridaNix";
				txtVersion.Visible = true;
				txtVersion.Text = ProductNameAndVersion.ProductVersion.ToString(1);
				txtAgentLimit.Visible = true;
				// A limit of -1 is shown as 1 on this path, while the keyed path shows it as
				// unlimited.
				txtAgentLimit.Text = (Licensing.ProductLicense.UserLicenses == -1 ? "1" : Licensing.ProductLicense.UserLicenses.ToString());
			}
			else
			{
				// Without activation, the product, version and agent-limit rows are hidden.
				txtProduct.Visible = false;
				txtVersion.Visible = false;
				txtAgentLimit.Visible = false;
			}
		}

		/// <summary>
		/// Fills the summary for a stored key by parsing the stored activation string into a
		/// License, whose fields supply edition, expiry, type, version and agent limit.
		/// </summary>
		private void CalcLicenseData()
		{
			ResultFailure = "";

			License lic = new License(Licensing.CurrentActivationKey);
			txtLicenseKey.Text = Licensing.CurrentLicenseKey;
			if (Licensing.IsLicenseActivated)
			{
				//Check to see if there are too many active users in the system
				try
				{
					int currentAgentCount = UserEntity.GetActivatedAgentCount();
					if (lic.UserLicenses != -1 && lic.UserLicenses < currentAgentCount)
					{
						ResultFailure = Strings.Settings.frmActivation.TooManyAgents;
					}
				}
				catch { }


				txtExpires.Text = GetExpiration(lic);
				txtProductEdition.Text = GetProductName(lic);
				txtStatus.Text = GlobalStrings.Active;
				txtLicenseType.Text = GetLicenseTypeText(lic.LicensePurchaseType);
				txtProduct.Visible = true;
				txtProduct.Text = "BridaNix";
				txtVersion.Visible = true;
				// A license version of * stands for any version, so the running product's version
				// is shown instead.
				if (lic.ProductVersion == "*")
				{
					txtVersion.Text = ProductNameAndVersion.ProductVersion.ToString(1);
				}
				else
				{
					txtVersion.Text = lic.ProductVersion;
				}
				txtAgentLimit.Visible = true;
				// N0 formats with group separators and no decimals; for example, 1500 shows as
				// 1,500 in an en-US culture.
				txtAgentLimit.Text = ((lic.UserLicenses == -1) ? Strings.Settings.frmActivation.Unlimited : lic.UserLicenses.ToString("N0"));
			}
			else
			{
				// txtLicenseKey.Text was set to the stored key above, so this checks the stored
				// key's format. A missing or malformed key sets the message and then runs the
				// step-two handler, which is Activate(true) on whatever the input box holds; any
				// error Activate sets replaces this message.
				if (String.IsNullOrEmpty(Licensing.CurrentLicenseKey) || !License.VerifyLicenseKey(txtLicenseKey.Text))
				{
					ResultFailure = Strings.Settings.frmActivation.NoKeyAssigned;
					// Go to next step (error will be displayed)
					btnActivationStep2_Click(null, null);
				}
				else
				{
					ResultFailure = Strings.Settings.frmActivation.ProductNotYetActivated;
				}
				txtStatus.Text = Strings.Settings.frmActivation.StatusInactive;
				txtProduct.Visible = false;
				txtVersion.Visible = false;
				txtAgentLimit.Visible = false;
			}
			// This test reads Licensing.ProductLicense, not the parsed lic. For leases it swaps
			// the plain activate button for the new-key and reactivate-lease buttons and shows the
			// stored result of the last lease activation.
			if (Licensing.ProductLicense.LicensePurchaseType == LicensePurchaseType.Lease)
			{
				ActivateIcon.Visible = false;
				ActivateNewKeyIcon.Visible = true;
				ReactivateLeaseIcon.Visible = true;
				ReportLastLeaseError();
			}
		}

		/// <summary>
		/// Purchase types not listed fall back to the owned text.
		/// </summary>
		private static string GetLicenseTypeText(LicensePurchaseType licenseType)
		{
			switch (licenseType)
			{
				case LicensePurchaseType.Owned:
					return Strings.Settings.frmActivation.TypeOwned;
				case LicensePurchaseType.Lease:
					return Strings.Settings.frmActivation.TypeLeased;
				case LicensePurchaseType.Trial:
					return Strings.Settings.frmActivation.TypeTrial;
				default:
					return Strings.Settings.frmActivation.TypeOwned;
			}
		}

		/// <summary>
		/// Returns the display text for the expiry. For an expired trial it also sets ResultFailure
		/// as a side effect and returns the date wrapped in red font markup.
		/// </summary>
		private string GetExpiration(License prodLicense)
		{
			// An expiry whose short date string is blank yields the not-applicable text.
			if (prodLicense.ExpirationDate.ToShortDateString().Trim() == "")
			{
				return GlobalStrings.NA;
			}

			// In the case of a trial key, the overall license expiration doesn't apply
			if (prodLicense.IsTrialKey)
			{
				// A year of 9999, the DateTime.MaxValue year, or later is shown as never expiring.
				if (prodLicense.ExpirationDate.Year >= DateTime.MaxValue.Year)
				{
					return GlobalStrings.Never;
				}
				else if (prodLicense.ExpirationDate > DateTime.Now)
				{
					return prodLicense.ExpirationDate.ToShortDateString();
				}
				else
				{
					ResultFailure = Strings.Settings.frmActivation.TrialExpired;
					return @"<font color=red>" + prodLicense.ExpirationDate.ToShortDateString() + "</font>";
				}
			}
			else
			{
				// For non-trial keys, the never-expires test uses the date from
				// Licensing.ProductLicense, while the date shown comes from the passed license.
				if (Licensing.ProductLicense.ExpirationDate.Year >= DateTime.MaxValue.Year)
				{
					return GlobalStrings.Never;
				}
				else
				{
					return prodLicense.ExpirationDate.ToShortDateString();
				}
			}
		}

		/// <summary>
		/// Maps the functionality key ent or pro to an edition name. Any other key, or any
		/// exception while comparing, yields an empty string.
		/// </summary>
		private static string GetProductName(License license)
		{
			try
			{
				if (license.FunctionalityKey.EqualsInvariant("ent"))
					return GlobalStrings.Enterprise;

				if (license.FunctionalityKey.EqualsInvariant("pro"))
					return GlobalStrings.Professional;
			}
			catch { }
			return "";
		}

		private void ReportLastLeaseError()
		{
			try
			{
				// Any stored result other than success, in any letter case, is reported with its
				// first seven characters removed. A null value or one shorter than seven
				// characters throws, the exception is swallowed, and ResultFailure is left as it
				// was.
				string strcode = GlobalSettingEntity.GetSetting(GlobalSettingEntity.Categories.Licensing, "LastActivationResult");
				if (strcode.ToLower() != "success")
					ResultFailure = string.Format(Strings.Settings.frmActivation.LastLeaseActivationFailed, strcode.Substring(7).Trim());
			}
			catch { }
		}

		/// <summary>
		/// Starts the wizard: clears both messages and moves all three multi-views to the key-entry
		/// step.
		/// </summary>
		protected void ActivateImageButton_Click(object sender, System.EventArgs e)
		{
			ResultSuccess = "";
			ResultFailure = "";
			MultiViewMPH.SetActiveView(ActivateKeyStep1ViewMPH);
			MultiViewBPH.SetActiveView(ActivateKeyStep1ViewBPH);
			MultiViewBrPH.SetActiveView(ActivateKeyStep1ViewBrPH);
		}


		/// <summary>
		/// Looks up the typed key through the activation service. If the service can't be reached,
		/// it retries once with a rewritten URL. The key must then exist, belong to a product whose
		/// upper-cased name contains the product name, and, if leased, owned or trial, not be
		/// expired. Trials and leases activate at once; other types go on to the credentials step.
		/// </summary>
		protected void btnActivationStep1_Click(object sender, System.EventArgs e)
		{
			LicenseInfo lic = new LicenseInfo();
			string url = UrlFactory.ActivationUrl;
			lic.GetLicenseInformation(url, txtLicenseKeyInput.Text.Trim());
			if (lic.error)
			{
				// try second version of the web service name
				lic.GetLicenseInformation(url.Replace("httpa://", "http://"), txtLicenseKeyInput.Text.Trim());
				if (lic.error)
				{
					ResultFailure = GlobalString("Errors.Activation_ProblemActivating");
					return;
				}
			}
			if (!lic.exists)
			{
				ResultFailure = GlobalString("Errors.Activation_KeyNotEnteredCorrectly");
				return;
			}
			string prodName = lic.masterProductName.ToUpper();
			// The match is case-insensitive and partial, so any product name containing
			// BRIDANIX is accepted.
			if (prodName.IndexOf("BRIDANIX") == -1)
			{
				ResultFailure = GlobalString("Errors.Activation_KeyForWrongProduct");
				return;
			}
			// Every listed purchase type sets the flag, so the expiry check below applies to
			// leased, owned and trial keys and to no other type.
			bool reqCredentials = false;
			if (lic.purchaseType == LicensePurchaseType.Lease)
			{
				reqCredentials = true;
			}
			else if (lic.purchaseType == LicensePurchaseType.Owned)
			{
				reqCredentials = true;
			}
			else if (lic.purchaseType == LicensePurchaseType.Trial)
			{
				reqCredentials = true;
			}
			if (reqCredentials && (lic.expirationDate < DateTime.Now))
			{
				ResultFailure = GlobalString("Errors.Activation_LicenseExpired");
				return;
			}
			// Trial and lease keys skip the credentials step; Activate(false) sends placeholder
			// credentials instead.
			if (lic.purchaseType == LicensePurchaseType.Trial)
			{
				Activate(false);
			}
			else if (lic.purchaseType == LicensePurchaseType.Lease)
			{
				Activate(false);
			}
			else
			{
				ResultSuccess = "";
				ResultFailure = "";
				MultiViewMPH.SetActiveView(ActivateKeyStep2ViewMPH);
				MultiViewBPH.SetActiveView(ActivateKeyStep2ViewBPH);
				MultiViewBrPH.SetActiveView(ActivateKeyStep2ViewBrPH);
			}
		}

		/// <summary>
		/// Submit on the credentials step; Activate(true) requires both email and password to be
		/// filled in.
		/// </summary>
		protected void btnActivationStep2_Click(object sender, System.EventArgs e)
		{
			Activate(true);
		}

		/// <summary>
		/// Renews the lease for the stored key. On failure the helper's reply text becomes the
		/// error; on success the page reloads with an activated flag, so the summary is rebuilt on
		/// a fresh GET.
		/// </summary>
		protected void btnReactivateLease_Click(object sender, System.EventArgs e)
		{
			ResultSuccess = "";
			ResultFailure = "";
			string reply;
			bool ok = ActivationHelper.ActivateLease(Licensing.CurrentLicenseKey, out reply);
			if (!ok)
			{
				ResultFailure = reply;
				return;
			}

			Response.Redirect(@"frmActivation.aspx?activated=true");
		}

		/// <summary>
		/// Normalizes and verifies the input key, gathers credentials, stores the key, sends an
		/// activation request and maps the service's reply to a localized error. Any exception in
		/// the inner try clears the stored key and shows its message. The finally block runs
		/// SetApplicationName on every exit, early returns included.
		/// </summary>
		private void Activate(bool requireCredentials)
		{
			try
			{
				// Letters o and O are replaced by zero before validation, so ABoO-12 becomes
				// AB00-12, and the normalized text is written back to the box.
				txtLicenseKeyInput.Text = txtLicenseKeyInput.Text.Trim().Replace('o', '0').Replace('O', '0');
				if (!License.VerifyLicenseKey(txtLicenseKeyInput.Text))
				{
					ResultFailure = GlobalString("Errors.Activation_InvalidLicenseKey");
					return;
				}

				bool alreadyAlive;
				string emailAddr, password;
				if (requireCredentials)
				{
					// Values are trimmed, so a password made only of spaces counts as empty.
					emailAddr = txtEmailAddress.Text.Trim();
					password = txtPassword.Text.Trim();

					if (txtEmailAddress.Text.Trim().Length == 0)
					{
						ResultFailure = GlobalString("Errors.Activation_NoEmailAddress");
						return;
					}

					if (txtPassword.Text.Trim().Length == 0)
					{
						ResultFailure = GlobalString("Errors.Activation_NoPassword");
						return;
					}
				}
				else
				{
					// Without credentials, the literal trial is sent as both email and password.
					emailAddr = "trial";
					password = "trial";
				}
				try
				{
					// Any exception from here to the end of this try, including the mapped service
					// replies, lands in the catch below, which clears the stored key.
					if (Licensing.CurrentLicenseKey != txtLicenseKeyInput.Text)
					{
						if (License.VerifyLicenseKey(txtLicenseKeyInput.Text))
						{
							Licensing.CurrentLicenseKey = txtLicenseKeyInput.Text;
						}
						else
						{
							throw new Exception(GlobalString("Errors.Activation_KeyNotEnteredCorrectly"));
						}
					}

					License actLicense = new EvbeDex.Licensing.License("");

					ConnectionString csParser = ConnectionString.Parse(Global.Settings.ConnectionString);
					// Ties the activation to this database: server, catalog and table prefix,
					// upper-cased and joined with |. For example, data source sql1, catalog mrsdb
					// and prefix bx_ give SQL1|MRSDB|BX_.
					string combination = csParser.DataSource.ToUpperInvariant() + "|" + csParser.InitialCatalog.ToUpperInvariant() + "|" + Global.Settings.DBPrefix.ToUpperInvariant().Trim();

					actLicense.CustomerEmail = emailAddr;
					actLicense.LicenseKey = txtLicenseKeyInput.Text;
					actLicense["sqlserver"] = combination;

					actLicense.MasterProductName = "BridaNix";
					actLicense.MasterVersion = ProductNameAndVersion.ProductVersion.ToString(1);
					
					string url = UrlFactory.ActivationUrl;
					// If activation throws and no retry succeeds, result stays empty, and the
					// check below then depends only on Licensing.IsLicenseActivated.
					string result = "";
					try
					{
						result = actLicense.Activate(url, password);
					}
					catch
					{
						// If for some reason someone has the new activation string saved in their system, use the old format instead.
						// Account credentials are only ever sent to the configured activation address.
						if (!requireCredentials)
						{
							try
							{
								result = actLicense.Activate(url.Replace("https://", "http://"), password);
							}
							catch { }
						}
					}


					// The key and activation string are stored before the reply is checked; if a
					// mapped error is thrown, the catch resets only the key.
					Licensing.CurrentLicenseKey = txtLicenseKeyInput.Text;
					Licensing.CurrentActivationKey = actLicense.ActivationString;

					// A non-empty reply counts as failure and is mapped to a message. An empty
					// reply passes only if the license now reads as activated, and otherwise falls
					// to the general message. For example, Key Disabled lower-cases to key
					// disabled and gives the license-disabled message; unknown text gives the
					// general problem message.
					if (result.Length > 0 || Licensing.IsLicenseActivated == false)
					{
						//If for some reason, the product always thinks it isn't activated,
						//or it was just activated, make sure some of the less confusing errors are
						//handled.
						switch (result.ToLowerInvariant())
						{
							case "email not sent":
								throw new Exception(GlobalString("Errors.Activation_EmailIncorrect"));
							case "customer not found":
								throw new Exception(GlobalString("Errors.Activation_EmailIncorrect"));
							case "bad boy":
								throw new Exception(GlobalString("Errors.Activation_PasswordIncorrect"));
							case "no key matches":
								throw new Exception(GlobalString("Errors.Activation_InvalidLicenseKey"));
                            case "no key":
                                throw new Exception(GlobalString("Errors.Activation_InvalidLicenseKey"));
							case "no activations remaining":
								throw new Exception(GlobalString("Errors.Activation_OutOfActivations"));
							case "key disabled":
								throw new Exception(GlobalString("Errors.Activation_LicenseDisabled"));
							case "trial expired":
								throw new Exception(GlobalString("Errors.Activation_TrialExpired"));
							case "lease expired":
								throw new Exception(GlobalString("Errors.Activation_LeaseExpired"));
							default:
								throw new Exception(GlobalString("Errors.Activation_ProblemActivating"));
						}
					}

					MultiViewMPH.SetActiveView(CurrentLicenseViewMPH);
					MultiViewBPH.SetActiveView(CurrentLicenseViewBPH);
					MultiViewBrPH.SetActiveView(CurrentLicenseViewBrPH);
					// Only an empty reply reaches this line, so the flag is true here. It is
					// declared outside the try so the success record below can read it.
					alreadyAlive = result.Length == 0;
				}
				catch (Exception ex)
				{
					Licensing.CurrentLicenseKey = String.Empty;
					ResultFailure = ex.Message;
					return;
				}
				try
				{
					if (alreadyAlive)
					{
						// Records success, so ReportLastLeaseError shows no lease error next time;
						// a failure to save is ignored.
						GlobalSettingEntity.SetSetting(GlobalSettingEntity.Categories.Licensing, "LastActivationResult", "Success");
					}
				}
				catch { }
				Global.RefreshApplicationFriendlyName();
				Global.LoadNavigation();
				// Only an exact PRO functionality key picks the professional thank-you text; any
				// other key, lower-case pro included, gets the enterprise text. Both scripts ask
				// the parent frame to show the message and reload the section.
				if (Licensing.ProductLicense.FunctionalityKey == "PRO")
				{
					ScriptManager.RegisterClientScriptBlock(Page, this.GetType(), "ShowThankYou", @"parent.ShowAlertWindow(""" + TextHelper.EscapeString(Strings.Settings.frmActivation.ActivatedSuccessfullyPro) + @"""); parent.UpdateSection(""reload"");", true);
				}
				else
				{
					ScriptManager.RegisterClientScriptBlock(Page, this.GetType(), "ShowThankYou", @"parent.ShowAlertWindow(""" + TextHelper.EscapeString(Strings.Settings.frmActivation.ActivatedSuccessfullyEnt) + @"""); parent.UpdateSection(""reload"");", true);
				}
				// Redraws the summary from the license that was just stored.
				ShowIntroPage();
			}
			finally
			{
				Global.SetApplicationName();
			}
		}

		/// <summary>
		/// Back from the credentials step returns all three views to key entry and clears the
		/// messages.
		/// </summary>
		protected void btnActivationStep2Back_Click(object sender, System.EventArgs e)
		{
			ResultSuccess = "";
			ResultFailure = "";
			MultiViewMPH.SetActiveView(ActivateKeyStep1ViewMPH);
			MultiViewBPH.SetActiveView(ActivateKeyStep1ViewBPH);
			MultiViewBrPH.SetActiveView(ActivateKeyStep1ViewBrPH);
		}
	}
}
