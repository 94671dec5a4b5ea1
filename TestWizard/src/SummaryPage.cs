using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Wizard.UI;

namespace TestWizard
{
    /// <summary>
    /// What the wizard will apply.
    /// </summary>
    public class SummaryPage : InternalWizardPage
    {
        private readonly CreateUserContext _context;
        private TextBox summaryTextBox;

        public SummaryPage(CreateUserContext context)
        {
            _context = context;
            InitializeComponent();
        }

        private bool IsWebsite
        {
            get { return _context.TypeofSecurity.Equals("Website", StringComparison.OrdinalIgnoreCase); }
        }

        private void SummaryPage_SetActive(object sender, CancelEventArgs e)
        {
            var summary = new StringBuilder();
            summary.AppendLine("User name: " + _context.UserName);
            summary.AppendLine("Type of security: " + _context.TypeofSecurity);
            summary.AppendLine(string.Format("Key device: {0} ({1})", _context.BluetoothDeviceName, _context.BluetoothDeviceAddress));
            if (!IsWebsite)
            {
                summary.AppendLine("Emergency questions: " + _context.EmergencyQuestion1 + " / " + _context.EmergencyQuestion2 + " / " + _context.EmergencyQuestion3);
                summary.AppendLine("Login tile image: " + _context.MyPhotoFileName);
                summary.AppendLine("Authentication plugin: " + _context.PluginSelected);
                summary.AppendLine("Local admin fallback: " + _context.LocalAdminOption);
            }
            summaryTextBox.Text = summary.ToString();
            SetWizardButtons(WizardButtons.Back | WizardButtons.Next);
        }

        /// <summary>
        /// The Website path came here from the key device page.
        /// </summary>
        private void SummaryPage_WizardBack(object sender, WizardPageEventArgs e)
        {
            if (IsWebsite)
                e.NewPage = "ConfigureBTKeyDevicePage";
        }

        private void InitializeComponent()
        {
            this.summaryTextBox = new TextBox();
            this.SuspendLayout();
            // 
            // summaryTextBox
            // 
            this.summaryTextBox.Location = new System.Drawing.Point(7, 81);
            this.summaryTextBox.Multiline = true;
            this.summaryTextBox.Name = "summaryTextBox";
            this.summaryTextBox.ReadOnly = true;
            this.summaryTextBox.Size = new System.Drawing.Size(530, 275);
            // 
            // SummaryPage
            // 
            this.Controls.Add(this.summaryTextBox);
            this.Name = "SummaryPage";
            this.Size = new System.Drawing.Size(544, 359);
            this.SetActive += new CancelEventHandler(this.SummaryPage_SetActive);
            this.WizardBack += new WizardPageEventHandler(this.SummaryPage_WizardBack);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
