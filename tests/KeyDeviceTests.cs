extern alias devconfig;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using ZalnofenAgent.inviolate;

namespace Security.Tests
{
    /// <summary>The Bluetooth discovery dialog and the key-device configuration program.</summary>
    public class KeyDeviceTests : IDisposable
    {
        readonly string devices = Path.Combine(Path.GetTempPath(), "devices-" + Guid.NewGuid() + ".txt");
        readonly string profile = @"SOFTWARE\Zalnofen\ZalnofenService\Profiles\" + Environment.UserName;
        readonly object[] saved;

        public KeyDeviceTests()
        {
            File.WriteAllLines(devices, new[] {
                "radio 00:1A:7D:DA:71:13 Desk radio",
                "device 00:11:22:33:44:55 yes Jane's phone",
                "device 66:77:88:99:AA:BB no Headset",
                "device 0C:0D:0E:0F:10:11 yes Watch" });
            Environment.SetEnvironmentVariable("WCL_DEVICES", devices);
            using (var key = Registry.LocalMachine.CreateSubKey(profile))
            {
                saved = new[] { "DeviceAddr", "DeviceName", "EmergencyPass" }.Select(n => key.GetValue(n)).ToArray();
                key.SetValue("EmergencyPass", "kept");
            }
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("WCL_DEVICES", null);
            File.Delete(devices);
            using (var key = Registry.LocalMachine.CreateSubKey(profile))
            {
                string[] names = { "DeviceAddr", "DeviceName", "EmergencyPass" };
                for (int i = 0; i < names.Length; i++)
                {
                    if (saved[i] == null)
                        key.DeleteValue(names[i], false);
                    else
                        key.SetValue(names[i], saved[i]);
                }
            }
        }

        static ListView List(Form form, string name) { return Helpers.Find<ListView>(form, name); }

        /// <summary>Selects the radio, discovers, and selects the device at index (none when -1).</summary>
        static void Discover(Form dialog, int device)
        {
            List(dialog, "lvRadios").Items[0].Selected = true;
            Helpers.Click(dialog, "discoverButton");
            if (device >= 0)
                List(dialog, "lvDevices").Items[device].Selected = true;
        }

        [Fact]
        public void DiscoveryListsOnlyPairedDevicesAndHandsBackTheChosenOne()
        {
            var dialog = new DiscoverDevicesForm();
            dialog.Show();
            Assert.Equal("Desk radio", List(dialog, "lvRadios").Items[0].SubItems[4].Text);
            Discover(dialog, 1);
            Assert.Equal(new[] { "00:11:22:33:44:55", "0C:0D:0E:0F:10:11" }, List(dialog, "lvDevices").Items.Cast<ListViewItem>().Select(i => i.Text));
            Helpers.Click(dialog, "okButton");
            Assert.Equal("0C:0D:0E:0F:10:11", dialog.GetDeviceAddress());
            Assert.Equal("Watch", dialog.GetDeviceName());
            dialog.Close();
        }

        [Fact]
        public void ConfigureFormSavesTheChosenDeviceForTheUser()
        {
            var form = new devconfig::ZalnofenConfig.ConfigureForm();
            form.Show();
            int dialogs = Helpers.DismissingDialogs(() => Helpers.Click(form, "selectButton"), dialog =>
            {
                Discover(dialog, 0);
                Helpers.Click(dialog, "okButton");
            });
            Assert.Equal(1, dialogs);
            Helpers.Click(form, "saveButton");
            Assert.Equal("Zalnofen Device Configuration - Refreshed", form.Text);
            form.Close();

            using (var key = Registry.LocalMachine.OpenSubKey(profile))
            {
                Assert.Equal("00:11:22:33:44:55", key.GetValue("DeviceAddr"));
                Assert.Equal("Jane's phone", key.GetValue("DeviceName"));
                Assert.Equal("kept", key.GetValue("EmergencyPass"));
            }
            form = new devconfig::ZalnofenConfig.ConfigureForm();
            Assert.Equal("Zalnofen Device Configuration - Paired", form.Text);
            Assert.Equal("00:11:22:33:44:55", Helpers.Find<Label>(form, "addressValueLabel").Text);
            form.Dispose();
        }

        [Fact]
        public void NothingIsChosenWithoutASelectionAndAnUnreadablePairingIsLeftOut()
        {
            File.AppendAllText(devices, "device 12:34:56:78:9A:BC ? Unknown pairing\n");
            var dialog = new DiscoverDevicesForm();
            dialog.Show();
            Assert.Equal(1, Helpers.DismissingDialogs(() => Discover(dialog, -1)));
            Assert.Equal(2, List(dialog, "lvDevices").Items.Count);
            Assert.False(Helpers.Find<Button>(dialog, "okButton").Enabled);
            Helpers.Click(dialog, "okButton");
            Assert.Equal("", dialog.GetDeviceAddress());
            dialog.Close();

            var form = new devconfig::ZalnofenConfig.ConfigureForm();
            form.Show();
            Helpers.DismissingDialogs(() => Helpers.Click(form, "selectButton"), d => Helpers.Click(d, "cancelButton"));
            Assert.False(Helpers.Find<Button>(form, "saveButton").Enabled);
            form.Close();
        }
    }
}
