using System;
using System.Windows.Forms;
using Zalnofen.UI.ViewModel;
using static Zalnofen.Core.Globalization.Locale;

namespace Zalnofen.UI.View
{
    /// <summary>
    /// Takes a screenshot of the primary screen for the report, shows it, and removes it.
    /// </summary>
    public class ScreenshotView : UserControl
    {
        private readonly ScreenshotViewModel _viewModel;
        private Button _takeButton;
        private Button _removeButton;
        private PictureBox _pictureBox;

        public ScreenshotView(ScreenshotViewModel viewModel)
        {
            _viewModel = viewModel;
            InitializeComponent();
        }

        private void TakeButton_Click(object sender, EventArgs e)
        {
            _pictureBox.Image = _viewModel.TakeScreenshot(Screen.PrimaryScreen);
            _removeButton.Enabled = true;
        }

        private void RemoveButton_Click(object sender, EventArgs e)
        {
            _viewModel.RemoveScreenshot();
            _pictureBox.Image = null;
            _removeButton.Enabled = false;
        }

        private void InitializeComponent()
        {
            this._takeButton = new Button();
            this._removeButton = new Button();
            this._pictureBox = new PictureBox();
            this.SuspendLayout();
            // 
            // _takeButton
            // 
            this._takeButton.AutoSize = true;
            this._takeButton.Location = new System.Drawing.Point(10, 10);
            this._takeButton.Name = "_takeButton";
            this._takeButton.Text = Strings.ButtonTake;
            this._takeButton.Click += new EventHandler(this.TakeButton_Click);
            // 
            // _removeButton
            // 
            this._removeButton.AutoSize = true;
            this._removeButton.Enabled = false;
            this._removeButton.Location = new System.Drawing.Point(160, 10);
            this._removeButton.Name = "_removeButton";
            this._removeButton.Text = Strings.ButtonRemove;
            this._removeButton.Click += new EventHandler(this.RemoveButton_Click);
            // 
            // _pictureBox
            // 
            this._pictureBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._pictureBox.BorderStyle = BorderStyle.FixedSingle;
            this._pictureBox.Location = new System.Drawing.Point(10, 45);
            this._pictureBox.Name = "_pictureBox";
            this._pictureBox.Size = new System.Drawing.Size(580, 255);
            this._pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            // 
            // ScreenshotView
            // 
            this.Controls.Add(this._takeButton);
            this.Controls.Add(this._removeButton);
            this.Controls.Add(this._pictureBox);
            this.Name = "ScreenshotView";
            this.Size = new System.Drawing.Size(600, 310);
            this.ResumeLayout(false);
        }
    }
}
