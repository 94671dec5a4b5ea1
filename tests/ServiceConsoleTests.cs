using System;
using System.IO;
using System.Linq;
using log4net;
using log4net.Appender;
using log4net.Repository.Hierarchy;
using Microsoft.Win32;
using Xunit;

namespace Security.Tests
{
    public class ServiceConsoleTests : IDisposable
    {
        const string Key = @"SOFTWARE\ZalnofenGINA";
        readonly string dir = Path.Combine(Path.GetTempPath(), "plugins-" + Guid.NewGuid());
        readonly MemoryAppender log = new MemoryAppender();

        public ServiceConsoleTests()
        {
            Directory.CreateDirectory(dir);
            new ixnoTia.Service.Impl.Service();
            var hierarchy = (Hierarchy)LogManager.GetRepository(typeof(ixnoTia.Service.Impl.Service).Assembly);
            hierarchy.Root.AddAppender(log);
            hierarchy.Configured = true;
        }

        public void Dispose()
        {
            ((Hierarchy)LogManager.GetRepository(typeof(ixnoTia.Service.Impl.Service).Assembly)).Root.RemoveAppender(log);
            using (var key = Registry.LocalMachine.CreateSubKey(Key))
                key.DeleteValue("PluginDirectories", false);
            Directory.Delete(dir, true);
        }

        string[] Messages() { return log.GetEvents().Select(e => e.RenderedMessage).ToArray(); }

        void UsePluginDirectories(params string[] dirs)
        {
            using (var key = Registry.LocalMachine.CreateSubKey(Key))
                key.SetValue("PluginDirectories", dirs, RegistryValueKind.MultiString);
        }

        [Fact]
        public void StartLoadsThePluginsOfItsFolderAndStopReleasesThem()
        {
            File.Copy(Helpers.Output("Applet.exe"), Path.Combine(dir, "Sample.dll"));
            UsePluginDirectories(dir);
            var service = new ixnoTia.Service.Impl.Service();
            Assert.Equal(new[] { dir }, service.PluginDirectories);

            service.Start();
            Assert.Contains(Messages(), m => m.StartsWith("Loaded plugin Applet") && m.EndsWith("Sample.dll"));
            Assert.DoesNotContain(AppDomain.CurrentDomain.GetAssemblies(), a => !a.IsDynamic && a.Location.EndsWith("Sample.dll"));
            service.Stop();
            Assert.Contains("Service stopped, released 1 plugin(s)", Messages());
        }

        [Fact]
        public void WithoutTheSettingThePluginsFolderBesideTheExeIsUsed()
        {
            string exeDir = Path.GetDirectoryName(typeof(ixnoTia.Service.Impl.Service).Assembly.Location);
            Assert.Equal(new[] { Path.Combine(exeDir, "Plugins") }, new ixnoTia.Service.Impl.Service().PluginDirectories);
        }

        [Fact]
        public void AFileThatIsNoAssemblyAndAMissingFolderAreLoggedAndSkipped()
        {
            File.WriteAllText(Path.Combine(dir, "broken.dll"), "not an assembly");
            File.Copy(Helpers.Output("Applet.exe"), Path.Combine(dir, "Sample.dll"));
            UsePluginDirectories(Path.Combine(dir, "missing"), dir);
            var service = new ixnoTia.Service.Impl.Service();

            service.Start();
            service.Stop();
            var messages = Messages();
            Assert.Contains(messages, m => m.StartsWith("Plugin directory") && m.Contains("missing"));
            Assert.Contains(messages, m => m.StartsWith("Unable to load plugin") && m.Contains("broken.dll"));
            Assert.Contains("Service started with 1 plugin(s)", messages);
        }
    }
}
