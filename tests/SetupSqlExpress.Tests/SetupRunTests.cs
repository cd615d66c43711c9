using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace SetupSqlExpress.Tests
{
    public class SetupRunTests
    {
        // Under Xvfb: starts the tool, types the SA password given as $1 into its window and presses
        // Enter; when the tool prints "Done" its window is closed with Escape. The tool is ended after
        // a minute at most.
        private const string Script = @"
timeout 60 mono SetupSqlExpress.exe </dev/null > >(while IFS= read -r line; do echo ""$line""; [ ""$line"" = Done ] && xdotool key Escape; done) &
tool=$!
window=$(timeout 30 xdotool search --sync --onlyvisible --name 'Set up SQL Server Express' | head -1)
xdotool windowfocus --sync $window type ""$1"" && xdotool key Return
wait $tool
";

        /// <summary>
        /// The setup, run as built, writes its script and runs it with the sqlcmd beside it (no SQL
        /// Server tools path is registered here), whose answers it shows; the script runs clean.
        /// </summary>
        [Fact]
        public void TheSetupRunsItsScriptWithTheSqlcmdBesideIt()
        {
            string folder = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(SetupRunTests).Assembly.Location), "../../../../SetupSqlExpress/bin/Debug"));
            string[] before = Directory.GetFiles(folder, "*.txt");
            string script = Path.GetTempFileName();
            File.WriteAllText(script, Script);
            try
            {
                var start = new ProcessStartInfo("xvfb-run", "-a bash " + script + " Sa-pass-1")
                {
                    WorkingDirectory = folder,
                    UseShellExecute = false,
                    RedirectStandardOutput = true
                };
                string output;
                using (Process process = Process.Start(start))
                {
                    output = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                }
                Assert.Contains("Changed database context to 'BridaNix'.", output);
                Assert.Contains("Done", output);
                Assert.DoesNotContain("Msg ", output);
                // The script holds the password, so it is gone once sqlcmd has run.
                Assert.Empty(Directory.GetFiles(folder, "*.txt").Except(before));
            }
            finally
            {
                File.Delete(script);
                foreach (string file in Directory.GetFiles(folder, "*.txt").Except(before))
                    File.Delete(file);
            }
        }
    }
}
