using Microsoft.Win32;
using Xunit;

namespace Security.Tests
{
    public class ProximityLockerTests : System.IDisposable
    {
        const string Key = @"SOFTWARE\Zalnofen\Proximity";

        public ProximityLockerTests() { Registry.LocalMachine.DeleteSubKeyTree(Key, false); }
        public void Dispose() { Registry.LocalMachine.DeleteSubKeyTree(Key, false); }

        static object Locking()
        {
            using (var key = Registry.LocalMachine.OpenSubKey(Key))
                return key?.GetValue("Locking");
        }

        static ProximityLocker.ProximityLocker Open()
        {
            var form = new ProximityLocker.ProximityLocker();
            form.Show();
            return form;
        }

        [Fact]
        public void OkWritesTheCheckBoxAndCancelWritesNothing()
        {
            var form = Open();
            Assert.False(Helpers.Find<System.Windows.Forms.CheckBox>(form, "lockingCheckBox").Checked);
            Helpers.Find<System.Windows.Forms.CheckBox>(form, "lockingCheckBox").Checked = true;
            Helpers.Click(form, "cancelButton");
            Assert.Null(Locking());

            form = Open();
            Helpers.Find<System.Windows.Forms.CheckBox>(form, "lockingCheckBox").Checked = true;
            Helpers.Click(form, "okButton");
            Assert.Equal(1, Locking());
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void TheStoredSettingIsShownAndCanBeTurnedOff()
        {
            using (var key = Registry.LocalMachine.CreateSubKey(Key))
                key.SetValue("Locking", 1, RegistryValueKind.DWord);
            var form = Open();
            var check = Helpers.Find<System.Windows.Forms.CheckBox>(form, "lockingCheckBox");
            Assert.True(check.Checked);
            check.Checked = false;
            Helpers.Click(form, "okButton");
            Assert.Equal(0, Locking());
        }
    }
}
