using System;
using System.ComponentModel;
using System.Windows.Forms;
using Wizard.UI;
using ZalnofenAgent.inviolate;

namespace TestWizard
{
    /// <summary>
    /// The user's key device, chosen among the paired devices with DiscoverDevicesForm.
    /// </summary>
    public class ConfigureBTKeyDevicePage : InternalWizardPage
    {
        private readonly CreateUserContext _context;
        private Button selectButton;
        private Label deviceLabel;

        public ConfigureBTKeyDevicePage(CreateUserContext context)
        {
            _context = context;
            InitializeComponent();
        }

        private void EnableControls()
        {
            deviceLabel.Text = _context.BluetoothDeviceAddress.Length == 0 ? "No key device selected."
                : string.Format("Key device: {0} ({1})", _context.BluetoothDeviceName, _context.BluetoothDeviceAddress);
            SetWizardButtons(_context.BluetoothDeviceAddress.Length > 0 ? WizardButtons.Back | WizardButtons.Next : WizardButtons.Back);
        }

        private void ConfigureBTKeyDevicePage_SetActive(object sender, CancelEventArgs e)
        {
            EnableControls();
        }

        private void selectButton_Click(object sender, EventArgs e)
        {
            using (var form = new DiscoverDevicesForm())
            {
                if (form.ShowDialog(this) == DialogResult.OK && !string.IsNullOrEmpty(form.GetDeviceAddress()))
                {
                    _context.BluetoothDeviceAddress = form.GetDeviceAddress();
                    _context.BluetoothDeviceName = form.GetDeviceName() ?? "";
                }
            }
            EnableControls();
        }

        /// <summary>
        /// ProgressPage's Website path uses nothing of the pages up to the summary.
        /// </summary>
        private void ConfigureBTKeyDevicePage_WizardNext(object sender, WizardPageEventArgs e)
        {
            e.NewPage = _context.TypeofSecurity.Equals("Website", StringComparison.OrdinalIgnoreCase) ? "SummaryPage" : "SetEmergencyPasswordPage";
        }

        private void InitializeComponent()
        {
            this.selectButton = new Button();
            this.deviceLabel = new Label();
            this.SuspendLayout();
            // 
            // selectButton
            // 
            this.selectButton.Location = new System.Drawing.Point(40, 110);
            this.selectButton.Name = "selectButton";
            this.selectButton.Size = new System.Drawing.Size(150, 23);
            this.selectButton.Text = "Select Key Device...";
            this.selectButton.Click += new EventHandler(this.selectButton_Click);
            // 
            // deviceLabel
            // 
            this.deviceLabel.AutoSize = true;
            this.deviceLabel.Location = new System.Drawing.Point(40, 150);
            this.deviceLabel.Name = "deviceLabel";
            // 
            // ConfigureBTKeyDevicePage
            // 
            this.Controls.Add(this.selectButton);
            this.Controls.Add(this.deviceLabel);
            this.Name = "ConfigureBTKeyDevicePage";
            this.Size = new System.Drawing.Size(544, 359);
            this.SetActive += new CancelEventHandler(this.ConfigureBTKeyDevicePage_SetActive);
            this.WizardNext += new WizardPageEventHandler(this.ConfigureBTKeyDevicePage_WizardNext);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
