extern alias wizard;

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using wizard::TestWizard;
using Wizard.UI;
using CredProviderManager = wizard::Registration.CredProviderManager;
using OperationMode = wizard::Registration.OperationMode;

namespace Security.Tests
{
    /// <summary>The configuration wizard (ZalnofenConfigWizard.exe).</summary>
    public class WizardTests : IDisposable
    {
        const string User = "securitytests";
        readonly string dir = Path.Combine(Path.GetTempPath(), "wizard-" + Guid.NewGuid());
        readonly string services, applets;

        public WizardTests()
        {
            Directory.CreateDirectory(dir);
            services = Path.Combine(dir, "services.txt");
            applets = Path.Combine(dir, "applets.log");
            File.WriteAllLines(services, new[] { "Zalnofen Running", "ZalnofenGina Running" });
            File.WriteAllText(Path.Combine(dir, "accounts.txt"), User + ":windows password\n");
            Environment.SetEnvironmentVariable("ZALNOFEN_SERVICES", services);
            Environment.SetEnvironmentVariable("ZALNOFEN_ACCOUNTS", Path.Combine(dir, "accounts.txt"));
            Environment.SetEnvironmentVariable("APPLET_LOG", applets);
            // The programs that ProgressPage starts and that are not in the suite.
            foreach (string absent in new[] { @"BluetoothService/ZalnofenService.exe", @"BluetoothService/ZalnofenLocker.exe", "ZalnofenGina.Service.ServiceHost.exe" })
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Helpers.Output(absent)));
                File.Copy(Helpers.Output("Applet.exe"), Helpers.Output(absent), true);
            }
            CleanRegistry();
        }

        public void Dispose()
        {
            foreach (Process agent in Process.GetProcesses().Where(p => File.Exists("/proc/" + p.Id + "/cmdline")
                && File.ReadAllText("/proc/" + p.Id + "/cmdline").Contains("ZalnofenAgent.exe")))
                agent.Kill();
            foreach (string name in new[] { "ZALNOFEN_SERVICES", "ZALNOFEN_ACCOUNTS", "APPLET_LOG" })
                Environment.SetEnvironmentVariable(name, null);
            CleanRegistry();
            Directory.Delete(dir, true);
        }

        static void CleanRegistry()
        {
            var manager = CredProviderManager.GetManager();
            manager.CpInfo.OpMode = OperationMode.UNINSTALL;
            manager.ExecuteDefaultAction();
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Zalnofen", false);
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\ZalnofenGINA", false);
            Registry.ClassesRoot.DeleteSubKeyTree(".tap", false);
        }

        static object Value(string key, string name)
        {
            using (var k = Registry.LocalMachine.OpenSubKey(key))
                return k == null ? null : k.GetValue(name);
        }

        static CreateUserContext Context(string typeOfSecurity)
        {
            return new CreateUserContext
            {
                UserName = User, TypeofSecurity = typeOfSecurity,
                BluetoothDeviceAddress = "00:11:22:33:44:55", BluetoothDeviceName = "Phone",
                EmergencyQuestion1 = "Pet?", EmergencyQuestion2 = "Town?", EmergencyQuestion3 = "Colour?",
                EmergencyAnswer1 = "Rex", EmergencyAnswer2 = "Oslo", EmergencyAnswer3 = "Blue",
                MyPhotoFileName = "/tmp/photo.png", LocalAdminOption = "True"
            };
        }

        static InternalWizardPage Active(WizardSheet sheet)
        {
            return sheet.Pages.Single(p => p.Parent != null && p.Visible);
        }

        static bool NextEnabled(WizardSheet sheet)
        {
            return Helpers.Find<Button>(sheet, "nextButton").Enabled;
        }

        /// <summary>
        /// Runs ProgressPage, with controls that refuse a call from another thread, until it moves on
        /// to CompletePage or offers Back after a failure; returns how many boxes it showed.
        /// </summary>
        static int Progress(CreateUserContext context, Type ending = null)
        {
            var sheet = new WizardSheet();
            sheet.Pages.Add(new InternalWizardPage());
            sheet.Pages.Add(new ProgressPage(context));
            sheet.Pages.Add(new CompletePage(context));
            sheet.Show();
            Control.CheckForIllegalCrossThreadCalls = true;
            try
            {
                int boxes = Helpers.DismissingDialogs(() =>
                {
                    sheet.PressButton(WizardButtons.Next);
                    for (int i = 0; i < 1800 && !(Active(sheet) is CompletePage) && !Helpers.Find<Button>(sheet, "backButton").Enabled; i++)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(50);
                    }
                });
                Assert.IsType(ending ?? typeof(CompletePage), Active(sheet));
                Assert.Equal(Cursors.Default, Active(sheet).Cursor);
                return boxes;
            }
            finally
            {
                Control.CheckForIllegalCrossThreadCalls = false;
                sheet.Close();
            }
        }

        [Fact]
        public void TheWebsitePathRegistersTheDeviceAndTheTypeAndRemovesTheCredentialProvider()
        {
            var manager = CredProviderManager.GetManager();
            manager.CpInfo.OpMode = OperationMode.INSTALL;
            manager.ExecuteDefaultAction();

            Progress(Context("Website"));

            string profile = @"SOFTWARE\Zalnofen\ZalnofenService\Profiles\" + User;
            Assert.Equal("00:11:22:33:44:55", Value(profile, "DeviceAddr"));
            Assert.Equal("Phone", Value(profile, "DeviceName"));
            Assert.Equal("Website", Value(@"SOFTWARE\Zalnofen\TypeOfSecurity", "Type"));
            Assert.Equal(1, Value(@"SOFTWARE\Zalnofen\Wizard", "Completed"));
            Assert.False(CredProviderManager.GetManager().Registered());
            Assert.Null(Value(@"Software\Zalnofen\Profiles\" + User, "a1"));
            Assert.Equal(new[] { "Zalnofen Stopped", "ZalnofenGina Running" }, File.ReadAllLines(services));
            Assert.Contains("ZalnofenService.exe --start", File.ReadAllLines(applets));
        }

        [Fact]
        public void TheWorkstationPathWritesEverythingTheAgentAndTheLoginRead()
        {
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Zalnofen\Proximity"))
                key.SetValue("Locking", 1, RegistryValueKind.DWord);

            Progress(Context("Workstation"));

            string answers = @"Software\Zalnofen\Profiles\" + User;
            Assert.Equal("Pet?", Value(answers, "q1"));
            Assert.Equal(EncryptDecrypt.EncryptString("Rex", "rexosloblue"), Value(answers, "a1"));
            Assert.Equal("Phone", Value(@"SOFTWARE\Zalnofen\ZalnofenService\Profiles\" + User, "DeviceName"));
            // No emergency password is stored unless the wizard's configuration sets one.
            Assert.Null(Value(@"SOFTWARE\Zalnofen\ZalnofenService\Profiles\" + User, "EmergencyPass"));
            Assert.Equal("/tmp/photo.png", Value(@"SOFTWARE\ZalnofenGINA", "TileImage"));
            Assert.Equal("True", Value(@"SOFTWARE\ZalnofenGINA", "LocalAdminFallback"));
            Assert.Equal("Workstation", Value(@"SOFTWARE\Zalnofen\TypeOfSecurity", "Type"));
            Assert.Equal(1, Value(@"SOFTWARE\Zalnofen\Proximity", "Locking"));
            Assert.Equal(1, Value(@"SOFTWARE\Zalnofen\Wizard", "Completed"));
            var manager = CredProviderManager.GetManager();
            Assert.True(manager.Registered() && manager.Enabled());
            using (var tap = Registry.ClassesRoot.OpenSubKey(".tap"))
                Assert.Equal("ZalnofenQRCodeReader", tap.GetValue(""));
            Assert.Equal(new[] { "Zalnofen Stopped", "ZalnofenGina Stopped" }, File.ReadAllLines(services));
            Assert.Equal(new[] { "ZalnofenService.exe --start", "ZalnofenGina.Service.ServiceHost.exe --start", "ZalnofenLocker.exe" }, File.ReadAllLines(applets));
        }

        [Fact]
        public void AFailedStepKeepsTheWizardOnTheProgressPageAndRestoresProximityLocking()
        {
            using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Zalnofen\Proximity"))
                key.SetValue("Locking", 1, RegistryValueKind.DWord);
            CreateUserContext context = Context("Workstation");
            context.BluetoothDeviceName = null;
            Assert.Equal(1, Progress(context, typeof(ProgressPage)));
            Assert.Equal(1, Value(@"SOFTWARE\Zalnofen\Proximity", "Locking"));
            Assert.Null(Value(@"SOFTWARE\Zalnofen\Wizard", "Completed"));

            // The service's program is missing, so starting it throws.
            File.Delete(Helpers.Output(@"BluetoothService/ZalnofenService.exe"));
            Assert.Equal(1, Progress(Context("Website"), typeof(ProgressPage)));
            Assert.Null(Value(@"SOFTWARE\Zalnofen\Wizard", "Completed"));
        }

        [Fact]
        public void StopAndDisableStopsTheServiceAndSaysWhenItCannot()
        {
            using (var controller = new ServiceAndCPController())
            {
                controller.Show();
                Assert.Equal("Running", Helpers.Find<TextBox>(controller, "serviceStatusTB").Text);
                Helpers.Click(controller, "stopAndDisableButton");
                Assert.Equal("ZalnofenGina Stopped", File.ReadAllLines(services)[1]);
            }
            File.WriteAllLines(services, new[] { "ZalnofenGina Running" });
            using (var controller = new ServiceAndCPController())
            {
                controller.Show();
                File.WriteAllLines(services, new[] { "Zalnofen Running" });
                Assert.Equal(1, Helpers.DismissingDialogs(() => Helpers.Click(controller, "stopAndDisableButton")));
            }
        }

        [Fact]
        public void ThePairingWizardIsFoundPastAFolderThatCannotBeRead()
        {
            Assert.True(Helpers.SearchPastAnUnreadableFolder(dir, typeof(PairBTKeyDevicePage)));
        }

        static object[] Plugins()
        {
            string[] names = { "IPluginAuthentication_Order", "IPluginAuthenticationGateway_Order", "12FA152D-A2E3-4C8D-9535-5DCD49DFCB6D", "350047a0-2d0b-4e24-9f99-16cd18d6b142", "0F52390B-C781-43AE-BD62-553C77FA4CF7" };
            return names.Select(n => Value(@"SOFTWARE\ZalnofenGINA", n)).Select(v => v is string[] ? string.Join(",", (string[])v) : v).ToArray();
        }

        [Fact]
        public void EachPluginChoiceIsWrittenToTheSettings()
        {
            var context = new CreateUserContext();
            var sheet = new WizardSheet();
            var page = new SelectPluginPage(context);
            sheet.Pages.Add(page);
            sheet.Pages.Add(new LocalAdminFallbackPage(context));
            sheet.Show();
            sheet.PressButton(WizardButtons.Next);
            Assert.Equal("LocalMachinePlugin", context.PluginSelected);
            Assert.Equal(new object[] { "12FA152D-A2E3-4C8D-9535-5DCD49DFCB6D", "12FA152D-A2E3-4C8D-9535-5DCD49DFCB6D", 10, 0, 0 }, Plugins());

            // Custom settings, then default settings again.
            sheet.PressButton(WizardButtons.Back);
            Helpers.DismissingDialogs(() => Helpers.Find<CheckBox>(page, "useCustCheckBox").Checked = true, dialog => Helpers.Click(dialog, "okButton"));
            Assert.Equal("Custom Settings", context.LocalMachineOption);
            Helpers.Find<CheckBox>(page, "useDefCheckBox").Checked = true;
            Assert.Equal("Default Settings", context.LocalMachineOption);

            sheet.PressButton(WizardButtons.Back);
            Assert.Equal(1, Helpers.DismissingDialogs(() => Helpers.Find<CheckBox>(page, "radiusCheckBox").Checked = true, dialog =>
            {
                Helpers.Find<TextBox>(dialog, "serverTextBox").Text = "radius.localhost";
                Helpers.Find<TextBox>(dialog, "secretTextBox").Text = "secret";
                Helpers.Click(dialog, "okButton");
            }));
            Assert.Equal("Yes", context.RadiusPluginOption);
            Assert.Equal("radius.localhost", Value(@"SOFTWARE\ZalnofenGINA\Plugins\350047a0-2d0b-4e24-9f99-16cd18d6b142", "Server"));
            sheet.PressButton(WizardButtons.Next);
            Assert.Equal("RADIUSPlugin", context.PluginSelected);
            Assert.Equal(new object[] { "350047a0-2d0b-4e24-9f99-16cd18d6b142", "", 0, 2, 0 }, Plugins());

            sheet.PressButton(WizardButtons.Back);
            Helpers.DismissingDialogs(() => Helpers.Find<CheckBox>(page, "ldapCheckBox").Checked = true, dialog => Helpers.Click(dialog, "okButton"));
            Assert.False(Helpers.Find<CheckBox>(page, "radiusCheckBox").Checked);
            sheet.PressButton(WizardButtons.Next);
            Assert.Equal("LDAPPlugin", context.PluginSelected);
            Assert.Equal(new object[] { "0F52390B-C781-43AE-BD62-553C77FA4CF7,12FA152D-A2E3-4C8D-9535-5DCD49DFCB6D", "12FA152D-A2E3-4C8D-9535-5DCD49DFCB6D", 10, 0, 2 }, Plugins());

            // A cancelled dialog leaves its plugin unchosen and nothing to go on with.
            sheet.PressButton(WizardButtons.Back);
            Helpers.DismissingDialogs(() => Helpers.Find<CheckBox>(page, "radiusCheckBox").Checked = true, dialog => Helpers.Click(dialog, "cancelButton"));
            Assert.Equal("No", context.RadiusPluginOption);
            Assert.False(NextEnabled(sheet));
            sheet.Close();
        }

        [Fact]
        public void TheCredentialProviderIsInstalledEnabledDisabledAndUninstalled()
        {
            var manager = CredProviderManager.GetManager();
            manager.CpInfo.OpMode = OperationMode.DISABLE;
            manager.ExecuteDefaultAction();
            Assert.False(manager.Registered());
            foreach (var step in new[] { OperationMode.INSTALL, OperationMode.ENABLE })
            {
                manager.CpInfo.OpMode = step;
                manager.ExecuteDefaultAction();
            }
            Assert.True(manager.Registered() && manager.Enabled());
            manager.CpInfo.OpMode = OperationMode.DISABLE;
            manager.ExecuteDefaultAction();
            Assert.True(manager.Registered());
            Assert.False(manager.Enabled());
            manager.CpInfo.OpMode = OperationMode.UNINSTALL;
            manager.ExecuteDefaultAction();
            Assert.False(manager.Registered() || manager.Enabled());
        }

        [Fact]
        public void NextIsOfferedOnlyForACompletePageAndTheWebsitePathSkipsToTheSummary()
        {
            var context = new CreateUserContext();
            var sheet = new CreateUserWizard(context);
            sheet.Show();
            sheet.PressButton(WizardButtons.Next);
            var userName = Helpers.Find<TextBox>(Active(sheet), "userNameTextBox");
            userName.Text = "";
            Assert.False(NextEnabled(sheet));
            userName.Text = User;
            Assert.True(NextEnabled(sheet));
            sheet.PressButton(WizardButtons.Next);
            Assert.False(NextEnabled(sheet));
            Helpers.Find<RadioButton>(Active(sheet), "workstationRadioButton").Checked = true;
            sheet.PressButton(WizardButtons.Next);
            sheet.PressButton(WizardButtons.Next);
            Assert.IsType<ConfigureBTKeyDevicePage>(Active(sheet));
            Assert.False(NextEnabled(sheet));

            context.BluetoothDeviceAddress = "00:11:22:33:44:55";
            sheet.PressButton(WizardButtons.Back);
            sheet.PressButton(WizardButtons.Next);
            sheet.PressButton(WizardButtons.Next);
            Assert.IsType<SetEmergencyPasswordPage>(Active(sheet));
            Helpers.Find<TextBox>(Active(sheet), "question1TextBox").Text = "Pet?";
            Assert.False(NextEnabled(sheet));

            context.TypeofSecurity = "Website";
            sheet.PressButton(WizardButtons.Back);
            sheet.PressButton(WizardButtons.Next);
            Assert.IsType<SummaryPage>(Active(sheet));
            sheet.PressButton(WizardButtons.Back);
            Assert.IsType<ConfigureBTKeyDevicePage>(Active(sheet));

            sheet.PressButton(WizardButtons.Next);
            sheet.PressButton(WizardButtons.Next);
            Assert.IsType<AuthenticateUserPage>(Active(sheet));
            var password = Helpers.Find<TextBox>(Active(sheet), "passwordTextBox");
            password.Text = "wrong";
            Assert.Equal(1, Helpers.DismissingDialogs(() => sheet.PressButton(WizardButtons.Next)));
            Assert.IsType<AuthenticateUserPage>(Active(sheet));
            Assert.Equal(User, context.UserName);

            // The buttons stand side by side inside the window, and Cancel closes it.
            Button[] buttons = new[] { "backButton", "nextButton", "finishButton", "cancelButton" }.Select(n => Helpers.Find<Button>(sheet, n)).ToArray();
            Assert.All(buttons.Skip(1).Zip(buttons, (right, left) => right.Left - left.Right), gap => Assert.True(gap >= 0));
            Assert.True(buttons[3].Right <= sheet.ClientSize.Width);
            Helpers.Click(sheet, "cancelButton");
            Assert.True(sheet.IsDisposed);
        }
    }
}
