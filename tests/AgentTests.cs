using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using ZalnofenAgent;

namespace Security.Tests
{
    /// <summary>The tray agent: its menu, the proximity re-sync and the OTP profiles in SQLite.</summary>
    public class AgentTests : IDisposable
    {
        readonly string config = Path.Combine(Path.GetTempPath(), "agent-" + Guid.NewGuid());

        public AgentTests()
        {
            // The database lives under the user's application data, which Mono takes from XDG_CONFIG_HOME.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Zalnofen", false);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Zalnofen", false);
            if (Directory.Exists(config))
                Directory.Delete(config, true);
        }

        static void Set(string key, string name, object value)
        {
            using (var k = Registry.LocalMachine.CreateSubKey(key))
                k.SetValue(name, value);
        }

        static ToolStripMenuItem Item(ContextMenuStrip menu, string text)
        {
            return menu.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
        }

        static ToolStripMenuItem SubItem(ContextMenuStrip menu, string parent, string text)
        {
            return Item(menu, parent).DropDownItems.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
        }

        static bool[] Sections(ContextMenuStrip menu)
        {
            return new[] { "Administration", "Proximity Lock", "Safe Mode", "OTP" }.Select(t => Item(menu, t).Enabled).ToArray();
        }

        static void MakeDatabase()
        {
            Assert.Equal(1, Helpers.DismissingDialogs(SQLiteHandler.createDatabaseAndTables));
            Assert.True(SQLiteHandler.verifyDatabaseSchema());
        }

        [Fact]
        public void TheMenuSectionsFollowTheWizardFlagAndTheTypeOfSecurity()
        {
            ContextMenuStrip menu = null;
            Assert.Equal(1, Helpers.DismissingDialogs(() => menu = new ContextMenus().Create()));
            Assert.Equal(new[] { false, false, false, false }, Sections(menu));
            Assert.True(Item(menu, "Inviolate").Enabled);

            Set(@"SOFTWARE\Zalnofen\Wizard", "Completed", 1);
            Set(@"SOFTWARE\Zalnofen\TypeOfSecurity", "Type", "Workstation");
            Assert.Equal(new[] { true, true, true, false }, Sections(new ContextMenus().Create()));
            Set(@"SOFTWARE\Zalnofen\TypeOfSecurity", "Type", "website");
            Assert.Equal(new[] { false, false, false, true }, Sections(new ContextMenus().Create()));
            Set(@"SOFTWARE\Zalnofen\TypeOfSecurity", "Type", "Both");
            Assert.Equal(new[] { true, true, true, true }, Sections(new ContextMenus().Create()));
            Set(@"SOFTWARE\Zalnofen\TypeOfSecurity", "Type", "Other");
            Assert.Equal(new[] { false, false, false, false }, Sections(new ContextMenus().Create()));
        }

        /// <summary>Clicks Proximity Lock; ProximityLocker, once started, is ended with the given value stored.</summary>
        static bool ProximityLockAfter(ContextMenuStrip menu, int locking)
        {
            var applet = new Thread(() =>
            {
                for (int i = 0; i < 600; i++, Thread.Sleep(100))
                {
                    Process locker = Process.GetProcesses().FirstOrDefault(p => File.Exists("/proc/" + p.Id + "/cmdline")
                        && File.ReadAllText("/proc/" + p.Id + "/cmdline").Contains("ProximityLocker.exe"));
                    if (locker == null)
                        continue;
                    Set(ContextMenus.PROXIMITY_KEY, "Locking", locking);
                    locker.Kill();
                    return;
                }
            });
            applet.Start();
            Item(menu, "Proximity Lock").PerformClick();
            applet.Join();
            return Item(menu, "Proximity Lock").Checked;
        }

        [Fact]
        public void TheProximityLockCheckFollowsTheRegistryAfterProximityLocker()
        {
            Set(@"SOFTWARE\Zalnofen\Wizard", "Completed", 1);
            Set(@"SOFTWARE\Zalnofen\TypeOfSecurity", "Type", "Both");
            Set(ContextMenus.PROXIMITY_KEY, "Locking", 1);
            ContextMenuStrip menu = new ContextMenus().Create();
            Assert.True(Item(menu, "Proximity Lock").Checked);

            Assert.False(ProximityLockAfter(menu, 0));
            Assert.True(ProximityLockAfter(menu, 1));
            Set(ContextMenus.PROXIMITY_KEY, "Locking", "1");
            Assert.False(new ContextMenus().Create().Items.OfType<ToolStripMenuItem>().Single(i => i.Text == "Proximity Lock").Checked);
        }

