/*
 * Holds a country code and name, set in the constructor and read only through two getter methods.
 */
namespace BridaNix.HelperClasses.Geo
{
	public class Country
	{
		private string code;
		private string name;
		
		public Country(string code, string name)
		{
			this.code = code;
			this.name = name;
		}

		public string getCode()
		{
			return this.code;
		}

		public string getName()
		{
			return this.name;
		}
	}
}
