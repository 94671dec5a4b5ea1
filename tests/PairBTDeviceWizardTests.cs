using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Xunit;

namespace Security.Tests
{
    public class PairBTDeviceWizardTests : IDisposable
    {
        readonly string windir = Path.Combine(Path.GetTempPath(), "windir-" + Guid.NewGuid());

        public PairBTDeviceWizardTests() { Directory.CreateDirectory(Path.Combine(windir, "System32", "en-US")); }
        public void Dispose() { Directory.Delete(windir, true); }

        static string FileSearch(string dir)
        {
            var search = Assembly.LoadFrom(Helpers.Output("PairBTDeviceWizard.exe")).GetType("PairBTDeviceWizard.Program")
                .GetMethod("FileSearch", BindingFlags.NonPublic | BindingFlags.Static);
            return (string)search.Invoke(null, new object[] { dir });
        }

        [Fact]
        public void StartsTheWindowsPairingWizardFoundUnderWindir()
        {
            File.Copy(Helpers.Output("Applet.exe"), Path.Combine(windir, "System32", "DevicePairingWizard.exe"));
            string log = Path.Combine(windir, "applet.log");
            var start = new ProcessStartInfo("mono", "\"" + Helpers.Output("PairBTDeviceWizard.exe") + "\"") { UseShellExecute = false };
            start.EnvironmentVariables["windir"] = windir;
            start.EnvironmentVariables["APPLET_LOG"] = log;
            using (var process = Process.Start(start))
                Assert.True(process.WaitForExit(60000));

            for (int i = 0; i < 300 && !File.Exists(log); i++)
                Thread.Sleep(100);
            Assert.Equal("DevicePairingWizard.exe", File.ReadAllText(log).Trim());
        }

        [Fact]
        public void TheSearchGoesThroughSubfoldersAndSaysWhenNothingIsThere()
        {
            Assert.Equal("FileNotFound", FileSearch(windir));
            Assert.Equal("FileNotFound", FileSearch(Path.Combine(windir, "missing")));

            string wizard = Path.Combine(windir, "System32", "en-US", "devicepairingwizard.exe");
            File.WriteAllText(wizard, "");
            Assert.Equal(wizard, FileSearch(windir));
            Assert.True(Helpers.SearchPastAnUnreadableFolder(windir, Assembly.LoadFrom(Helpers.Output("PairBTDeviceWizard.exe")).GetType("PairBTDeviceWizard.Program")));
        }
    }
}
