using System;
using System.Windows.Forms;

namespace ZalnofenAgent.inviolate
{
    /// <summary>
    /// Deletes an Inviolate account, with all its records, once its master password is confirmed.
    /// </summary>
    public partial class DeleteInviolateAccount : Form
    {
        public DeleteInviolateAccount()
        {
            InitializeComponent();
        }

        private void deleteButton_Click(object sender, EventArgs e)
        {
            string[] profile = LoginForm.FindProfile(userNameTextBox.Text.Trim());
            if (profile == null || LoginForm.Verifier(passwordTextBox.Text, profile[3]) != profile[2])
            {
                passwordTextBox.Clear();
                MessageBox.Show("Wrong user name or master password.", "Inviolate", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (!SQLiteHandler.deleteInviolateRecords(profile[1], true))
            {
                MessageBox.Show(SQLiteHandler.LastError, "Inviolate", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
