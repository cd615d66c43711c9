using System;
using System.IO;
using System.Net;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.HelperClasses.Geo
{
    /// <summary>
    /// Provides geographic information for a given IP address
    /// </summary>
    [Serializable]
    public class GeographicData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GeographicData"/> class
        /// </summary>
        public GeographicData() { }

        /// <summary>
        /// Performs the lookup immediately; failures leave the properties blank rather than
        /// throwing.
        /// </summary>
        public GeographicData(IPAddress IP)
        {
            Lookup(IP);
        }

        /// <summary>
        /// The city of the visitor
        /// </summary>
        public string City { get; private set; }

        /// <summary>
        /// The state or country district of the visitor (such as "New York" or "Comunidad de Madrid")
        /// </summary>
        public string Region { get; private set; }

        /// <summary>
        /// The country of the visitor
        /// </summary>
        public string Country { get; private set; }

        /// <summary>
        /// Gets the latitude of the chat visitor's IP
        /// </summary>
        public double Latitude { get; private set; }

        /// <summary>
        /// Gets the longitude of the chat visitor's IP
        /// </summary>
        public double Longitude { get; private set; }

        /// <summary>
        /// Gets the city, region, and country of the visitor
        /// </summary>
        public string CityRegionAndCountry
        {
            get
            {
                var citystate = CityAndRegion;

                // Joins only the parts present, e.g. "Madrid, Comunidad de Madrid, Spain" or just
                // "Spain".
                if (citystate.HasValue())
                {
                    if (Country.HasValue())
                        return citystate + ", " + Country;
                    return citystate;
                }
                return Country ?? "";
            }
        }

        /// <summary>
        /// Gets the city and region pair
        /// </summary>
        public string CityAndRegion
        {
            get
            {
                // E.g. "Austin, Texas"; with no city it returns just the region, or "" if neither
                // is set.
                if (City.HasValue())
                {
                    if (Region.HasValue())
                        return City + ", " + Region;
                    return City;
                }
                return Region ?? "";
            }
        }

        /// <summary>
        /// Populates the properties using the GeoIP database.
        /// </summary>
        /// <param name="IP">The I.P.</param>
        public void Lookup(IPAddress IP)
        {
            // "--" is the fallback for an unknown location, used when lookup fails or finds
            // nothing.
            var countryCode = "--";
            var countryCodeAndRegion = "--|--";
            try
            {
                // getRegion doesn't exist for the Country database, so using the City database for this
                string databasePath = Path.Combine(GlobalSettings.DynamicSiteInfo.GeoIPDirectory, "GeoIPCity.dat");

                // The database file is opened on every lookup.
                LookupService cl = new LookupService(databasePath, LookupService.GEOIP_STANDARD);

                Location locationMatch = cl.getLocation(IP);
                if (locationMatch != null)
                {
                    // An empty country code is normalized to "--" so it matches the unknown
                    // fallback.
                    if (locationMatch.countryCode.Length == 0)
                        locationMatch.countryCode = "--";
                    countryCode = locationMatch.countryCode;
                    countryCodeAndRegion = locationMatch.countryCode + "|" + locationMatch.region;
                    // When the country/region pair is not known to RegionCode, the region part is
                    // dropped and only "countryCode|" is looked up.
                    if (RegionCode.Lookup(countryCodeAndRegion) == "N/A")
                        countryCodeAndRegion = locationMatch.countryCode + "|";
                    City = locationMatch.city;
                    // "NA" from the database means no city and is shown as blank.
                    if (City == "NA")
                        City = "";
                    Latitude = locationMatch.latitude;
                    Longitude = locationMatch.longitude;
                }

            }
            catch { }
            // Set outside the try so it is always assigned, even when the lookup threw.
            Region = RegionCode.Lookup(countryCodeAndRegion);
            if (Region == "N/A")
                Region = string.Empty;

            Country = (LookupService.CountryNameFromCode(countryCode)) ?? "";
            if (Country == "N/A")
                Country = string.Empty;
        }

        /// <summary>
        /// Validates an IPaddress to determine if it is missing
        /// </summary>
        /// <param name="currentIP">The supplied IP Address</param>
        /// <param name="createdIP">Change or don't change the supplied IP Address</param>
        /// <returns>True if IP is present, false otherwise</returns>
        public static bool ValidateIPAddress(string currentIP, out string createdIP)
        {
            bool validated = true;
            createdIP = currentIP;
            // Loopback and the 10.x and 192.168.x private ranges are treated as missing, since
            // they carry no public location. Other private ranges are not checked.
            if (string.IsNullOrEmpty(createdIP) || createdIP == "127.0.0.1" || createdIP.StartsWith("10.") || createdIP.StartsWith("192.168."))
            {
                validated = false;
            }
            return validated;
        }

        /// <summary>
        /// Gets the location information
        /// </summary>
        /// <param name="currentIP">The I.P. to get info for</param>
        /// <returns>The string representing location</returns>
        public static string GetLocationString(string currentIP)
        {
            // IPAddress.Parse throws on null or malformed input; callers must pass a valid
            // address.
            GeographicData geo = new GeographicData(IPAddress.Parse(currentIP));
            string toReturn = geo.CityAndRegion;
            // Country goes on its own line, e.g. "Austin, Texas<br/>United States".
            if (geo.Country.HasValue() && toReturn.HasValue())
                toReturn += "<br/>";
            toReturn += geo.Country ?? "";
            return toReturn;
        }
    }
}
