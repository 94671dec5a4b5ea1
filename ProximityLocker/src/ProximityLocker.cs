using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ProximityLocker
{
    /// <summary>
    /// Shows the proximity locking setting (HKLM\SOFTWARE\Zalnofen\Proximity, value Locking,
    /// 1 = on) as one check box; OK writes it, Cancel leaves it as it was.
    /// </summary>
    public partial class ProximityLocker : Form
    {
        public static readonly string PROXIMITY_KEY = @"SOFTWARE\Zalnofen\Proximity";

        public ProximityLocker()
        {
            InitializeComponent();

            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(PROXIMITY_KEY, false))
            {
                lockingCheckBox.Checked = key != null && key.GetValue("Locking") is int locking && locking == 1;
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(PROXIMITY_KEY, RegistryKeyPermissionCheck.ReadWriteSubTree))
                {
                    key.SetValue("Locking", lockingCheckBox.Checked ? 1 : 0, RegistryValueKind.DWord);
                }
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to save the proximity locking option.\n" + ex.Message, "Zalnofen Security",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
