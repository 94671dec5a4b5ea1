using System;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Win32;

namespace TestWizard
{
    /// <summary>
    /// The RADIUS plugin's settings, kept as values of
    /// HKLM\SOFTWARE\ZalnofenGINA\Plugins\350047a0-2d0b-4e24-9f99-16cd18d6b142: Server (String),
    /// Port (DWORD, 1812 when nothing is stored) and SharedSecret (String). OK writes them and
    /// closes with DialogResult.OK; Cancel closes with DialogResult.Cancel and writes nothing.
    /// </summary>
    public partial class RadiusSettingsForm : Form
    {
        public static readonly string PLUGIN_KEY = @"SOFTWARE\ZalnofenGINA\Plugins\350047a0-2d0b-4e24-9f99-16cd18d6b142";
        public const int DefaultPort = 1812;

        public RadiusSettingsForm()
        {
            InitializeComponent();

            int port = DefaultPort;
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(PLUGIN_KEY, false))
            {
                if (key != null)
                {
                    serverTextBox.Text = key.GetValue("Server") as string ?? "";
                    secretTextBox.Text = key.GetValue("SharedSecret") as string ?? "";
                    if (key.GetValue("Port") is int stored && stored >= 1 && stored <= 65535)
                    {
                        port = stored;
                    }
                }
            }
            portTextBox.Text = port.ToString(CultureInfo.InvariantCulture);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            int port;
            if (!int.TryParse(portTextBox.Text.Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out port)
                || port < 1 || port > 65535)
            {
                MessageBox.Show("The port must be a number between 1 and 65535.", Text,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                portTextBox.Focus();
                return;
            }

            try
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(PLUGIN_KEY, RegistryKeyPermissionCheck.ReadWriteSubTree))
                {
                    key.SetValue("Server", serverTextBox.Text.Trim(), RegistryValueKind.String);
                    key.SetValue("Port", port, RegistryValueKind.DWord);
                    key.SetValue("SharedSecret", secretTextBox.Text, RegistryValueKind.String);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to save the RADIUS plugin settings.\n" + ex.Message, Text,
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
