using System;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ixnoTia.Plugin.Ldap
{
    /// <summary>
    /// The LDAP plugin's settings, kept as values of
    /// HKLM\SOFTWARE\ZalnofenGINA\Plugins\0F52390B-C781-43AE-BD62-553C77FA4CF7: Server (String),
    /// Port (DWORD, 389 when nothing is stored) and SearchBase (String). OK writes them and closes
    /// with DialogResult.OK; Cancel closes with DialogResult.Cancel and writes nothing.
    /// </summary>
    public partial class Configuration : Form
    {
        public static readonly string PLUGIN_KEY = @"SOFTWARE\ZalnofenGINA\Plugins\0F52390B-C781-43AE-BD62-553C77FA4CF7";
        public const int DefaultPort = 389;

        public Configuration()
        {
            InitializeComponent();

            int port = DefaultPort;
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(PLUGIN_KEY, false))
            {
                if (key != null)
                {
                    serverTextBox.Text = key.GetValue("Server") as string ?? "";
                    searchBaseTextBox.Text = key.GetValue("SearchBase") as string ?? "";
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
                    key.SetValue("SearchBase", searchBaseTextBox.Text.Trim(), RegistryValueKind.String);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to save the LDAP plugin settings.\n" + ex.Message, Text,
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
