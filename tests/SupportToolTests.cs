using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Microsoft.Test.CommandLineParsing;
using Xunit;
using Zalnofen.Core;
using Zalnofen.Core.App;
using Zalnofen.Core.Configuration;
using Zalnofen.Core.Configuration.Transport;
using Zalnofen.Core.Execution;
using Zalnofen.Core.Execution.ReportElements;
using Zalnofen.Core.FileSystemWrap;
using Zalnofen.Core.Globalization;
using Zalnofen.Core.Utils;

namespace Security.Tests
{
    /// <summary>The support/feedback report tool's core (ZalnofenSupport.exe).</summary>
    public class SupportToolTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "support-" + Guid.NewGuid());
        readonly List<string> errors = new List<string>();

        internal class RecordingCommunications : ICommunications
        {
            readonly List<string> _errors;
            public RecordingCommunications(List<string> errors) { _errors = errors; }
            public void InformUser(string message, string caption) { _errors.Add(message); }
            public void Error(string message) { _errors.Add(message); }
        }

        public SupportToolTests()
        {
            Directory.CreateDirectory(dir);
            Services.StartupFolder = Helpers.Output("");
            Services.FileSystem = new FileSystem();
            Services.Communications = new RecordingCommunications(errors);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        string Write(string name, string text)
        {
            string path = Path.Combine(dir, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        internal static Suite Load(string file, string app = "")
        {
            return SuiteFinder.GetSuite(new SuiteFinderOptions { SuiteFile = file, AppName = app });
        }

        Suite WithReportFolders(Suite suite)
        {
            return WithReportFolders(suite, dir);
        }

        /// <summary>The report folders as ScheduleRunner makes them, in the given folder.</summary>
        internal static Suite WithReportFolders(Suite suite, string dir)
        {
            suite.WorkingFolder = Path.Combine(dir, "Report");
            suite.ImagesFolder = Path.Combine(suite.WorkingFolder, Branding.ReportImages);
            suite.FilesFolder = Path.Combine(suite.WorkingFolder, Branding.ReportFiles);
            suite.UserFilesFolder = Path.Combine(suite.WorkingFolder, Branding.ReportUserFiles);
            suite.HtmlFilesFolder = Path.Combine(suite.WorkingFolder, Branding.ReportHtmlFiles);
            foreach (var folder in new[] { suite.ImagesFolder, suite.FilesFolder, suite.UserFilesFolder, suite.HtmlFilesFolder })
                Directory.CreateDirectory(folder);
            return suite;
        }

        [Fact]
        public void TheCommandLineIsReadIntoItsParametersAndABadOneRefused()
        {
            var clp = new CommandLineParams();
            CommandLineParser.ParseArguments(clp, new[] { "/Suite=C:\\a b.Zalnofen", "/app=Agent", "/Silent", "/Verbose=false" });
            Assert.Equal("C:\\a b.Zalnofen", clp.Suite);
            Assert.Equal("Agent", clp.App);
            Assert.True(clp.Silent);
            Assert.False(clp.Verbose);

            Assert.ThrowsAny<Exception>(() => CommandLineParser.ParseArguments(clp, new[] { "Suite=x" }));
            Assert.ThrowsAny<Exception>(() => CommandLineParser.ParseArguments(clp, new[] { "/Color=red" }));
            Assert.ThrowsAny<Exception>(() => CommandLineParser.ParseArguments(clp, new[] { "/Silent=maybe" }));

            var start = new ProcessStartInfo("mono", "\"" + Helpers.Output("ZalnofenSupport.exe") + "\" /Bogus=1")
                { UseShellExecute = false, RedirectStandardOutput = true };
            using (var process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(60000));
                Assert.Equal(1, process.ExitCode);
                Assert.Contains("Invalid command line parameter(s)", output);
            }
        }

        [Fact]
        public void ComposeTakesTheCommandLineSuiteThenTheDefaultThenTheFolders()
        {
            string given = Write("given.Zalnofen", "<Suite/>");
            string byDefault = Write("default/default.Zalnofen", "<Suite/>");
            string searched = Write("search/sub/searched.Zalnofen", "<Suite/>");
            string inDefaultFolder = Write("folder/infolder.Zalnofen", "<Suite/>");
            var config = new AppConfiguration { DefaultSuite = byDefault, DefaultApplication = "Wizard", SearchFolder = Path.Combine(dir, "search"), DefaultFolder = Path.Combine(dir, "folder") };

            var options = SuiteFinderOptions.Compose(new CommandLineParams { Suite = given, App = "Agent" }, config);
            Assert.Equal(given, options.SuiteFile);
            Assert.Equal("Agent", options.AppName);
            Assert.Equal(config.DefaultFolder, options.RootFolder);

            options = SuiteFinderOptions.Compose(new CommandLineParams { App = "Agent" }, config);
            Assert.Equal(byDefault, options.SuiteFile);
            Assert.Equal("Wizard", options.AppName);

            config.DefaultSuite = Path.Combine(dir, "missing.Zalnofen");
            Assert.Equal(searched, SuiteFinderOptions.Compose(new CommandLineParams(), config).SuiteFile);
            config.SearchFolder = Path.Combine(dir, "nothing-here");
            Assert.Equal(inDefaultFolder, SuiteFinderOptions.Compose(new CommandLineParams(), config).SuiteFile);

            Assert.Equal("", SuiteFinderOptions.Compose(new CommandLineParams { Suite = Path.Combine(dir, "gone.Zalnofen") }, config).SuiteFile);
            Assert.Null(SuiteFinder.GetSuite(new SuiteFinderOptions()));
        }

        [Fact]
        public void TheShippedSuiteIsBuiltWithItsStepsApplicationsReportAndTransport()
        {
            Assert.Equal(new[] { "Zalnofen Agent", "Zalnofen Configuration Wizard" }, Load(Helpers.Output("Support.Zalnofen")).Applications.Select(a => a.Caption));
            Suite suite = Load(Helpers.Output("Support.Zalnofen"), "ZalnofenAgent");

            Assert.Equal(new[] { "Welcome", "Screenshot", "ErrorDetails", "Contacts", "Collect" }, suite.Steps.Select(s => s.Name));
            Assert.Equal("ZalnofenAgent", suite.SelectedApplication.Name);
            Assert.Equal(new[] { "User", "System" }, suite.Groups.Select(g => g.Name));
            Assert.Equal("640", suite.Options.Width());
            Assert.IsType<MapiTransport>(suite.Transport);
            Assert.Equal("support@localhost", suite.Transport.Options.GetGeneralOption("Recipient", "recipient"));
            var keys = new[] { TempDataKeys.ReportDetailsKey, TempDataKeys.ContactsKey, TempDataKeys.UserFilesKey, TempDataKeys.ScreenshotKey };
            foreach (string key in keys)
                suite.TempData[key] = new ReportTable(suite);
            var sources = suite.Groups[0].Pages[0].Sources;
            foreach (var source in sources)
                source.PrepareSource(suite);
            Assert.Equal(keys.Select(k => suite.TempData[k]), sources.Select(s => s.GetReportElements().Single()));
        }

        [Fact]
        public void TheReportIsGeneratedWithItsPagesFilesAndZip()
        {
            string logs = Path.Combine(dir, "logs");
            Write("logs/agent.log", "agent log");
            Write("logs/readme.txt", "not a log");
            string config = Write("app.config", "<configuration/>");
            string file = Write("suite.Zalnofen", $@"<Suite name='S' caption='Test suite'>
  <Report><Group name='G' caption='Group one'>
    <Page name='P' caption='Page one'>
      <File path='{logs}/*.log' caption='Logs' />
      <Temp name='Contacts' caption='Contact' />
      <Table caption='Values'><Option name='Key one' value='Value one' /></Table>
    </Page>
    <Page name='Q' caption='Page two'><Data name='Processes' caption='Processes' /></Page>
  </Group></Report>
  <Application name='A' caption='App'>
    <Report><Group name='G'><Page name='P'><Info path='{config}' caption='Settings' /></Page></Group></Report>
  </Application>
</Suite>");
            Suite suite = WithReportFolders(Load(file, "A"));
            var contacts = new ReportTable(suite);
            contacts.AddRow("E-mail", "user@example.com");
            suite.TempData[TempDataKeys.ContactsKey] = contacts;

            var generator = new ReportGenerator(suite);
            var worker = new BackgroundWorker { WorkerReportsProgress = true };
            var steps = new List<string>();
            worker.ProgressChanged += (s, e) => steps.Add((string)e.UserState);
            generator.Run(worker);

            Assert.Equal(generator.GetStepsCount(), steps.Count);
            Assert.Equal(Locale.Strings.CollectStepReady, steps.Last());
            string index = File.ReadAllText(Path.Combine(suite.WorkingFolder, "index.html"));
            Assert.Contains("<a href=\"report.html.files/page001.html\">Page one</a>", index);
            Assert.Contains("<a href=\"report.html.files/page002.html\">Page two</a>", index);
            string page = File.ReadAllText(Path.Combine(suite.HtmlFilesFolder, "page001.html"));
            Assert.Contains("<a href=\"..\\Files\\agent.log\">agent.log</a>", page);
            Assert.DoesNotContain("readme.txt", page);
            Assert.Contains("<td>E-mail</td><td>user@example.com</td>", page);
            Assert.Contains("<td>Key one</td><td>Value one</td>", page);
            Assert.Contains("<a href=\"..\\Files\\app.config\">app.config</a></td><td>16</td>", page);
            Assert.Contains("<th>Process</th>", File.ReadAllText(Path.Combine(suite.HtmlFilesFolder, "page002.html")));
            Assert.True(File.Exists(Path.Combine(suite.HtmlFilesFolder, "report.css")));
            Assert.Equal("agent log", File.ReadAllText(Path.Combine(suite.FilesFolder, "agent.log")));
            using (var zip = ZipFile.OpenRead(suite.ZipFile))
                Assert.Contains(zip.Entries, e => e.FullName.Replace('\\', '/') == "Files/agent.log");
        }

        [Fact]
        public void ACancelledRunStopsAfterTheStepItIsIn()
        {
            Suite suite = WithReportFolders(Load(Helpers.Output("Support.Zalnofen")));
            var worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            var steps = new List<string>();
            worker.ProgressChanged += (s, e) => steps.Add((string)e.UserState);
            worker.CancelAsync();
            new ReportGenerator(suite).Run(worker);

            Assert.Equal(new[] { Locale.Strings.CollectStepCopyTemplate }, steps);
            Assert.False(File.Exists(Path.Combine(suite.WorkingFolder, "index.html")));
            Assert.Equal("", suite.ZipFile);
        }

        [Fact]
        public void MapiTransportHandsTheReportToTheMailProgram()
        {
            Suite suite = Load(Helpers.Output("Support.Zalnofen"));
            suite.ZipFile = Write("report.zip", "zip");
            string outbox = Path.Combine(dir, "outbox");
            Directory.CreateDirectory(outbox);
            Assert.True(suite.Transport.CanSend(suite));

            Environment.SetEnvironmentVariable("MAPI_OUTBOX", outbox);
            try
            {
                suite.Transport.Send(suite, suite.ZipFile, "user@example.com", "Problem", "High", "42");
            }
            finally
            {
                Environment.SetEnvironmentVariable("MAPI_OUTBOX", null);
            }
            Assert.Empty(errors);
            string message = File.ReadAllText(Directory.GetFiles(outbox).Single());
            Assert.Contains("To: support@localhost <SMTP:support@localhost>", message);
            Assert.Contains("Subject: Zalnofen support report: Problem, High 42", message);
            Assert.Contains("Attachment: " + suite.ZipFile, message);
            Assert.Contains("E-mail: user@example.com", message);

            suite.Transport.Send(suite, suite.ZipFile, "user@example.com", "Problem", "High", "42");
            Assert.Equal(new[] { string.Format(Locale.Strings.MsgMAPISendError, 2) }, errors);
            suite.ZipFile = Path.Combine(dir, "none.zip");
            Assert.False(suite.Transport.CanSend(suite));
        }

        [Fact]
        public void PropertiesResolveFromTheObjectItsParentsAndTheGlobals()
        {
            var suite = new Suite();
            suite.AddProperty("root", "/data");
            var app = new ReportableObject { Parent = suite };
            app.AddProperty("name", "agent");
            ReportableObject.GlobalProperties["global.only"] = "G";
            try
            {
                Assert.Equal("/data/agent.log", Zalnofen.Core.Configuration.Property.PropertyResolver.ResolveValue(app, "${root}/${name}.log"));
                Assert.Equal("ab", Zalnofen.Core.Configuration.Property.PropertyResolver.ResolveValue(app, "a${unknown}b"));
                Assert.Equal("$5 and $", Zalnofen.Core.Configuration.Property.PropertyResolver.ResolveValue(app, "$5 and $"));
                Assert.Equal("x", Zalnofen.Core.Configuration.Property.PropertyResolver.ResolveValue(app, "x${root"));
                // Globals are reached through the root of the chain.
                Assert.Equal("G", Zalnofen.Core.Configuration.Property.PropertyResolver.ResolveValue(app, "${global.only}"));
            }
            finally
            {
                ReportableObject.GlobalProperties.Remove("global.only");
            }

            string file = Write("props.Zalnofen", @"<Suite name='S'>
  <Properties><Property name='base' value='${Zalnofen.this.folder}/logs' /><Property name='empty' value='' />
    <RegistryProperty name='noValue' key='HKEY_LOCAL_MACHINE\SOFTWARE\Zalnofen' /></Properties>
  <Schedule><Step name='Welcome'><Option name='Caption' value='${base}' /></Step></Schedule>
</Suite>");
            Suite loaded = Load(file);
            Assert.Equal(dir + "/logs", loaded.Steps[0].Options.Caption());
            Assert.Equal(file, loaded.GetPropertyValue("Zalnofen.this.file"));
            Assert.Null(loaded.GetPropertyValue("empty"));
            Assert.Null(loaded.GetPropertyValue("noValue"));
        }

        [Fact]
        public void ADuplicateApplicationReplacesTheFirst()
        {
            string file = Write("dup.Zalnofen", @"<Suite name='S'>
  <Application name='A' caption='First'><Report><Group name='G'><Page name='P' /></Group></Report></Application>
  <Application name='A' caption='Second'><Report><Group name='G'><Page name='P' /></Group></Report></Application>
  <Application name='B' caption='Last' />
</Suite>");
            Suite suite = Load(file, "B");
            Assert.Equal(new[] { "Second", "Last" }, suite.Applications.Select(a => a.Caption));
            Assert.Single(suite.Applications[0].Groups);
            Assert.Equal("Last", suite.SelectedApplication.Caption);
        }

        [Fact]
        public void PartialSuiteFilesOfTheSameSuiteAreMergedIn()
        {
            string file = Write("main/main.Zalnofen", @"<Suite name='S' partial='yes'>
  <Setup><Option name='SearchPath' value='${Zalnofen.this.folder}/parts' /></Setup>
  <Application name='A' caption='Main app' />
</Suite>");
            Write("main/parts/more.Zalnofen", @"<SuitePart name='S'>
  <Properties><Property name='added' value='yes' /></Properties>
  <Application name='B' caption='Part app' />
</SuitePart>");
            Write("main/parts/deeper/other.Zalnofen", @"<SuitePart name='Other'><Application name='C' caption='Other suite app' /></SuitePart>");

            Suite suite = Load(file);
            Assert.Equal(new[] { "Main app", "Part app" }, suite.Applications.Select(a => a.Caption));
            Assert.Equal("yes", suite.GetPropertyValue("added"));

            File.WriteAllText(file, File.ReadAllText(file).Replace("partial='yes'", "partial='Yes'"));
            Assert.Equal(new[] { "Main app" }, Load(file).Applications.Select(a => a.Caption));

            Write("broken.Zalnofen", "<Suite name='S'");
            Assert.Throws<Zalnofen.Core.Exceptions.ZalnofenExceptionBase>(() => Load(Path.Combine(dir, "broken.Zalnofen")));
        }

        [Fact]
        public void RegisteredFilesWithTheSameNameAreCopiedUnderNumberedNames()
        {
            Suite suite = WithReportFolders(new Suite());
            string first = Write("a/log.txt", "first");
            string second = Write("b/log.txt", "second");
            int one = suite.FilesRegistry.Register(first, FileType.File);
            int two = suite.FilesRegistry.Register(second, FileType.File);
            int missing = suite.FilesRegistry.Register(Path.Combine(dir, "none.txt"), FileType.Image);
            int image = suite.FilesRegistry.Register(first, FileType.Image);

            suite.FilesRegistry.CopyFiles(path => true);
            Assert.Equal("..\\Files\\log.txt", suite.FilesRegistry.GetFile(one).NewPath);
            Assert.Equal("..\\Files\\log001.txt", suite.FilesRegistry.GetFile(two).NewPath);
            Assert.Equal("second", File.ReadAllText(Path.Combine(suite.FilesFolder, "log001.txt")));
            Assert.False(suite.FilesRegistry.GetFile(missing).Valid);
            Assert.Equal("..\\Images\\log.txt", suite.FilesRegistry.GetFile(image).NewPath);
            Assert.Null(suite.FilesRegistry.GetFile(4));

            Suite stopped = WithReportFolders(new Suite());
            stopped.FilesRegistry.Register(first, FileType.File);
            stopped.FilesRegistry.CopyFiles(path => false);
            Assert.False(stopped.FilesRegistry.GetFile(0).Valid);
        }

        [Fact]
        public void ATranslationFileThatCantBeReadFallsBackOnTheBuiltInTexts()
        {
            var serializer = new FileSystem().XmlFileSerializer;
            Assert.Null(serializer.Load(Path.Combine(dir, "missing.xml"), typeof(Translation)));
            Assert.Null(serializer.Load(Write("broken.xml", "<Translation><MsgError>"), typeof(Translation)));
            var partial = (Translation)serializer.Load(Write("partial.xml", "<Translation><MsgError>Fehler</MsgError></Translation>"), typeof(Translation));
            Assert.Equal("Fehler", partial.MsgError);
            Assert.Equal(new Translation().ButtonNext, partial.ButtonNext);

            Assert.Equal(new Translation().ESuiteNotFound, Locale.Strings.ESuiteNotFound);
            Assert.Equal(Path.Combine(Helpers.Output("Resources"), "Template"), Locale.TemplateFolder);
        }
    }
}
