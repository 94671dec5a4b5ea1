using System;
using System.Drawing;
using System.Windows.Forms;
using Zalnofen.UI.ViewModel;
using static Zalnofen.Core.Globalization.Locale;

namespace Zalnofen.UI.View
{
    /// <summary>
    /// Last step: shows the report's generation, then lets the user view and send it.
    /// </summary>
    public class CollectView : UserControl
    {
        private readonly CollectViewModel _viewModel;
        private Label _headerLabel;
        private ProgressBar _progressBar;
        private Label _stateLabel;
        private Button _viewButton;
        private Button _sendButton;
        private CheckBox _deleteCheckBox;
        private Label _notesLabel;

        public CollectView(CollectViewModel viewModel)
        {
            _viewModel = viewModel;
            InitializeComponent();
            _progressBar.Maximum = _viewModel.StepsCount;
            _notesLabel.Text = _viewModel.Notes;
            _viewModel.ProgressEvent += ViewModel_ProgressEvent;
        }

        /// <summary>
        /// Whether the master form removes the report when the wizard finishes.
        /// </summary>
        public bool DeleteReportOnExit
        {
            get { return _deleteCheckBox.Checked; }
        }

        private void ViewModel_ProgressEvent(int step, string state)
        {
            _progressBar.Value = step;
            _stateLabel.Text = state;
            if (step == _viewModel.StepsCount)
            {
                _headerLabel.Text = Strings.CollectHeaderDone;
                _viewButton.Enabled = true;
                _sendButton.Enabled = _viewModel.CanSendReport();
            }
        }

        private void ViewButton_Click(object sender, EventArgs e)
        {
            _viewModel.ViewReport();
        }

        private void SendButton_Click(object sender, EventArgs e)
        {
            _viewModel.SendReport(ContactsView.EnteredEmail, ErrorDetailsView.EnteredType, ErrorDetailsView.EnteredSeverity, ErrorDetailsView.EnteredTicketID);
        }

        private void InitializeComponent()
        {
            this._headerLabel = new Label();
            this._progressBar = new ProgressBar();
            this._stateLabel = new Label();
            this._viewButton = new Button();
            this._sendButton = new Button();
            this._deleteCheckBox = new CheckBox();
            this._notesLabel = new Label();
            this.SuspendLayout();
            // 
            // _headerLabel
            // 
            this._headerLabel.AutoSize = true;
            this._headerLabel.Font = new Font(this.Font, FontStyle.Bold);
            this._headerLabel.Location = new Point(10, 10);
            this._headerLabel.Name = "_headerLabel";
            this._headerLabel.Text = Strings.CollectHeaderGenerating;
            // 
            // _progressBar
            // 
            this._progressBar.Location = new Point(10, 40);
            this._progressBar.Name = "_progressBar";
            this._progressBar.Size = new Size(580, 20);
            // 
            // _stateLabel
            // 
            this._stateLabel.AutoSize = true;
            this._stateLabel.Location = new Point(10, 68);
            this._stateLabel.Name = "_stateLabel";
            // 
            // _viewButton
            // 
            this._viewButton.AutoSize = true;
            this._viewButton.Enabled = false;
            this._viewButton.Location = new Point(10, 100);
            this._viewButton.Name = "_viewButton";
            this._viewButton.Text = Strings.CollectViewReport;
            this._viewButton.Click += new EventHandler(this.ViewButton_Click);
            // 
            // _sendButton
            // 
            this._sendButton.AutoSize = true;
            this._sendButton.Enabled = false;
            this._sendButton.Location = new Point(160, 100);
            this._sendButton.Name = "_sendButton";
            this._sendButton.Text = Strings.CollectSendReport;
            this._sendButton.Click += new EventHandler(this.SendButton_Click);
            // 
            // _deleteCheckBox
            // 
            this._deleteCheckBox.AutoSize = true;
            this._deleteCheckBox.Location = new Point(10, 140);
            this._deleteCheckBox.Name = "_deleteCheckBox";
            this._deleteCheckBox.Text = Strings.CollectDeleteReport;
            // 
            // _notesLabel
            // 
            this._notesLabel.Location = new Point(10, 175);
            this._notesLabel.Name = "_notesLabel";
            this._notesLabel.Size = new Size(580, 100);
            // 
            // CollectView
            // 
            this.Controls.AddRange(new Control[] { this._headerLabel, this._progressBar, this._stateLabel,
                this._viewButton, this._sendButton, this._deleteCheckBox, this._notesLabel });
            this.Name = "CollectView";
            this.Size = new Size(600, 310);
            this.ResumeLayout(false);
        }
    }
}
