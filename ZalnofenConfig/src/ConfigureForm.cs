using System;
using System.Windows.Forms;
using log4net;
using Microsoft.Win32;
using ZalnofenAgent.inviolate;

namespace ZalnofenConfig
{
    /// <summary>
    /// Shows the key device registered for the current user and registers another one, chosen
    /// with DiscoverDevicesForm, under RegistrySettings.PROFILE_PATH\user.
    /// </summary>
    public partial class ConfigureForm : Form
    {
        private static ILog m_Logger = LogManager.GetLogger("ZalnofenConfig");
        private readonly string m_UserName = Environment.UserName;
        private string m_DeviceAddr = "";
        private string m_DeviceName = "";

        public ConfigureForm()
        {
            InitializeComponent();
            userValueLabel.Text = m_UserName;

            using (var key = Registry.LocalMachine.OpenSubKey(RegistrySettings.PROFILE_PATH + "\\" + m_UserName))
            {
                if (key != null)
                {
                    m_DeviceAddr = key.GetValue(RegistrySettings.REG_VALUE_DEVICE_ADDR, "") as string;
                    m_DeviceName = key.GetValue(RegistrySettings.REG_VALUE_DEVICE_NAME, "") as string;
                }
            }
            ShowDevice();
            SetState(string.IsNullOrEmpty(m_DeviceAddr) ? State.STATE_NOT_SET : State.STATE_PAIRED);
        }

        private void ShowDevice()
        {
            addressValueLabel.Text = m_DeviceAddr;
            nameValueLabel.Text = m_DeviceName;
        }

        private void selectButton_Click(object sender, EventArgs e)
        {
            using (var form = new DiscoverDevicesForm())
            {
                if (form.ShowDialog(this) == DialogResult.OK && !string.IsNullOrEmpty(form.GetDeviceAddress()))
                {
                    m_DeviceAddr = form.GetDeviceAddress();
                    m_DeviceName = form.GetDeviceName() ?? "";
                    ShowDevice();
                    saveButton.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Writes the device as the configuration wizard does, leaving the emergency password alone.
        /// </summary>
        private void saveButton_Click(object sender, EventArgs e)
        {
            try
            {
                using (var key = Registry.LocalMachine.CreateSubKey(RegistrySettings.PROFILE_PATH + "\\" + m_UserName))
                {
                    key.SetValue(RegistrySettings.REG_VALUE_DEVICE_ADDR, m_DeviceAddr, RegistryValueKind.String);
                    key.SetValue(RegistrySettings.REG_VALUE_DEVICE_NAME, m_DeviceName, RegistryValueKind.String);
                }
                m_Logger.InfoFormat("Key device {0} ({1}) registered for {2}", m_DeviceAddr, m_DeviceName, m_UserName);
                saveButton.Enabled = false;
                SetState(State.STATE_REFRESHED);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Device Registration failure.\n" + ex.Message, "Zalnofen Configuration", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void SetState(State state)
        {
            string text = "Zalnofen Device Configuration - ";
            switch (state)
            {
                case State.STATE_NOT_CONNECTED:
                    text += "Not connected to service";
                    break;
                case State.STATE_NOT_PAIRED:
                    text += "Not paired";
                    break;
                case State.STATE_PAIRED:
                    text += "Paired";
                    break;
                case State.STATE_REFRESHED:
                    text += "Refreshed";
                    break;
                case State.STATE_NOT_SET:
                    text += "Device not set";
                    break;
            }
            this.Text = text;
        }
    }
}
