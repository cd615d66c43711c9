using System;
using System.Data.SqlClient;
using System.Linq;
using BridaNix.Data.Caching;

namespace BridaNix.Data
{
	[Serializable]
	public class BrandEntity : BrandEntityBase
	{
		/// <summary>
		/// Get the default brand
		/// </summary>
		/// <returns>BrandEntity</returns>
		public static BrandEntity GetDefaultBrand()
		{
			string selectQuery = string.Format("select * from {0} WHERE IsDefaultBrand = 1", TableName);
			return GetItemFromQuery(selectQuery, new SqlParameter[0]);
		}

		public void Delete()
		{
			BrandEntityBase.Delete(this.BrandID);
			// The cache is cleared after every change so later lookups reload brands.
			BrandCache.Clear();
		}

		public override void Save()
		{
			// Capture the IsNewRow flag to determine whether to insert a default
			// whos on filter into the WhosOnFilters collection.
			bool isNewRow = this.IsNewRow;
			// BrandID is read after this call, so the filter below gets the ID that saving assigns
			// to a new row.
			base.Save();

			// Only a newly inserted brand gets a default filter, so saving the same brand again
			// never adds a second one.
			if (isNewRow)
			{
				var filter = new WhosOnFilterEntity()
				{
					IsDefault = true,
					IsEnabled = true,
					FilterName = "@RelatedURLs",
					BrandID = this.BrandID
				};
				filter.Save();
			}
			BrandCache.Clear();
		}

		/// <summary>
		/// Return the given default URL for the default brand; otherwise the longest Root URL from the host header values, as an http URL ending in a slash.
		/// </summary>
		/// <returns></returns>
		public string GetLongestRootUrl(string defaultUrl)
		{
			if (this.IsDefaultBrand)
				return defaultUrl;

			string[] RootUrlList = this.HostHeaderValue.Split(new[] { '\r', '\n' });
			var longestRootUrl = RootUrlList.OrderByDescending(s => s.Length);
			// Takes the longest entry. When ties occur, the first in list order wins because
			// OrderByDescending is stable.
			var longestRootUl = longestRootUrl.ToArray()[0];
			string portalUrl = string.Format("http://{0}", longestRootUl);
			if (!portalUrl.EndsWith("/")) { portalUrl = portalUrl + "/"; }
			return portalUrl;
		}

		/// <summary>
		/// Ensures that the default brand exists. Adds the default brand from the global settings if it doesn't
		/// exist, then assigns departments without a brand to it.
		/// </summary>
		public static void EnsureDefaultExists()
		{
			// If there is a default brand, return
			var department = GetDefaultBrand();
			if (department != null)
				return;

			// Grab settings from global settings if not
			string companyName = GlobalSettingEntity.GetSetting(GlobalSettingEntity.Categories.Options, GlobalSettingEntity.Settings.CompanyName);
			bool displayPortalTraffic = false;
			// On a missing or unparsable value, TryParse leaves the flag false.
			bool.TryParse(GlobalSettingEntity.GetSetting(GlobalSettingEntity.Categories.Options, GlobalSettingEntity.Settings.WhosOnlineEnablePortalTracking), out displayPortalTraffic);
			bool logoEnabled = false;
			bool.TryParse(GlobalSettingEntity.GetSetting(GlobalSettingEntity.Categories.Options, GlobalSettingEntity.Settings.PublicSiteLogoEnabled), out logoEnabled);
			int publicSiteLogoFileId;
			int? publicSiteLogoId = null;
			var logoId = GlobalSettingEntity.GetSetting(GlobalSettingEntity.Categories.Options,
				GlobalSettingEntity.Settings.PublicSiteLogoFileID);
			// A stored "0" means no logo and leaves the file ID null. Non-numeric text is treated
			// the same way.
			if (!logoId.Equals("0") && int.TryParse(logoId, out publicSiteLogoFileId))
			{
				publicSiteLogoId = publicSiteLogoFileId;
			}
			string logoLink = GlobalSettingEntity.GetSetting(GlobalSettingEntity.Categories.Options,
				GlobalSettingEntity.Settings.LogoHyperlink);
			string publicSiteTitle =
				GlobalSettingEntity.GetSetting(GlobalSettingEntity.Categories.Options,
					GlobalSettingEntity.Settings.PublicSiteTitle);
			// An empty title falls back to the "@Portal" text.
			if (publicSiteTitle.IsNullOrEmpty())
			{
				publicSiteTitle = "@Portal";
			}

			// Names longer than 255 characters are cut to their first 255, matching the brand
			// field limit.
			if (companyName.Length > 255)
			{
				companyName = companyName.Substring(0, 255);
			}

			if (publicSiteTitle.Length > 255)
			{
				publicSiteTitle = publicSiteTitle.Substring(0, 255);
			}

			var newDefaultBrand = new BrandEntity()
			{
				BrandName = companyName,
				DisplayPortalTrafficForWhosOn = displayPortalTraffic,
				HostHeaderValue = string.Empty,
				IsDefaultBrand = true,
				PublicSiteLogoEnabled = logoEnabled,
				PublicSiteLogoFileID = publicSiteLogoId,
				PublicSiteLogoNavigateUrl = logoLink,
				PublicSiteTitle = publicSiteTitle,
				RelatedURLs = string.Empty,
				SmtpAccountID = null
			};
			// This is a new row, so Save also creates its default visitor filter.
			newDefaultBrand.Save();

			// This runs only when no default brand existed before this call.
			FixOrphanedDepartments();
		}

		public static void EnsureDefaultHasRelatedURLS(string relatedUrls)
		{
			// Grab the default brand and assign its related URLs if they aren't set already
			var department = GetDefaultBrand();
			if (department == null)
				return;
			// Related URLs that are already set are kept, so repeated calls change nothing.
			if (string.IsNullOrEmpty(department.RelatedURLs))
			{
				department.RelatedURLs = relatedUrls;
				department.Save();
			}
		}

		private static void FixOrphanedDepartments()
		{
			var departments = DepartmentEntity.GetAll();
			// BrandID 0 marks a department with no brand.
			var orphans = departments.Where(d => d.BrandID == 0);

			var defaultBrand = GetDefaultBrand();
			if (defaultBrand != null)
			{
				foreach (var dept in orphans)
				{
					dept.BrandID = defaultBrand.BrandID;
					dept.Save();
				}
			}
		}
	}
}
