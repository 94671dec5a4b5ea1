using System;
using System.Windows.Forms;

namespace ZalnofenAgent
{
    /// <summary>
    /// Lists the OTP profiles as "user/device" and deletes the checked ones.
    /// </summary>
    partial class FormDeleteProfiles : Form
    {
        public FormDeleteProfiles(string[] profileNames)
        {
            InitializeComponent();
            profilesListBox.Items.AddRange(profileNames);
        }

        private void deleteButton_Click(object sender, EventArgs e)
        {
            for (int i = profilesListBox.CheckedItems.Count - 1; i >= 0; i--)
            {
                string profile = (string)profilesListBox.CheckedItems[i];
                int slash = profile.IndexOf('/');
                if (!SQLiteHandler.deleteOneOTPDevice(profile.Substring(0, slash), profile.Substring(slash + 1)))
                {
                    MessageBox.Show(SQLiteHandler.LastError, "Zalnofen", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                profilesListBox.Items.Remove(profile);
            }
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
