using System.ComponentModel;
using System.Windows.Forms;
using Wizard.UI;

namespace TestWizard
{
    /// <summary>
    /// Whether a local administrator may log in without the key device.
    /// </summary>
    public class LocalAdminFallbackPage : InternalWizardPage
    {
        private readonly CreateUserContext _context;
        private CheckBox fallbackCheckBox;

        public LocalAdminFallbackPage(CreateUserContext context)
        {
            _context = context;
            InitializeComponent();
        }

        private void LocalAdminFallbackPage_SetActive(object sender, CancelEventArgs e)
        {
            SetWizardButtons(WizardButtons.Back | WizardButtons.Next);
        }

        private void LocalAdminFallbackPage_WizardNext(object sender, WizardPageEventArgs e)
        {
            _context.LocalAdminOption = fallbackCheckBox.Checked ? "True" : "False";
        }

        private void InitializeComponent()
        {
            this.fallbackCheckBox = new CheckBox();
            this.SuspendLayout();
            // 
            // fallbackCheckBox
            // 
            this.fallbackCheckBox.AutoSize = true;
            this.fallbackCheckBox.Location = new System.Drawing.Point(40, 110);
            this.fallbackCheckBox.Name = "fallbackCheckBox";
            this.fallbackCheckBox.Text = "Let local administrators log in without the key device";
            // 
            // LocalAdminFallbackPage
            // 
            this.Controls.Add(this.fallbackCheckBox);
            this.Name = "LocalAdminFallbackPage";
            this.Size = new System.Drawing.Size(544, 359);
            this.SetActive += new CancelEventHandler(this.LocalAdminFallbackPage_SetActive);
            this.WizardNext += new WizardPageEventHandler(this.LocalAdminFallbackPage_WizardNext);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
