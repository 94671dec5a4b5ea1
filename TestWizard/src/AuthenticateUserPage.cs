using System;
using System.ComponentModel;
using System.DirectoryServices.AccountManagement;
using System.Windows.Forms;
using Wizard.UI;

namespace TestWizard
{
    /// <summary>
    /// The user confirms the configuration with the Windows password of the account.
    /// </summary>
    public class AuthenticateUserPage : InternalWizardPage
    {
        private readonly CreateUserContext _context;
        private Label passwordLabel;
        private TextBox passwordTextBox;

        public AuthenticateUserPage(CreateUserContext context)
        {
            _context = context;
            InitializeComponent();
        }

        private void EnableControls()
        {
            SetWizardButtons(passwordTextBox.Text.Length > 0 ? WizardButtons.Back | WizardButtons.Next : WizardButtons.Back);
        }

        private void AuthenticateUserPage_SetActive(object sender, CancelEventArgs e)
        {
            passwordLabel.Text = "Windows password of " + _context.UserName + ":";
            EnableControls();
        }

        private void passwordTextBox_TextChanged(object sender, EventArgs e)
        {
            EnableControls();
        }

        private void AuthenticateUserPage_WizardNext(object sender, WizardPageEventArgs e)
        {
            bool valid;
            using (var context = new PrincipalContext(ContextType.Machine))
            {
                valid = context.ValidateCredentials(_context.UserName, passwordTextBox.Text);
            }
            if (!valid)
            {
                MessageBox.Show("The user name or password is incorrect.", "Zalnofen Configuration", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                passwordTextBox.Clear();
                e.Cancel = true;
            }
        }

        private void InitializeComponent()
        {
            this.passwordLabel = new Label();
            this.passwordTextBox = new TextBox();
            this.SuspendLayout();
            // 
            // passwordLabel
            // 
            this.passwordLabel.AutoSize = true;
            this.passwordLabel.Location = new System.Drawing.Point(40, 110);
            this.passwordLabel.Name = "passwordLabel";
            // 
            // passwordTextBox
            // 
            this.passwordTextBox.Location = new System.Drawing.Point(40, 135);
            this.passwordTextBox.Name = "passwordTextBox";
            this.passwordTextBox.Size = new System.Drawing.Size(250, 20);
            this.passwordTextBox.UseSystemPasswordChar = true;
            this.passwordTextBox.TextChanged += new EventHandler(this.passwordTextBox_TextChanged);
            // 
            // AuthenticateUserPage
            // 
            this.Controls.Add(this.passwordLabel);
            this.Controls.Add(this.passwordTextBox);
            this.Name = "AuthenticateUserPage";
            this.Size = new System.Drawing.Size(544, 359);
            this.SetActive += new CancelEventHandler(this.AuthenticateUserPage_SetActive);
            this.WizardNext += new WizardPageEventHandler(this.AuthenticateUserPage_WizardNext);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
