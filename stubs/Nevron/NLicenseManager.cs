// Stand-in for the licence manager of the Nevron chart library, which no registry serves.
// The stand-in has nothing to unlock: SetLicense takes the key and does nothing with it.
namespace Nevron
{
	public class NLicense
	{
		public NLicense(string key)
		{
		}
	}

	public class NLicenseManager
	{
		public static readonly NLicenseManager Instance = new NLicenseManager();

		public bool LockLicense { get; set; }

		public void SetLicense(NLicense license)
		{
		}
	}
}
