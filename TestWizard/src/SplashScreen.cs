using System.Drawing;
using System.Windows.Forms;

namespace TestWizard
{
    /// <summary>
    /// The splash shown while the wizard starts: its picture, a progress bar and a status line.
    /// </summary>
    public class SplashScreen : Form
    {
        private static SplashScreen s_splash;
        private readonly Label _statusLabel;
        private readonly ProgressBar _progressBar;

        private SplashScreen()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(400, 260);
            var picture = new PictureBox { Image = Properties.Resources.STSplash, Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
            _progressBar = new ProgressBar { Dock = DockStyle.Bottom, Height = 12, Maximum = 30 };
            _statusLabel = new Label { Dock = DockStyle.Bottom, Height = 22, Text = "Zalnofen Configuration" };
            Controls.Add(picture);
            Controls.Add(_statusLabel);
            Controls.Add(_progressBar);
        }

        public static void ShowSplashScreen()
        {
            s_splash = new SplashScreen();
            s_splash.Show();
        }

        public static void SetStatus(string status)
        {
            SetStatus(status, true);
        }

        /// <summary>
        /// Shows the status; the progress bar steps on when updateProgress is true.
        /// </summary>
        public static void SetStatus(string status, bool updateProgress)
        {
            if (s_splash == null)
                return;
            s_splash._statusLabel.Text = status;
            if (updateProgress && s_splash._progressBar.Value < s_splash._progressBar.Maximum)
                s_splash._progressBar.Value++;
            Application.DoEvents();
        }

        public static void CloseForm()
        {
            if (s_splash != null)
            {
                s_splash.Close();
                s_splash = null;
            }
        }
    }
}
