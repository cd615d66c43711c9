/*
 * Edits a single brand on an ASP.NET Web Forms page. On the first request, Page_Load either loads
 * an existing brand from the cache by the "id" query value or starts a new one, and PopulateForm
 * copies its fields into the tab controls. On save, SaveIcon_Click copies the control values into
 * the BrandDetails held in view state and rejects host headers that another brand already uses. It
 * then saves the SMTP account and the brand entity, and finally the custom fields, using the
 * BrandID that SaveBrandDetailsToEntity writes back. Every handler reads and writes that one
 * view-state BrandDetails through CurrentlySelectedBrand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using BridaNix.Data;
using BridaNix.Data.Caching;
using BridaNix.HelperClasses.BusinessLogic;
using BridaNix.HelperClasses;
using BridaNix.MRS.HelperClasses;
using BridaNix.MRS.UserControls;
using EvbeDex.HyperControls;
using EvbeDex.Web;
using EvbeDex.Web.Controls;
using Telerik.Web.UI;
namespace BridaNix.MRS.Settings
{
	public class frmBrand : CustomPage
	{
		#region Controls

		protected ButtonBarIcon SaveIcon;
		protected ButtonBarIcon TestSmtpIcon;
		protected ButtonBarIcon CancelIcon;
		protected RadTabStrip TabStrip1;
		protected RadTab MailSettingsTab;
		protected RadTab HostHeaderTab;
		protected RadMultiPage MainMultipage;
		protected RadPageView BrandPageView;
		protected SettingsContainer SettingsContainer1;
		protected TextSettingEx txtBrandName;
		protected TextSettingEx txtPublicSiteTitle;
		protected TextSettingEx txtPortalTabText;
		protected TextSetting txtCompanyLogoNavigateUrl;
		protected ImageUploadSettingEx LogoImageUpload;
		protected CheckBoxSetting chkPublicSiteLogoEnabled;
		protected CheckBoxSetting chkDisplayPortalTraffic;
		protected RadPageView MailPageView;
		protected SMTPForm SMTPFormAdmin;
		protected RadPageView HostHeaderView;
		protected SettingsContainer SettingsContainer2;
		protected MultiLineTextSetting txtHostHeaderValue;
		protected RadPageView RelatedURLsView;
		protected SettingsContainer SettingsContainer3;
		protected MultiLineTextSetting txtRelatedUrlsValue;
		protected RadPageView CustomFieldView;
		protected CustomFieldEditor CustomFieldViewer;

		#endregion

		#region Properties

		/// <summary>
		/// Edit state is kept in the page's view state across postbacks, so each open brand editor
		/// has its own. Reading the property when nothing is stored creates an
		/// empty new brand with BrandID 0.
		/// </summary>
		private BrandDetails CurrentlySelectedBrand
		{
			get
			{
				if (ViewState["frmBrand_CurrentBrand"] == null)
					ViewState["frmBrand_CurrentBrand"] = new BrandDetails();

				// The cast holds because the setter and the getter's fallback only ever store a
				// BrandDetails under this key.
				return (BrandDetails)ViewState["frmBrand_CurrentBrand"];
			}
			set { ViewState["frmBrand_CurrentBrand"] = value; }
		}

		#endregion

		#region Protected Methods

		protected override void OnInit(System.EventArgs e)
		{
			base.OnInit(e);
			SaveIcon.Click += SaveIcon_Click;
			CancelIcon.Click += CancelIcon_Click;
			LogoImageUpload.ResetImageClicked += ClearLogoButton_Click;
			TestSmtpIcon.Click += TestSmtpIcon_Click;
			// The custom field editor is told its level before any load or save, so it works with
			// brand-level fields.
			CustomFieldViewer.Level = GlobalCustomFieldLevel.Brand;
		}

		#endregion

		#region Private Methods

		private void TestSmtpIcon_Click(object sender, EventArgs e)
		{
			// A brand with no SMTP account yet is tested with account ID 0.
			if (SMTPFormAdmin.TestSmtpSettings(CurrentlySelectedBrand.SmtpAccountID.HasValue ? CurrentlySelectedBrand.SmtpAccountID.Value : 0))
				ResultSuccess = GlobalStrings.PassSmtpTest;
			else
				ResultFailure = GlobalStrings.FailSmtpTest;

			// Switches back to the mail tab, so the result appears next to the SMTP fields the
			// test used.
			TabStrip1.SelectedIndex = MailSettingsTab.Index;
		}

		private void ClearLogoButton_Click(object sender, EventArgs e)
		{
			// Clears the logo only in the view-state copy; the database keeps it until Save writes
			// the brand. SetCompanyLogo then maps the null ID to 0, which hides the reset button.
			CurrentlySelectedBrand.PublicSiteLogoFileID = null;
			SetCompanyLogo(CurrentlySelectedBrand);
			LogoImageUpload.ShowResetImage = false;
		}

		void CancelIcon_Click(object sender, EventArgs e)
		{
			RedirectToBrandsList();
		}

		private void RedirectToBrandsList()
		{
			Response.Redirect("frmBrands.aspx");
		}

		void SaveIcon_Click(object sender, EventArgs e)
		{
			//required for every brand except the default one
			txtHostHeaderValue.RequiresValue = CurrentlySelectedBrand.IsDefaultBrand ? false : true;
			//validate settings in case we non-default brand and no host header
			if (!ValidateSettings())
				return;
			
			CurrentlySelectedBrand.BrandName = txtBrandName.Text;
			var hostheaders = new List<string>();
			//Go through each item and add it to the list
			foreach (string tmpItem in txtHostHeaderValue.Text.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
			{
				//Strip out the spaces, and the http just in case
				string tmpNewItem = tmpItem.Replace("http://", "").Trim();
				//Skip empty entries and duplicates
				if (!tmpNewItem.IsNullOrEmpty() && !hostheaders.Contains(tmpNewItem))
				{
					hostheaders.Add(tmpNewItem);
				}
			}

			//Check to make sure that no other brand has any of these host headers
			foreach (var tmpBrand in BrandCache.GetAll())
			{
				// The brand being edited is skipped. A new brand has BrandID 0, so it is compared
				// against every cached brand.
				if (tmpBrand.BrandID != CurrentlySelectedBrand.BrandID)
				{
					foreach (var hh in tmpBrand.HostHeaderValue.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries))
					{
						if (hostheaders.Where(p => p.Trim().EqualsInvariant(hh.Trim())).Count() > 0)
						{
							// The first clash stops the save before anything is written to the
							// database. Only the view-state brand name has changed at this point.
							ResultFailure = BridaNix.Data.Strings.Settings.frmBrand.HostHeaderExists;
							return;
						}
					}
				}
			}
			// The cleaned list is stored rejoined with CRLF, so the form shows one header per line
			// when reloaded.
			CurrentlySelectedBrand.HostHeaderValue = string.Join("\r\n", hostheaders.ToArray());
			// A new brand, or one that is already non-default, is saved as non-default. An
			// existing default brand keeps its flag.
			if (CurrentlySelectedBrand.BrandID == 0 || (CurrentlySelectedBrand.BrandID != 0 && !CurrentlySelectedBrand.IsDefaultBrand))
				CurrentlySelectedBrand.IsDefaultBrand = false;
			CurrentlySelectedBrand.PublicSiteLogoEnabled = chkPublicSiteLogoEnabled.Checked;
			CurrentlySelectedBrand.PublicSiteLogoNavigateUrl = txtCompanyLogoNavigateUrl.Text;
			// If the text equals the localized Portal string, the "@Portal" token is stored
			// instead. PopulateForm turns the token back into the localized text.
			if (txtPublicSiteTitle.Text == GlobalStrings.Portal)
				CurrentlySelectedBrand.PublicSiteTitle = "@Portal";
			else
				CurrentlySelectedBrand.PublicSiteTitle = txtPublicSiteTitle.Text;
			if (txtPortalTabText.Text == GlobalStrings.Portal)
				CurrentlySelectedBrand.PublicPortalTabText = "@Portal";
			else
				CurrentlySelectedBrand.PublicPortalTabText = txtPortalTabText.Text;
			CurrentlySelectedBrand.DisplayPublicSiteTrafficInWhosOn = chkDisplayPortalTraffic.Checked;
			CurrentlySelectedBrand.RelatedUrls = txtRelatedUrlsValue.Text;
			var fileID = 0;
			// Counts as success when no file was posted. fileID stays 0 if there is no file or the
			// upload fails, so the existing logo ID is kept.
			var logoUploadSuccess = !LogoImageUpload.HasFile;
			if (LogoImageUpload.HasFile)
				logoUploadSuccess = BrandHelper.SaveNewBrandImage(LogoImageUpload.FileUpload.PostedFile, out fileID);
			if (fileID > 0)
				CurrentlySelectedBrand.PublicSiteLogoFileID = fileID;
			// An existing SMTP account is updated in place. Otherwise a new one is created and its
			// ID set on the brand before the brand is saved, so the brand entity references it.
			if (CurrentlySelectedBrand.SmtpAccountID != null)
			{
				var entity = SmtpAccountEntity.Get(CurrentlySelectedBrand.SmtpAccountID.Value);
				SMTPFormAdmin.Save(entity);
			}
			else
			{
				var entity = SMTPFormAdmin.Save();
				CurrentlySelectedBrand.SmtpAccountID = entity.SmtpAccountID;
			}
			// Must run before the custom fields are saved, because it writes the new BrandID back
			// for a brand that was just created.
			SaveBrandDetailsToEntity(CurrentlySelectedBrand);
			SetCompanyLogo(CurrentlySelectedBrand);
			ResultSuccess = GlobalStrings.SettingsSaved;
			CustomFieldViewer.SaveCustomFields(GlobalCustomFieldLevel.Brand, CurrentlySelectedBrand.BrandID);
			// When the logo upload fails, the page stays open and the message notes the error.
			// Otherwise it returns to the brand list.
			if (!logoUploadSuccess)
				ResultSuccess += ". " + BridaNix.Data.Strings.Settings.frmBrand.LogoUploadError;
			else
				RedirectToBrandsList();
		}

		private void SaveBrandDetailsToEntity(BrandDetails brand)
		{
			// BrandID 0 means the brand has not been saved yet, so a new entity is created.
			var entity = brand.BrandID != 0 ? BrandEntity.Get(brand.BrandID) : new BrandEntity();
			entity.BrandName = brand.BrandName;
			entity.HostHeaderValue = brand.HostHeaderValue;
			entity.IsDefaultBrand = brand.IsDefaultBrand;
			entity.PublicSiteLogoEnabled = brand.PublicSiteLogoEnabled;
			entity.PublicSiteLogoFileID = brand.PublicSiteLogoFileID;
			entity.PublicSiteLogoNavigateUrl = brand.PublicSiteLogoNavigateUrl;
			entity.PublicSiteTitle = brand.PublicSiteTitle;
			entity.PublicPortalTabText = brand.PublicPortalTabText;
			entity.SmtpAccountID = brand.SmtpAccountID;
			entity.DisplayPortalTrafficForWhosOn = brand.DisplayPublicSiteTrafficInWhosOn;
			entity.RelatedURLs = brand.RelatedUrls;
			entity.Save();
			// Writes the saved ID back to the view-state brand, which is the same object passed in
			// here, so later saves update this row rather than inserting again.
			CurrentlySelectedBrand.BrandID = entity.BrandID;
		}

		#endregion

		#region Event Handlers

		protected void Page_Load(object sender, EventArgs e)
		{
			// Loading runs only on the first request. Postbacks rely on view state for both the
			// brand and the controls.
			if (!IsPostBack)
			{
				ResetSessionVariables();
				STRadHelper.Setup(TabStrip1, MainMultipage, this);
				var brandId = Request.QueryInt("id");
				BrandEntity brandEntity = null;
				// A missing id or id 0 takes the new-brand path.
				if (brandId != null && brandId != 0)
				{
					CustomFieldViewer.DivisionID = brandId.Value;
					brandEntity = BrandCache.GetFromCache(brandId.Value);
					CurrentlySelectedBrand = new BrandDetails
					{
						BrandID = brandEntity.BrandID,
						BrandName = brandEntity.BrandName,
						HostHeaderValue = brandEntity.HostHeaderValue,
						IsDefaultBrand = brandEntity.IsDefaultBrand,
						PublicSiteLogoEnabled = brandEntity.PublicSiteLogoEnabled,
						PublicSiteLogoFileID = brandEntity.PublicSiteLogoFileID,
						PublicSiteLogoNavigateUrl = brandEntity.PublicSiteLogoNavigateUrl,
						PublicSiteTitle = brandEntity.PublicSiteTitle,
						SmtpAccountID = brandEntity.SmtpAccountID,
						DisplayPublicSiteTrafficInWhosOn = brandEntity.DisplayPortalTrafficForWhosOn,
						RelatedUrls = brandEntity.RelatedURLs,
						PublicPortalTabText = brandEntity.PublicPortalTabText
					};
					PopulateForm(CurrentlySelectedBrand);
					//hide hostheader tab if default brand
					HostHeaderTab.Visible = CurrentlySelectedBrand.IsDefaultBrand == true ? false : true;
					txtHostHeaderValue.Visible = CurrentlySelectedBrand.IsDefaultBrand == true ? false : true;
				}
				else
				{
					// Creating a new brand requires enterprise functionality. Response.Redirect
					// ends the request here, so SetDefaults does not run.
					if (!HasEnterpriseFunctionality)
						Response.Redirect("~/Default.aspx");

					SetDefaults();
				}
				// Runs for new and existing brands alike. A new brand has no logo ID, so it shows
				// the logoid=0 image.
				SetCompanyLogo(CurrentlySelectedBrand);
			}
		}

		private void SetDefaults()
		{
			chkPublicSiteLogoEnabled.Checked = true;
			chkDisplayPortalTraffic.Checked = true;
		}

		#endregion

		#region Session Management

		/// <summary>
		/// Removes the Session entry with this key name. The editor's brand itself lives in
		/// ViewState under the same name.
		/// </summary>
		private void ResetSessionVariables()
		{
			Session.Remove("frmBrand_CurrentBrand");
		}

		#endregion

		#region Data Population

		private void SetCompanyLogo(BrandDetails brand)
		{
			// For example, logo file 15 gives "…AvatarHandler.ashx?logoid=15" with the reset
			// button shown. A null ID becomes 0, which hides the button.
			var logoId = brand != null ? brand.PublicSiteLogoFileID : default(int?);
			if (brand != null && brand.PublicSiteLogoFileID == null)
				logoId = 0;
			LogoImageUpload.Image.ImageUrl = string.Format("{0}AvatarHandler.ashx?logoid={1}", WebPath.VirtualAppPath, logoId);
			LogoImageUpload.ShowResetImage = logoId != 0;
		}

		private void PopulateForm(BrandDetails brand)
		{
			//Don't allow editing HostHeaderValue for the default brand
			if (brand.IsDefaultBrand)
			{
				txtHostHeaderValue.ReadOnly = true;
				txtHostHeaderValue.Enabled = false;
			}

			// The SMTP form is filled only when the brand already has an account. Otherwise the
			// control keeps its own initial state.
			if (brand.SmtpAccountID != null)
			{
				var smtpAccount = SmtpAccountEntity.Get(brand.SmtpAccountID.Value);
				SMTPFormAdmin.SetupForm(smtpAccount);
			}

			txtBrandName.Text = brand.BrandName;
			txtCompanyLogoNavigateUrl.Text = brand.PublicSiteLogoNavigateUrl;
			txtHostHeaderValue.Text = brand.HostHeaderValue;
			txtPublicSiteTitle.Text = brand.PublicSiteTitle;
			if (txtPublicSiteTitle.Text == "@Portal")
				txtPublicSiteTitle.Text = GlobalStrings.Portal;
			txtPortalTabText.Text = brand.PublicPortalTabText;
			// An empty tab text falls back to the "@Portal" token, which the next check shows as
			// the localized Portal text. The site title has no such fallback.
			if (txtPortalTabText.Text.IsNullOrEmpty())
				txtPortalTabText.Text = "@Portal";
			if (txtPortalTabText.Text == "@Portal")
				txtPortalTabText.Text = GlobalStrings.Portal;
			chkDisplayPortalTraffic.Checked = brand.DisplayPublicSiteTrafficInWhosOn;
			txtRelatedUrlsValue.Text = brand.RelatedUrls;

			chkPublicSiteLogoEnabled.Checked = brand.PublicSiteLogoEnabled;
		}

		#endregion

		#region Classes

		/// <summary>
		/// Required so that instances can be stored in ViewState, which serializes what it holds
		/// across postbacks.
		/// </summary>
		[Serializable]
		private class BrandDetails
		{
			public int BrandID { get; set; }

			public string BrandName { get; set; }

			public string HostHeaderValue { get; set; }

			public bool IsDefaultBrand { get; set; }

			public bool PublicSiteLogoEnabled { get; set; }

			public string PublicSiteLogoNavigateUrl { get; set; }

			public string PublicSiteTitle { get; set; }

			public int? SmtpAccountID { get; set; }

			public int? PublicSiteLogoFileID { get; set; }

			public bool DisplayPublicSiteTrafficInWhosOn { get; set; }

			public string RelatedUrls { get; set; }

			public string PublicPortalTabText { get; set; }
		}
		#endregion
	}
}
