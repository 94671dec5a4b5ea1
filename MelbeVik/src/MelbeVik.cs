using System;
using System.Windows.Forms;
using Microsoft.Win32;
using TestWizard;

namespace MelbeVik
{
    /// <summary>
    /// Sets up the emergency login of a user as the configuration wizard does: three questions and
    /// their answers, each answer encrypted under the three answers joined.
    /// </summary>
    public partial class MelbeVik : Form
    {
        public MelbeVik()
        {
            InitializeComponent();
            userNameTextBox.Text = Environment.UserName;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            if (answer1TextBox.Text.Length == 0 || answer2TextBox.Text.Length == 0 || answer3TextBox.Text.Length == 0)
            {
                MessageBox.Show("Please answer all three questions.", "Zalnofen Emergency Login Setup",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            string encKey = answer1TextBox.Text.ToLower() + answer2TextBox.Text.ToLower() + answer3TextBox.Text.ToLower();

            try
            {
                using (var key = Registry.LocalMachine.CreateSubKey("Software\\Zalnofen\\Profiles\\" + userNameTextBox.Text))
                {
                    key.SetValue("q1", question1TextBox.Text, RegistryValueKind.String);
                    key.SetValue("q2", question2TextBox.Text, RegistryValueKind.String);
                    key.SetValue("q3", question3TextBox.Text, RegistryValueKind.String);

                    key.SetValue("a1", EncryptDecrypt.EncryptString(answer1TextBox.Text, encKey), RegistryValueKind.String);
                    key.SetValue("a2", EncryptDecrypt.EncryptString(answer2TextBox.Text, encKey), RegistryValueKind.String);
                    key.SetValue("a3", EncryptDecrypt.EncryptString(answer3TextBox.Text, encKey), RegistryValueKind.String);
                }
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Emergency Password setup failure.\n" + ex.Message, "Zalnofen Emergency Login Setup",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
