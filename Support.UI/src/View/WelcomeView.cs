using System.Drawing;
using System.Windows.Forms;
using Zalnofen.UI.ViewModel;

namespace Zalnofen.UI.View
{
    /// <summary>
    /// First step: a header and the instructions.
    /// </summary>
    public class WelcomeView : UserControl
    {
        private Label _headerLabel;
        private Label _textLabel;

        public WelcomeView(WelcomeViewModel viewModel)
        {
            InitializeComponent();
            _headerLabel.Text = viewModel.Header;
            _textLabel.Text = viewModel.Text;
        }

        private void InitializeComponent()
        {
            this._headerLabel = new Label();
            this._textLabel = new Label();
            this.SuspendLayout();
            // 
            // _headerLabel
            // 
            this._headerLabel.Dock = DockStyle.Top;
            this._headerLabel.Font = new Font(this.Font.FontFamily, 14F, FontStyle.Bold);
            this._headerLabel.Height = 40;
            this._headerLabel.Name = "_headerLabel";
            // 
            // _textLabel
            // 
            this._textLabel.Dock = DockStyle.Fill;
            this._textLabel.Name = "_textLabel";
            // 
            // WelcomeView
            // 
            this.Controls.Add(this._textLabel);
            this.Controls.Add(this._headerLabel);
            this.Name = "WelcomeView";
            this.Padding = new Padding(20);
            this.ResumeLayout(false);
        }
    }
}
