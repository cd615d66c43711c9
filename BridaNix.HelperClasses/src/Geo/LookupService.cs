using System;
using System.Globalization;
using System.Net;
using MaxMind.GeoIP2;
using MaxMind.GeoIP2.Exceptions;

namespace BridaNix.HelperClasses.Geo
{
	/// <summary>
	/// Looks addresses up in a GeoIP city database, read with MaxMind's GeoIP2 reader (the
	/// database file must be in the MaxMind DB format).
	/// </summary>
	public class LookupService
	{
		/// <summary>
		/// Reads the file on each lookup rather than holding it in memory.
		/// </summary>
		public const int GEOIP_STANDARD = 0;

		private readonly string databasePath;

		public LookupService(string databasePath, int options)
		{
			this.databasePath = databasePath;
		}

		/// <summary>
		/// The location of the address, or null when the database does not know it.
		/// </summary>
		public Location getLocation(IPAddress address)
		{
			using (var reader = new DatabaseReader(databasePath))
			{
				try
				{
					var city = reader.City(address);
					var location = new Location
					{
						countryCode = city.Country.IsoCode ?? "",
						region = city.MostSpecificSubdivision.IsoCode ?? "",
						city = city.City.Name ?? ""
					};
					if (city.Location.HasCoordinates)
					{
						location.latitude = city.Location.Latitude.Value;
						location.longitude = city.Location.Longitude.Value;
					}
					return location;
				}
				catch (AddressNotFoundException)
				{
					return null;
				}
			}
		}

		/// <summary>
		/// The English name of a two-letter country code, or "N/A" for a code that names no country
		/// (such as "--").
		/// </summary>
		public static string CountryNameFromCode(string code)
		{
			try
			{
				return new RegionInfo(code).EnglishName;
			}
			catch (ArgumentException)
			{
				return "N/A";
			}
		}
	}
}
