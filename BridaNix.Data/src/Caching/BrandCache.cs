using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using BridaNix.Data;

namespace BridaNix.Data.Caching
{
	/// <summary>
	/// An object representing the Web.Brand
	/// table in the database with a cache.
	/// </summary>
	public class BrandCache
	{
		#region Variables

		private const string cachekey = "Data.Caching.BrandCache";
		#endregion

		#region Methods

		/// <summary>
		/// Clears all of the cached objects for Brand
		/// </summary>
		public static void Clear()
		{
			CacheObject.ClearStartingWith(cachekey);
		}

		/// <summary>
		/// Gets all Brands in dictionary form
		/// </summary>
		/// <returns></returns>
		public static Dictionary<int, BrandEntity> GetDictionary()
		{
			var brandsDict = new Dictionary<int, BrandEntity>();
			var brands = GetAll();
			foreach (var brand in brands)
			{
				brandsDict[brand.BrandID] = brand;
			}
			return brandsDict;
		}

		/// <summary>
		/// Gets all Brands
		/// </summary>
		/// <returns></returns>
		public static List<BrandEntity> GetAll()
		{
			List<BrandEntity> brands = CacheObject.Get(cachekey) as List<BrandEntity>;
			if (brands == null)
			{
				try
				{
					brands = BrandEntity.GetAll();
					// A failed load is not cached, so an empty list is returned and the next call
					// retries.
					CacheObject.Add(cachekey, brands, 300); // Cached 5 mins
				}
				catch
				{
				}
			}

			return brands ?? new List<BrandEntity>();
		}

		public static List<BrandEntity> GetAll(Func<BrandEntity,bool> predicate)
		{
			return GetAll().Where(predicate).ToList();
		}

		/// <summary>
		/// Gets an Brand by its ID 
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public static BrandEntity Get(int id)
		{
			// Returns null for an unknown ID; the dictionary is rebuilt from the cached list on
			// every call.
			return GetDictionary().GetValueOrDefault(id);
		}

		public static BrandEntity GetFromCache(int brandId)
		{
			// Falls back to the default brand, which may still be null if none is marked default.
			return Get(brandId) ?? DefaultBrand();
		}

		/// <summary>
		/// Gets the first brand in the system which is marked as a default
		/// </summary>
		/// <returns></returns>
		public static BrandEntity DefaultBrand()
		{
			return GetAll().Where(b => b.IsDefaultBrand).FirstOrDefault();
		}

		/// <summary>
		/// The matcher will attempt to resolve the url as a hostname and find the brand whose host headers contain the longest matching host header.
		/// If no match is found, the default brand is returned.
		/// </summary>
		/// <param name="url">url to match hostname to brands</param>
		/// <returns></returns>
		public static BrandEntity GetBrandForUrl(string url)
		{
			url = url
				.ToLowerInvariant()
				.Replace("http://", string.Empty)
				.Replace("https://", string.Empty);

			url = url.Substring(0, url.IndexOf('/') == -1 ? url.Length : url.IndexOf('/'));

			var apps = GetAll();

			var hosts = apps.Select(a => a.HostHeaderValue).ToList();

			var arr = new List<string>();
			foreach (var host in hosts)
			{
				// Each brand may list several host headers separated by newlines; splitting on
				// both '\r' and '\n' leaves empty entries for CRLF.
				arr.AddRange(host.Split('\n', '\r'));
			}

			// Longer headers are tried first so that "help.a.com" wins over "a.com".
			arr = arr.OrderByDescending(t => t.Length).ToList();

			var headerToUse = string.Empty;
			var hostName = url.Split(':')[0];

			foreach (var host in arr)
			{
				// Matches the exact host or a parent domain of it, so "a.com" matches "help.a.com" but not "beta.com".
				if (url != host && hostName != host && !hostName.EndsWith("." + host)) continue;

				headerToUse = host;
				break;
			}

			// Returns the first brand that lists the matched entry as one of its host headers.
			if (headerToUse != string.Empty) return apps.FirstOrDefault(p => p.HostHeaderValue.Split('\n', '\r').Contains(headerToUse));

			// SingleOrDefault throws if more than one brand is marked default.
			return apps.SingleOrDefault(p => p.IsDefaultBrand);
		}

		public static BrandEntity GetCurrentBrandFromContext(HttpContext context)
		{
			BrandEntity brand = null;

			// A brand stored in session takes precedence over the host header.
			if (context != null && context.Session != null && context.Session["CurrentBrand"] != null)
			{
				//switching from a logged in state
				brand = BrandCache.GetFromCache((int)context.Session["CurrentBrand"]);
			}
			else if (context != null)
			{
				brand = BrandCache.GetBrandForUrl(context.Request.Url.AbsoluteUri);
			}

			if (brand == null)
			{
				brand = BrandCache.DefaultBrand();
			}

			// An empty BrandEntity is returned as a last resort, so callers never get null.
			if (brand == null)
			{
				brand = new BrandEntity();
			}

			return brand;
		}

        public static SmtpAccountEntity GetDefaultBrandSmtpSettings()
        {
            // Throws if no brand is marked default.
            var smtpAccountID = DefaultBrand().SmtpAccountID;
            if (!smtpAccountID.HasValue) return null;

            return SmtpAccountEntity.Get(smtpAccountID.Value);
        }

		#endregion
	}
}
