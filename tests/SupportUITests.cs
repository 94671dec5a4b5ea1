using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using Zalnofen.Core;
using Zalnofen.Core.Configuration;
using Zalnofen.Core.Execution;
using Zalnofen.Core.FileSystemWrap;
using Zalnofen.Core.Globalization;
using Zalnofen.Core.Utils;
using Zalnofen.UI.Controller;
using Zalnofen.UI.View;
using Zalnofen.UI.ViewModel;

namespace Security.Tests
{
    /// <summary>The report tool's wizard (Support.UI.dll) driven through MasterViewModel.</summary>
    public class SupportUITests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "supportui-" + Guid.NewGuid());
        readonly List<string> messages = new List<string>();
        readonly Suite suite;
        readonly MasterViewModel wizard;

        public SupportUITests()
        {
            Directory.CreateDirectory(dir);
            Services.StartupFolder = Helpers.Output("");
            Services.FileSystem = new FileSystem();
            Services.ViewManager = new ViewManager();
            Services.Communications = new SupportToolTests.RecordingCommunications(messages);
            suite = SupportToolTests.WithReportFolders(SupportToolTests.Load(Helpers.Output("Support.Zalnofen")), dir);
            var controllers = new List<IStepController> { new WelcomeController(), new ScreenshotController(), new ErrorDetailsController(), new ContactsController(), new CollectController() };
            for (int i = 0; i < controllers.Count; i++)
                controllers[i].Initialize(suite, suite.Steps[i].Options);
            wizard = new MasterViewModel(suite, controllers);
        }

        public void Dispose()
        {
            if (Directory.Exists(dir))
                Directory.Delete(dir, true);
        }

        static void Set(Control view, string name, string text) { Helpers.Find<Control>(view, name).Text = text; }

        /// <summary>Next, counting the refusals that it shows.</summary>
        Control Next(out int refusals)
        {
            Control view = null;
            refusals = Helpers.DismissingDialogs(() => view = wizard.GetNextView());
            return view;
        }

        Control Next()
        {
            int refusals;
            Control view = Next(out refusals);
            Assert.Equal(0, refusals);
            return view;
        }

        static void WaitForCollect()
        {
            for (int i = 0; i < 600 && Services.ViewManager.IsLocked; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
            Assert.False(Services.ViewManager.IsLocked);
        }

        Control ToDetails()
        {
            Next();
            Next();
            Control details = Next();
            Assert.IsType<ErrorDetailsView>(details);
            return details;
        }

        Control ToContacts()
        {
            Control details = ToDetails();
            ((ComboBox)Helpers.Find<Control>(details, "_severityComboBox")).SelectedIndex = 1;
            ((ComboBox)Helpers.Find<Control>(details, "_typeComboBox")).SelectedIndex = 2;
            Set(details, "_descriptionTextBox", "The menu does not open.");
            Control contacts = Next();
            Assert.IsType<ContactsView>(contacts);
            return contacts;
        }

        [Fact]
        public void ABadTicketNumberOrEmailAddressKeepsTheWizardOnItsStep()
        {
            Control details = ToDetails();
            ((CheckBox)Helpers.Find<Control>(details, "_newCheckBox")).Checked = false;
            Set(details, "_ticketTextBox", "012");
            int refusals;
            Assert.Same(details, Next(out refusals));
            Assert.Equal(1, refusals);
            Set(details, "_ticketTextBox", "12");
            Control contacts = Next();
            Assert.IsType<ContactsView>(contacts);

            Set(contacts, "_emailTextBox", "jane@");
            Assert.Same(contacts, Next(out refusals));
            Assert.Equal(1, refusals);
            Set(contacts, "_emailTextBox", "jane@example.info");
            Assert.IsType<CollectView>(Next());
            WaitForCollect();
        }

        [Fact]
        public void AReportThatCannotBeWrittenIsShownAsAnError()
        {
            Control contacts = ToContacts();
            Set(contacts, "_emailTextBox", "jane@example.com");
            Directory.Delete(suite.WorkingFolder, true);
            Assert.IsType<CollectView>(Next());
            WaitForCollect();
            Assert.Single(messages);
        }

        [Fact]
        public void TheStepsLeadToAFinishedReportAndBackIsBlockedAfterCollect()
        {
            Control contacts = ToContacts();
            Set(contacts, "_firstNameTextBox", "Jane");
            Set(contacts, "_emailTextBox", "jane@example.com");
            Set(contacts, "_fileTextBox", Helpers.Output("Support.Zalnofen"));

            Assert.IsType<CollectView>(Next());
            Assert.True(Services.ViewManager.IsLocked);
            Assert.False(wizard.HasPrevView());
            WaitForCollect();
            Assert.False(wizard.HasNextView());
            Assert.Null(wizard.GetPrevView());

            string details = File.ReadAllText(Path.Combine(suite.HtmlFilesFolder, "page001.html"));
            Assert.Contains("<td>Severity</td><td>High</td>", details);
            Assert.Contains("<td>Report type</td><td>Problem</td>", details);
            Assert.Contains("<td>First name</td><td>Jane</td>", details);
            Assert.Contains("<a href=\"..\\Files\\Support.Zalnofen\">", details);
            Assert.True(File.Exists(Path.Combine(suite.FilesFolder, "Support.Zalnofen")));
            Assert.True(File.Exists(suite.ZipFile));
            Assert.Empty(messages);
        }

        [Fact]
        public void CancelKeepsWhatTheStepHoldsAndRemovesTheReport()
        {
            Control contacts = ToContacts();
            Set(contacts, "_emailTextBox", "jane@example.com");
            wizard.Cancel();
            Assert.True(suite.TempData.ContainsKey(TempDataKeys.ContactsKey));
            Assert.False(Directory.Exists(suite.WorkingFolder));
            Assert.Empty(messages);
        }

        [Fact]
        public void TheViewModelsStoreWhatTheViewsHandThem()
        {
            var details = new ErrorDetailsViewModel(suite, new Options(null));
            details.StoreData("Zalnofen Agent", 0, 2, "text", "12");
            string html = suite.TempData[TempDataKeys.ReportDetailsKey].GetHtml();
            Assert.Contains("<td>Severity</td><td>Urgent</td>", html);
            Assert.Contains("<td>Report type</td><td>Problem</td>", html);
            Assert.Equal("Zalnofen Agent", suite.SelectedApplication.Caption);
            details.StoreData("Zalnofen Agent", -1, 3, "text", "12");
            html = suite.TempData[TempDataKeys.ReportDetailsKey].GetHtml();
            Assert.Contains("<td>Severity</td><td></td>", html);
            Assert.Contains("<td>Report type</td><td></td>", html);

            var screenshot = new ScreenshotViewModel(suite, new Options(null));
            using (screenshot.TakeScreenshot(Screen.PrimaryScreen)) { }
            string image = Path.Combine(suite.ImagesFolder, "Screenshot.png");
            Assert.True(File.Exists(image));
            Assert.Contains("Screenshot.png", suite.TempData[TempDataKeys.ScreenshotKey].GetHtml());
            screenshot.RemoveScreenshot();
            Assert.False(File.Exists(image));
            Assert.False(suite.TempData.ContainsKey(TempDataKeys.ScreenshotKey));
            Assert.Empty(messages);
        }
    }
}
