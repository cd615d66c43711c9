using System;
using EvbeDex.Licensing;
using Xunit;

namespace EvbeDex.Tests
{
    public class LicensingTests
    {
        [Fact]
        public void GeneratedLicenseKeyVerifiesAndAlteredOneIsRefused()
        {
            string key = License.CreateLicenseKey();
            Assert.True(License.VerifyLicenseKey(key));
            char last = key[key.Length - 1];
            string altered = key.Substring(0, key.Length - 1) + (last == '0' ? '1' : '0');
            Assert.False(License.VerifyLicenseKey(altered));
            Assert.False(License.VerifyLicenseKey("not a key"));
        }

        [Fact]
        public void ActivationStringRoundTripsThroughItsEncryption()
        {
            var license = new License("");
            license.ProductID = 7;
            license.ExpirationDate = DateTime.Now.AddDays(30);
            var read = new License(license.ActivationString);
            Assert.True(read.Validate(7));
            Assert.False(read.Validate(8));
            Assert.True(read.IsActivated);
        }

        [Fact]
        public void ExpiredOrUnreadableLicenseIsRefused()
        {
            var license = new License("");
            license.ExpirationDate = DateTime.Now.AddDays(-1);
            var read = new License(license.ActivationString);
            Assert.True(read.IsExpired);
            Assert.False(read.IsActivated);

            var garbage = new License("bm90IGEga2V5");
            Assert.Equal(-1, garbage.ProductID);
            Assert.False(garbage.Validate(7));
        }
    }
}
