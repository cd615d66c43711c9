using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace SetupSqlExpress.Tests
{
    public class SqlSetupScriptTests
    {
        // SqlSetupScript is internal to the setup tool, so the test reaches it by reflection.
        private static readonly Type Script = Type.GetType("SetupSqlExpress.SqlSetupScript, SetupSqlExpress", true);

        [Fact]
        public void CreateScriptFileWritesTheDatabaseAndLoginScriptWithTheQuotedPassword()
        {
            Script.GetMethod("CreateScriptFile").Invoke(null, new object[] { "pa'ss{0}word" });
            string file = (string)Script.GetField("scriptFile", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            try
            {
                string text = File.ReadAllText(file);
                // No SQL Server in the registry: the default data folder of MSSQL.1 is used.
                Assert.Contains("CREATE DATABASE BridaNix \r\n  ON ( NAME = BridaNix_dat, FILENAME = 'C:\\Program Files\\Microsoft SQL Server\\MSSQL.1\\MSSQL\\Data\\BridaNix", text);
                Assert.Contains("USE BridaNix\r\nGO\r\n", text);
                // A quote in the password is doubled so it cannot end the T-SQL literal.
                Assert.Contains("EXEC sp_addLogin @loginame='BridaNixUser', @passwd='pa''ss{0}word', @defdb='BridaNix'", text);
                Assert.Contains("CREATE LOGIN [NT AUTHORITY\\NETWORK SERVICE] FROM WINDOWS;", text);
                Assert.Contains("CREATE LOGIN [" + Environment.UserDomainName + "\\" + Environment.UserName + "] FROM WINDOWS;", text);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
