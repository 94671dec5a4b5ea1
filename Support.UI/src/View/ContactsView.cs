using System;
using System.Drawing;
using System.Windows.Forms;
using Zalnofen.UI.ViewModel;
using static Zalnofen.Core.Globalization.Locale;

namespace Zalnofen.UI.View
{
    /// <summary>
    /// The user's contact information and a file to attach to the report.
    /// </summary>
    public class ContactsView : UserControl
    {
        private readonly ContactsViewModel _viewModel;
        private TextBox _firstNameTextBox;
        private TextBox _lastNameTextBox;
        private TextBox _companyTextBox;
        private TextBox _emailTextBox;
        private TextBox _phoneTextBox;
        private TextBox _fileTextBox;
        private Button _browseButton;
        private Label _notesLabel;

        /// <summary>
        /// The e-mail address the user entered last, for the Collect step's Send.
        /// </summary>
        internal static string EnteredEmail = string.Empty;

        public ContactsView(ContactsViewModel viewModel)
        {
            _viewModel = viewModel;
            InitializeComponent();
            _notesLabel.Text = _viewModel.Notes;
        }

        public void TransferData()
        {
            _viewModel.StoreData(_firstNameTextBox.Text, _lastNameTextBox.Text, _companyTextBox.Text, _emailTextBox.Text, _phoneTextBox.Text, _fileTextBox.Text);
            EnteredEmail = _emailTextBox.Text;
        }

        public string GetEmailAddress()
        {
            return _emailTextBox.Text;
        }

        private void BrowseButton_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    _fileTextBox.Text = dialog.FileName;
            }
        }

        private TextBox AddField(string name, string label, int y)
        {
            Controls.Add(new Label { Text = label, Location = new Point(10, y + 3), AutoSize = true });
            var textBox = new TextBox { Name = name, Location = new Point(150, y), Width = 300 };
            Controls.Add(textBox);
            return textBox;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this._firstNameTextBox = AddField("_firstNameTextBox", Strings.ContactsFirstName, 10);
            this._lastNameTextBox = AddField("_lastNameTextBox", Strings.ContactsLastName, 40);
            this._companyTextBox = AddField("_companyTextBox", Strings.ContactsCompany, 70);
            this._emailTextBox = AddField("_emailTextBox", Strings.ContactsEmail, 100);
            this._phoneTextBox = AddField("_phoneTextBox", Strings.ContactsPhone, 130);
            this._fileTextBox = AddField("_fileTextBox", Strings.ContactsFile, 160);
            this._browseButton = new Button();
            this._notesLabel = new Label();
            // 
            // _browseButton
            // 
            this._browseButton.AutoSize = true;
            this._browseButton.Location = new Point(460, 158);
            this._browseButton.Name = "_browseButton";
            this._browseButton.Text = Strings.ContactsBrowse;
            this._browseButton.Click += new EventHandler(this.BrowseButton_Click);
            // 
            // _notesLabel
            // 
            this._notesLabel.Location = new Point(10, 200);
            this._notesLabel.Name = "_notesLabel";
            this._notesLabel.Size = new Size(580, 100);
            // 
            // ContactsView
            // 
            this.Controls.Add(this._browseButton);
            this.Controls.Add(this._notesLabel);
            this.Name = "ContactsView";
            this.Size = new Size(600, 310);
            this.ResumeLayout(false);
        }
    }
}
