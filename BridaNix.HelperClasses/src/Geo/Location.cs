namespace BridaNix.HelperClasses.Geo
{
	/// <summary>
	/// What the GeoIP city database holds for an address.
	/// </summary>
	public class Location
	{
		public string countryCode = "";
		public string region = "";
		public string city = "";
		public double latitude;
		public double longitude;
	}
}
