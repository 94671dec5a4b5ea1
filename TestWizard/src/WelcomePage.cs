using System.ComponentModel;
using System.Windows.Forms;
using Wizard.UI;

namespace TestWizard
{
    /// <summary>
    /// First page: what the wizard does.
    /// </summary>
    public class WelcomePage : InternalWizardPage
    {
        private PictureBox pictureBox;
        private Label welcomeLabel;

        public WelcomePage(CreateUserContext context)
        {
            InitializeComponent();
        }

        private void WelcomePage_SetActive(object sender, CancelEventArgs e)
        {
            SetWizardButtons(WizardButtons.Next);
        }

        private void InitializeComponent()
        {
            this.pictureBox = new PictureBox();
            this.welcomeLabel = new Label();
            this.SuspendLayout();
            // 
            // pictureBox
            // 
            this.pictureBox.Image = Properties.Resources.Welcome;
            this.pictureBox.Location = new System.Drawing.Point(7, 81);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(164, 275);
            this.pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            // 
            // welcomeLabel
            // 
            this.welcomeLabel.Location = new System.Drawing.Point(185, 95);
            this.welcomeLabel.Name = "welcomeLabel";
            this.welcomeLabel.Size = new System.Drawing.Size(340, 200);
            this.welcomeLabel.Text = "Welcome to the Zalnofen Configuration Wizard.\r\n\r\nThis wizard registers your Bluetooth key device, sets up your emergency login, login tile and authentication plugins, and chooses what Zalnofen secures: websites, this workstation, or both.\r\n\r\nClick Next to continue.";
            // 
            // WelcomePage
            // 
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.welcomeLabel);
            this.Name = "WelcomePage";
            this.Size = new System.Drawing.Size(544, 359);
            this.SetActive += new CancelEventHandler(this.WelcomePage_SetActive);
            this.ResumeLayout(false);
        }
    }
}
