using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Wizard.UI;

namespace TestWizard
{
    /// <summary>
    /// The picture shown on the user's login tile.
    /// </summary>
    public class TileImagePage : InternalWizardPage
    {
        private readonly CreateUserContext _context;
        private TextBox fileTextBox;
        private Button browseButton;
        private PictureBox pictureBox;

        public TileImagePage(CreateUserContext context)
        {
            _context = context;
            InitializeComponent();
        }

        private void EnableControls()
        {
            SetWizardButtons(File.Exists(fileTextBox.Text) ? WizardButtons.Back | WizardButtons.Next : WizardButtons.Back);
        }

        private void TileImagePage_SetActive(object sender, CancelEventArgs e)
        {
            EnableControls();
        }

        private void fileTextBox_TextChanged(object sender, EventArgs e)
        {
            pictureBox.Image = null;
            if (File.Exists(fileTextBox.Text))
            {
                try
                {
                    using (var stream = File.OpenRead(fileTextBox.Text))
                    {
                        pictureBox.Image = new Bitmap(Image.FromStream(stream));
                    }
                }
                catch (ArgumentException)
                {
                    // Not a picture: nothing to show.
                }
            }
            EnableControls();
        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Filter = "Pictures|*.bmp;*.jpg;*.jpeg;*.png;*.gif|All files|*.*" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    fileTextBox.Text = dialog.FileName;
            }
        }

        private void TileImagePage_WizardNext(object sender, WizardPageEventArgs e)
        {
            _context.MyPhotoFileName = fileTextBox.Text;
        }

        private void InitializeComponent()
        {
            this.fileTextBox = new TextBox();
            this.browseButton = new Button();
            this.pictureBox = new PictureBox();
            this.SuspendLayout();
            // 
            // fileTextBox
            // 
            this.fileTextBox.Location = new System.Drawing.Point(30, 100);
            this.fileTextBox.Name = "fileTextBox";
            this.fileTextBox.Size = new System.Drawing.Size(390, 20);
            this.fileTextBox.TextChanged += new EventHandler(this.fileTextBox_TextChanged);
            // 
            // browseButton
            // 
            this.browseButton.Location = new System.Drawing.Point(430, 98);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(80, 23);
            this.browseButton.Text = "Browse...";
            this.browseButton.Click += new EventHandler(this.browseButton_Click);
            // 
            // pictureBox
            // 
            this.pictureBox.BorderStyle = BorderStyle.FixedSingle;
            this.pictureBox.Location = new System.Drawing.Point(30, 135);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(200, 200);
            this.pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            // 
            // TileImagePage
            // 
            this.Controls.Add(this.fileTextBox);
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.pictureBox);
            this.Name = "TileImagePage";
            this.Size = new System.Drawing.Size(544, 359);
            this.SetActive += new CancelEventHandler(this.TileImagePage_SetActive);
            this.WizardNext += new WizardPageEventHandler(this.TileImagePage_WizardNext);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
