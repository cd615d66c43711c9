/*
 * Holds plain geographic lookup values. Region carries a country code, a country name and a region
 * name, which are set through its three-argument constructor or its public fields and read back
 * through the get methods.
 */
using System.Collections.Concurrent;

namespace BridaNix.HelperClasses.Geo
{
    public class Region
    {
        public Region()
        {

        }
        public Region(string countryCode, string countryName, string region)
        {
            this.countryCode = countryCode;
            this.countryName = countryName;
            this.region = region;
        }

        public string getcountryCode()
        {
            return this.countryCode;
        }

        public string getcountryName()
        {
            return this.countryName;
        }

        public string getregion()
        {
            return this.region;
        }

        public string countryCode;
        public string countryName;
        public string region;
    }

    internal class HostIp
    {
        public HostIp() { }
    }
}
