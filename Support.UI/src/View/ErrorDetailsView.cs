using System;
using System.Drawing;
using System.Windows.Forms;
using Zalnofen.UI.ViewModel;
using static Zalnofen.Core.Globalization.Locale;

namespace Zalnofen.UI.View
{
    /// <summary>
    /// The issue: application, severity, report type, description, and the ticket number of an
    /// earlier report when it is not a new one.
    /// </summary>
    public class ErrorDetailsView : UserControl
    {
        private readonly ErrorDetailsViewModel _viewModel;
        private Label _appLabel;
        private ComboBox _appComboBox;
        private Label _severityLabel;
        private ComboBox _severityComboBox;
        private Label _typeLabel;
        private ComboBox _typeComboBox;
        private CheckBox _newCheckBox;
        private Label _ticketLabel;
        private TextBox _ticketTextBox;
        private Label _descriptionLabel;
        private TextBox _descriptionTextBox;
        private LinkLabel _exampleLinkLabel;

        /// <summary>
        /// What the user entered last, for the Collect step's Send.
        /// </summary>
        internal static string EnteredSeverity = string.Empty;
        internal static string EnteredType = string.Empty;
        internal static string EnteredTicketID = string.Empty;

        public ErrorDetailsView(ErrorDetailsViewModel viewModel)
        {
            _viewModel = viewModel;
            InitializeComponent();

            string application;
            _appComboBox.Items.AddRange(_viewModel.GetApplications(out application).ToArray());
            _appComboBox.SelectedItem = application;
            _severityComboBox.Items.AddRange(_viewModel.GetSeverityLevels());
            _typeComboBox.Items.AddRange(_viewModel.GetReportTypes());
            _exampleLinkLabel.Visible = _viewModel.CanShowExample();
        }

        public void TransferData()
        {
            _viewModel.StoreData(_appComboBox.Text, _severityComboBox.SelectedIndex, _typeComboBox.SelectedIndex, _descriptionTextBox.Text, GetTicketID());
            EnteredSeverity = _severityComboBox.Text;
            EnteredType = _typeComboBox.Text;
            EnteredTicketID = _newCheckBox.Checked ? string.Empty : GetTicketID();
        }

        public string GetTicketID()
        {
            return _ticketTextBox.Text;
        }

        public bool GetNewCheckBoxStatus()
        {
            return _newCheckBox.Checked;
        }

        private void NewCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            _ticketTextBox.Enabled = !_newCheckBox.Checked;
        }

        private void ExampleLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            _viewModel.ShowExample();
        }

        private static Label NewLabel(string name, string text, int y)
        {
            return new Label { Name = name, Text = text, Location = new Point(10, y + 3), AutoSize = true };
        }

        private static ComboBox NewComboBox(string name, int y)
        {
            return new ComboBox { Name = name, DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(150, y), Width = 300 };
        }

        private void InitializeComponent()
        {
            this._appLabel = NewLabel("_appLabel", Strings.DetailsApp, 10);
            this._appComboBox = NewComboBox("_appComboBox", 10);
            this._severityLabel = NewLabel("_severityLabel", Strings.DetailsSeverity, 40);
            this._severityComboBox = NewComboBox("_severityComboBox", 40);
            this._typeLabel = NewLabel("_typeLabel", Strings.DetailsReportType, 70);
            this._typeComboBox = NewComboBox("_typeComboBox", 70);
            this._newCheckBox = new CheckBox();
            this._ticketLabel = NewLabel("_ticketLabel", TemplateStrings.ReportReference + ":", 100);
            this._ticketTextBox = new TextBox();
            this._descriptionLabel = new Label();
            this._descriptionTextBox = new TextBox();
            this._exampleLinkLabel = new LinkLabel();
            this.SuspendLayout();
            // 
            // _newCheckBox
            // 
            this._newCheckBox.AutoSize = true;
            this._newCheckBox.Checked = true;
            this._newCheckBox.Location = new Point(460, 102);
            this._newCheckBox.Name = "_newCheckBox";
            this._newCheckBox.Text = "New";
            this._newCheckBox.CheckedChanged += new EventHandler(this.NewCheckBox_CheckedChanged);
            // 
            // _ticketTextBox
            // 
            this._ticketTextBox.Enabled = false;
            this._ticketTextBox.Location = new Point(150, 100);
            this._ticketTextBox.Name = "_ticketTextBox";
            this._ticketTextBox.Width = 300;
            // 
            // _descriptionLabel
            // 
            this._descriptionLabel.Location = new Point(10, 132);
            this._descriptionLabel.Name = "_descriptionLabel";
            this._descriptionLabel.Size = new Size(580, 30);
            this._descriptionLabel.Text = Strings.DetailsDescription;
            // 
            // _descriptionTextBox
            // 
            this._descriptionTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._descriptionTextBox.Location = new Point(10, 165);
            this._descriptionTextBox.Multiline = true;
            this._descriptionTextBox.Name = "_descriptionTextBox";
            this._descriptionTextBox.ScrollBars = ScrollBars.Vertical;
            this._descriptionTextBox.Size = new Size(580, 110);
            // 
            // _exampleLinkLabel
            // 
            this._exampleLinkLabel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this._exampleLinkLabel.AutoSize = true;
            this._exampleLinkLabel.Location = new Point(10, 283);
            this._exampleLinkLabel.Name = "_exampleLinkLabel";
            this._exampleLinkLabel.Text = Strings.DetailsExample;
            this._exampleLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.ExampleLinkLabel_LinkClicked);
            // 
            // ErrorDetailsView
            // 
            this.Controls.AddRange(new Control[] { this._appLabel, this._appComboBox, this._severityLabel, this._severityComboBox,
                this._typeLabel, this._typeComboBox, this._ticketLabel, this._ticketTextBox, this._newCheckBox,
                this._descriptionLabel, this._descriptionTextBox, this._exampleLinkLabel });
            this.Name = "ErrorDetailsView";
            this.Size = new Size(600, 310);
            this.ResumeLayout(false);
        }
    }
}
