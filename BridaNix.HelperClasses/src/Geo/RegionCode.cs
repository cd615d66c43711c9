using System;
using System.Collections;
using System.IO;
using System.Globalization;
using BridaNix.MRS.HelperClasses;

namespace BridaNix.HelperClasses.Geo
{
    /// <summary>
    /// Provides a lookup for two digit iso-3166-2 codes
    /// </summary>
    public class RegionCode
    {

        /// <summary>
        /// This is null until the first lookup. Loading is not locked, so two threads may both load
        /// it at once.
        /// </summary>
        public static Hashtable codelist;

        private RegionCode()
        {
        }

        /// <summary>
        /// Look for a two digit iso-3166-2 code based on the country and region strings
        /// </summary>
        /// <param name="country">Country name</param>
        /// <param name="region">Region name</param>
        /// <returns>A two code iso-3166-2 code or N/A</returns>
        public static string Lookup(string country, string region)
        {
            if (codelist == null)
            {
                Load();
            }

            // Keys are "COUNTRY|REGION" in uppercase, the same form Load builds.
            Object found = codelist[country.ToUpper(CultureInfo.InvariantCulture) + "|" + region.ToUpper(CultureInfo.InvariantCulture)];

            if (found == null)
            {
                return "N/A";
            }

            return (string)found;
        }

        /// <summary>
        /// Look for a two digit iso-3166-2 code based on the country and region strings
        /// </summary>
        /// <param name="countryAndRegion">Country and region name seperated by a '|'</param>
        /// <returns></returns>
        public static string Lookup(string countryAndRegion)
        {
            if (codelist == null)
            {
                Load();
            }

            // The caller must supply the '|' separator itself; it is only uppercased here and not
            // trimmed.
            Object found = codelist[countryAndRegion.ToUpper(CultureInfo.InvariantCulture)];

            if (found == null)
            {
                return "N/A";
            }

            return (string)found;
        }

        //Loads the translation table
        private static void Load()
        {
            try
            {
                // The table is replaced before reading, so a failed load leaves it empty or
                // partial and it is never loaded again.
                codelist = new Hashtable();

                string line;


                string translationTablePath = Path.Combine(GlobalSettings.DynamicSiteInfo.GeoIPDirectory, "GeoIPRegionCodes.txt");


                StreamReader sr = new StreamReader(translationTablePath);
                while ((line = sr.ReadLine()) != null)
                {

                    // A limit of 3 keeps any commas inside the third field, the code.
                    string[] values = line.Split(new char[] { ',' }, 3);

                    if (values.Length == 3)
                    {
                        string key = values[0].Trim().ToUpper(CultureInfo.InvariantCulture) + "|" + values[1].Trim().ToUpper(CultureInfo.InvariantCulture);
                        string value = values[2].Trim();
                        // One pair of surrounding quotes is removed; a value that is just "" stays
                        // as it is.
                        if (value.StartsWith("\"") && value.EndsWith("\"") && value.Length > 2)
                        {
                            value = value.Substring(1, value.Length - 2);
                        }
                        codelist[key] = value;
                    }
                }
                // If a read fails, the reader is not closed.
                sr.Close();
            }
            catch (Exception ex)
            {
                ProblemHandler.ReportProblem(ex, "Could not load GeoIPRegionCodes.txt", true, false);
            }
        }
    }
}
