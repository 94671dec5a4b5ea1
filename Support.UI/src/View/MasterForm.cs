using System;
using System.Drawing;
using System.Windows.Forms;
using Zalnofen.UI.Component;
using Zalnofen.UI.ViewModel;
using static Zalnofen.Core.Globalization.Locale;
using static Zalnofen.Core.Services;

namespace Zalnofen.UI.View
{
    /// <summary>
    /// The wizard window: the current step's caption and view, with Back, Next, Finish and Cancel.
    /// Back and Next are off while a step has locked the view.
    /// </summary>
    public class MasterForm : Form
    {
        private readonly MasterViewModel _viewModel;
        private bool _finished;
        private Panel _headerPanel;
        private Label _captionLabel;
        private Bevel _headerBevel;
        private Panel _viewPanel;
        private Panel _buttonPanel;
        private Bevel _buttonBevel;
        private Button _backButton;
        private Button _nextButton;
        private Button _finishButton;
        private Button _cancelButton;
        private Timer _lockTimer;

        public MasterForm(MasterViewModel viewModel)
        {
            _viewModel = viewModel;
            InitializeComponent();

            Text = _viewModel.GetCaption();
            int size;
            if (int.TryParse(_viewModel.Options.Width(), out size))
                Width = size;
            if (int.TryParse(_viewModel.Options.Height(), out size))
                Height = size;
            ShowView(_viewModel.GetNextView());
        }

        private void ShowView(Control view)
        {
            if (view == null)
                return;
            if (!_viewPanel.Controls.Contains(view))
            {
                _viewPanel.Controls.Clear();
                view.Dock = DockStyle.Fill;
                _viewPanel.Controls.Add(view);
            }
            _captionLabel.Text = _viewModel.GetViewCaption();
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            bool locked = ViewManager.IsLocked;
            _backButton.Enabled = !locked && _viewModel.HasPrevView();
            _nextButton.Enabled = !locked && _viewModel.HasNextView();
            _finishButton.Enabled = !locked && !_viewModel.HasNextView();
        }

        private void BackButton_Click(object sender, EventArgs e)
        {
            ShowView(_viewModel.GetPrevView());
        }

        private void NextButton_Click(object sender, EventArgs e)
        {
            ShowView(_viewModel.GetNextView());
        }

        private void FinishButton_Click(object sender, EventArgs e)
        {
            _finished = true;
            var collectView = _viewPanel.Controls.Count > 0 ? _viewPanel.Controls[0] as CollectView : null;
            if (collectView != null && collectView.DeleteReportOnExit)
                _viewModel.Clean();
            Close();
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Leaving other than by Finish asks first, then cancels the run and removes the report.
        /// </summary>
        private void MasterForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!_finished)
            {
                if (MessageBox.Show(this, Strings.MFormCancel, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    e.Cancel = true;
                    return;
                }
                _viewModel.Cancel();
            }
            _lockTimer.Stop();
        }

        private Button AddButton(string name, string text, int x, EventHandler click)
        {
            var button = new Button { Name = name, Text = text, Size = new Size(80, 25), Location = new Point(x, 12), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            button.Click += click;
            _buttonPanel.Controls.Add(button);
            return button;
        }

        private void InitializeComponent()
        {
            this._headerPanel = new Panel();
            this._captionLabel = new Label();
            this._headerBevel = new Bevel();
            this._viewPanel = new Panel();
            this._buttonPanel = new Panel();
            this._buttonBevel = new Bevel();
            this._lockTimer = new Timer();
            this.SuspendLayout();
            // 
            // _headerPanel
            // 
            this._headerPanel.BackColor = Color.White;
            this._headerPanel.Controls.Add(this._captionLabel);
            this._headerPanel.Controls.Add(this._headerBevel);
            this._headerPanel.Dock = DockStyle.Top;
            this._headerPanel.Height = 50;
            this._headerPanel.Name = "_headerPanel";
            // 
            // _captionLabel
            // 
            this._captionLabel.Dock = DockStyle.Fill;
            this._captionLabel.Font = new Font(this.Font, FontStyle.Bold);
            this._captionLabel.Name = "_captionLabel";
            this._captionLabel.Padding = new Padding(10, 0, 0, 0);
            this._captionLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // _headerBevel
            // 
            this._headerBevel.Dock = DockStyle.Bottom;
            this._headerBevel.Height = 2;
            this._headerBevel.Name = "_headerBevel";
            // 
            // _viewPanel
            // 
            this._viewPanel.Dock = DockStyle.Fill;
            this._viewPanel.Name = "_viewPanel";
            this._viewPanel.Padding = new Padding(10);
            // 
            // _buttonPanel
            // 
            this._buttonPanel.Controls.Add(this._buttonBevel);
            this._buttonPanel.Dock = DockStyle.Bottom;
            this._buttonPanel.Height = 48;
            this._buttonPanel.Name = "_buttonPanel";
            this._buttonPanel.Width = 624;
            this._backButton = AddButton("_backButton", Strings.ButtonBack, 262, this.BackButton_Click);
            this._nextButton = AddButton("_nextButton", Strings.ButtonNext, 344, this.NextButton_Click);
            this._finishButton = AddButton("_finishButton", Strings.ButtonFinish, 436, this.FinishButton_Click);
            this._cancelButton = AddButton("_cancelButton", Strings.ButtonCancel, 528, this.CancelButton_Click);
            // 
            // _buttonBevel
            // 
            this._buttonBevel.Dock = DockStyle.Top;
            this._buttonBevel.Height = 2;
            this._buttonBevel.Name = "_buttonBevel";
            this._buttonBevel.Shape = Border3DSide.Top;
            // 
            // _lockTimer
            // 
            this._lockTimer.Enabled = true;
            this._lockTimer.Interval = 250;
            this._lockTimer.Tick += (sender, e) => UpdateButtons();
            // 
            // MasterForm
            // 
            this.ClientSize = new Size(624, 441);
            this.Controls.Add(this._viewPanel);
            this.Controls.Add(this._headerPanel);
            this.Controls.Add(this._buttonPanel);
            this.Name = "MasterForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormClosing += new FormClosingEventHandler(this.MasterForm_FormClosing);
            this.ResumeLayout(false);
        }
    }
}