        [Fact]
        public void CheckedProfilesAreDeletedAndAProfileGoesWithItsLastDevice()
        {
            MakeDatabase();
            Assert.True(SQLiteHandler.addOTPDeviceEntry("alice", "phone", "JBSWY3DPEHPK3PXP", "0", "HOTP"));
            Assert.True(SQLiteHandler.addOTPDeviceEntry("alice", "tablet", "JBSWY3DPEHPK3PXP", "0", "HOTP"));
            Assert.True(SQLiteHandler.addOTPDeviceEntry("bob", "watch", "JBSWY3DPEHPK3PXP", "0", "TOTP"));
            Assert.False(SQLiteHandler.addOTPDeviceEntry("bob", "watch", "JBSWY3DPEHPK3PXP", "0", "TOTP"));

            var form = new FormDeleteProfiles(SQLiteHandler.getProfileNames());
            form.Show();
            var list = Helpers.Find<CheckedListBox>(form, "profilesListBox");
            Assert.Equal(new[] { "alice/phone", "alice/tablet", "bob/watch" }, list.Items.Cast<string>());
            list.SetItemChecked(0, true);
            list.SetItemChecked(2, true);
            Helpers.Click(form, "deleteButton");
            Assert.Equal(new[] { "alice/tablet" }, list.Items.Cast<string>());
            Assert.Equal(new[] { "alice/tablet" }, SQLiteHandler.getProfileNames());
            Assert.True(SQLiteHandler.checkIfOTPProfileExist("alice"));
            Assert.False(SQLiteHandler.checkIfOTPProfileExist("bob"));

            File.Delete(SQLiteHandler.DataBaseFile);
            list.SetItemChecked(0, true);
            Assert.Equal(1, Helpers.DismissingDialogs(() => Helpers.Click(form, "deleteButton")));
            Assert.Single(list.Items);
            form.Close();
        }

        [Fact]
        public void DeleteProfilesSaysWhenThereIsNoDatabaseOrNoProfile()
        {
            Set(@"SOFTWARE\Zalnofen\Wizard", "Completed", 1);
            Set(@"SOFTWARE\Zalnofen\TypeOfSecurity", "Type", "Website");
            ToolStripMenuItem delete = SubItem(new ContextMenus().Create(), "OTP", "Delete Profile(s)");
            Assert.Equal(1, Helpers.DismissingDialogs(delete.PerformClick));
            Assert.Equal("Could not find Zalnofen database file.", SQLiteHandler.LastError);

            // With a database and no profile, the box says so and no error is left.
            MakeDatabase();
            Assert.Equal(1, Helpers.DismissingDialogs(delete.PerformClick));
            Assert.True(SQLiteHandler.NoLastError);
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is FormDeleteProfiles);
        }

        [Fact]
        public void CreateAccountOnServerHandsTheSignUpAddressToTheBrowser()
        {
            Directory.CreateDirectory(config);
            string opened = Path.Combine(config, "opened.txt"), xdgOpen = Path.Combine(config, "xdg-open");
            File.WriteAllText(xdgOpen, "#!/bin/sh\necho \"$1\" > " + opened + "\n");
            Process.Start("chmod", "+x " + xdgOpen).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            Environment.SetEnvironmentVariable("PATH", config + ":" + path);
            Set(@"SOFTWARE\Zalnofen\Wizard", "Completed", 1);
            Set(@"SOFTWARE\Zalnofen\TypeOfSecurity", "Type", "Website");
            try
            {
                Assert.Equal(0, Helpers.DismissingDialogs(SubItem(new ContextMenus().Create(), "OTP", "Create Account on Server").PerformClick));
                for (int i = 0; i < 100 && !File.Exists(opened); i++)
                    Thread.Sleep(100);
                Assert.Equal("https://otp-server.example/hotp/account-request.php\n", File.ReadAllText(opened));
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void TheSchemaIsVerifiedAndErrorsAreKeptInLastError()
        {
            Assert.False(SQLiteHandler.verifyDatabaseSchema());
            Assert.Equal("Could not find Zalnofen database file.", SQLiteHandler.LastError);
            Assert.False(SQLiteHandler.deleteOneOTPDevice("", "phone"));
            Assert.Contains("existingUserName cannot be null or empty", SQLiteHandler.LastError);

            Assert.True(SQLiteHandler.createNewDatabase());
            Assert.True(SQLiteHandler.createTables(new[] { "CREATE TABLE OTPProfiles (otp_profile_id INTEGER PRIMARY KEY AUTOINCREMENT, user_name TEXT NOT NULL UNIQUE)" }));
            Assert.False(SQLiteHandler.verifyDatabaseSchema());
            Assert.Equal("Database invalid. Required tables not found in database.", SQLiteHandler.LastError);

            Assert.True(SQLiteHandler.createTables(new[] {
                "CREATE TABLE OTPDevices (device_id INTEGER PRIMARY KEY, otp_profile_id INTEGER, device_name TEXT, b32key TEXT, counter TEXT)",
                "CREATE TABLE InviolateProfiles (inviolate_profile_id INTEGER PRIMARY KEY, user_name TEXT, credential_uid TEXT, ms_time TEXT)",
                "CREATE TABLE InviolateRecords (record_id INTEGER PRIMARY KEY)" }));
            Assert.False(SQLiteHandler.verifyDatabaseSchema());
            Assert.Equal("Database invalid. Required columns not found in corresponding table.", SQLiteHandler.LastError);
            Assert.False(SQLiteHandler.createTables(new[] { " " }));
            Assert.StartsWith("Illegal query", SQLiteHandler.LastError);
        }
    }
}
