using System.ComponentModel;
using System.Windows.Forms;
using Wizard.UI;

namespace TestWizard
{
    /// <summary>
    /// Last page: the configuration is done; Finish closes the wizard.
    /// </summary>
    public class CompletePage : InternalWizardPage
    {
        private PictureBox pictureBox;
        private Label completeLabel;

        public CompletePage(CreateUserContext context)
        {
            InitializeComponent();
        }

        private void CompletePage_SetActive(object sender, CancelEventArgs e)
        {
            SetWizardButtons(WizardButtons.Finish);
        }

        private void InitializeComponent()
        {
            this.pictureBox = new PictureBox();
            this.completeLabel = new Label();
            this.SuspendLayout();
            // 
            // pictureBox
            // 
            this.pictureBox.Image = Properties.Resources.Complete;
            this.pictureBox.Location = new System.Drawing.Point(7, 81);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(164, 275);
            this.pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            // 
            // completeLabel
            // 
            this.completeLabel.Location = new System.Drawing.Point(185, 95);
            this.completeLabel.Name = "completeLabel";
            this.completeLabel.Size = new System.Drawing.Size(340, 100);
            this.completeLabel.Text = "Zalnofen configuration is complete.\r\n\r\nClick Finish to close the wizard.";
            // 
            // CompletePage
            // 
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.completeLabel);
            this.Name = "CompletePage";
            this.Size = new System.Drawing.Size(544, 359);
            this.SetActive += new CancelEventHandler(this.CompletePage_SetActive);
            this.ResumeLayout(false);
        }
    }
}
