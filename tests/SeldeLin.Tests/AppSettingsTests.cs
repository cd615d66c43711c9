using System;
using System.IO;
using Xunit;

namespace SeldeLin.Tests
{
    // Settings.json lives beside SeldeLin.exe (here the test's output folder); the tests of this
    // class run one after another.
    public class AppSettingsTests : IDisposable
    {
        private readonly string settingsFile = AppSettings.MapPath("Settings.json");

        public void Dispose()
        {
            File.Delete(settingsFile);
        }

        [Fact]
        public void FirstLoadCopiesTheDefaultsAndSavedChangesAreReadBack()
        {
            File.Delete(settingsFile);
            var settings = new AppSettings();
            settings.Load();
            Assert.True(File.Exists(settingsFile));
            Assert.Equal("127.0.0.1", settings.Data.BoundIpAddress);
            Assert.Equal("/", settings.Data.VirtualPath);
            // The relative site path of the defaults resolves against the program's folder.
            string site = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(settingsFile), "../../../BridaNix.MRS/src"));
            Assert.Equal(site, settings.Data.ApplicationPath);

            settings.Data.BoundPort = 18123;
            settings.Save();
            var reread = new AppSettings();
            reread.Load();
            Assert.Equal(18123, reread.Data.BoundPort);
            Assert.Equal(site, reread.Data.ApplicationPath);
        }

        [Fact]
        public void UnreadableSettingsFallBackToTheBuiltInDefaults()
        {
            File.WriteAllText(settingsFile, "{ not json");
            var settings = new AppSettings();
            settings.Load();
            Assert.Equal(9999, settings.Data.BoundPort);
            Assert.Equal("", settings.Data.BoundIpAddress);
            Assert.Equal("EvbeDexWebServer", settings.Data.ServiceName);
        }

        [Fact]
        public void EmptySettingsFallBackToTheBuiltInDefaults()
        {
            File.WriteAllText(settingsFile, "");
            var settings = new AppSettings();
            settings.Load();
            Assert.Equal(9999, settings.Data.BoundPort);
            Assert.Equal("EvbeDexWebServer", settings.Data.ServiceName);
        }
    }
}
