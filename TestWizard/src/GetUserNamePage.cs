using System;
using System.ComponentModel;
using System.Windows.Forms;
using Wizard.UI;

namespace TestWizard
{
    /// <summary>
    /// The user whose key device and emergency login are set up; the current user by default.
    /// </summary>
    public class GetUserNamePage : InternalWizardPage
    {
        private readonly CreateUserContext _context;
        private Label userNameLabel;
        private TextBox userNameTextBox;

        public GetUserNamePage(CreateUserContext context)
        {
            _context = context;
            InitializeComponent();
            userNameTextBox.Text = Environment.UserName;
        }

        private void EnableControls()
        {
            SetWizardButtons(userNameTextBox.Text.Trim().Length > 0 ? WizardButtons.Back | WizardButtons.Next : WizardButtons.Back);
        }

        private void GetUserNamePage_SetActive(object sender, CancelEventArgs e)
        {
            EnableControls();
        }

        private void userNameTextBox_TextChanged(object sender, EventArgs e)
        {
            EnableControls();
        }

        private void GetUserNamePage_WizardNext(object sender, WizardPageEventArgs e)
        {
            _context.UserName = userNameTextBox.Text.Trim();
        }

        private void InitializeComponent()
        {
            this.userNameLabel = new Label();
            this.userNameTextBox = new TextBox();
            this.SuspendLayout();
            // 
            // userNameLabel
            // 
            this.userNameLabel.AutoSize = true;
            this.userNameLabel.Location = new System.Drawing.Point(40, 110);
            this.userNameLabel.Name = "userNameLabel";
            this.userNameLabel.Text = "Windows user name:";
            // 
            // userNameTextBox
            // 
            this.userNameTextBox.Location = new System.Drawing.Point(180, 107);
            this.userNameTextBox.Name = "userNameTextBox";
            this.userNameTextBox.Size = new System.Drawing.Size(250, 20);
            this.userNameTextBox.TextChanged += new EventHandler(this.userNameTextBox_TextChanged);
            // 
            // GetUserNamePage
            // 
            this.Controls.Add(this.userNameLabel);
            this.Controls.Add(this.userNameTextBox);
            this.Name = "GetUserNamePage";
            this.Size = new System.Drawing.Size(544, 359);
            this.SetActive += new CancelEventHandler(this.GetUserNamePage_SetActive);
            this.WizardNext += new WizardPageEventHandler(this.GetUserNamePage_WizardNext);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
