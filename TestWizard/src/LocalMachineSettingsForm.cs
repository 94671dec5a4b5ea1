using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace TestWizard
{
    /// <summary>
    /// The local machine plugin's custom options, kept as DWORD values (1 = on, 0 = off) of
    /// HKLM\SOFTWARE\ZalnofenGINA\Plugins\12FA152D-A2E3-4C8D-9535-5DCD49DFCB6D:
    /// AlwaysAuthenticate and MirrorGroupsForAuthdUsers. Both are off when nothing is stored. OK
    /// writes them and closes with DialogResult.OK; Cancel closes with DialogResult.Cancel and
    /// writes nothing.
    /// </summary>
    public partial class LocalMachineSettingsForm : Form
    {
        public static readonly string PLUGIN_KEY = @"SOFTWARE\ZalnofenGINA\Plugins\12FA152D-A2E3-4C8D-9535-5DCD49DFCB6D";

        public LocalMachineSettingsForm()
        {
            InitializeComponent();

            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(PLUGIN_KEY, false))
            {
                alwaysAuthenticateCheckBox.Checked = key != null && key.GetValue("AlwaysAuthenticate") is int always && always == 1;
                mirrorGroupsCheckBox.Checked = key != null && key.GetValue("MirrorGroupsForAuthdUsers") is int mirror && mirror == 1;
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(PLUGIN_KEY, RegistryKeyPermissionCheck.ReadWriteSubTree))
                {
                    key.SetValue("AlwaysAuthenticate", alwaysAuthenticateCheckBox.Checked ? 1 : 0, RegistryValueKind.DWord);
                    key.SetValue("MirrorGroupsForAuthdUsers", mirrorGroupsCheckBox.Checked ? 1 : 0, RegistryValueKind.DWord);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to save the local machine plugin settings.\n" + ex.Message, Text,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            DialogResult = DialogResult.OK;
            if (!Modal)
            {
                Close();
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            if (!Modal)
            {
                Close();
            }
        }
    }
}
