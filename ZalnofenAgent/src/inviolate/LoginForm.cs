using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace ZalnofenAgent.inviolate
{
    /// <summary>
    /// Logs a user into the Inviolate vault. An unknown user name makes a new account. The profile
    /// keeps a verifier of the master password (never the password) and the time the account was
    /// made; the vault's key is derived from the password and that time.
    /// </summary>
    public partial class LoginForm : Form
    {
        private const int Iterations = 10000;

        public string Username { get; private set; }
        public byte[] SecretKeyData { get; private set; }
        public string TimeAccountCreated { get; private set; }

        public LoginForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The InviolateProfiles row (id, user name, verifier, time) of the user, or null.
        /// </summary>
        internal static string[] FindProfile(string userName)
        {
            string[][] profiles = SQLiteHandler.getInviolateProfiles();
            return profiles == null ? null : profiles.FirstOrDefault(p => p[1] == userName);
        }

        private static byte[] Derive(string password, string purpose, string timeAccountCreated)
        {
            using (var pbkdf2 = new Rfc2898DeriveBytes(password, Encoding.UTF8.GetBytes(purpose + timeAccountCreated), Iterations, HashAlgorithmName.SHA256))
            {
                return pbkdf2.GetBytes(32);
            }
        }

        internal static string Verifier(string password, string timeAccountCreated)
        {
            return Convert.ToBase64String(Derive(password, "Inviolate verifier ", timeAccountCreated));
        }

        internal static byte[] SecretKey(string password, string timeAccountCreated)
        {
            return Derive(password, "Inviolate key ", timeAccountCreated);
        }

        private void loginButton_Click(object sender, EventArgs e)
        {
            string userName = userNameTextBox.Text.Trim();
            string password = passwordTextBox.Text;
            if (userName.Length == 0 || password.Length == 0)
            {
                MessageBox.Show("Enter a user name and a master password.", "Inviolate", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (!SQLiteHandler.DataBaseExists)
            {
                SQLiteHandler.createDatabaseAndTables();
            }
            if (!SQLiteHandler.verifyDatabaseSchema())
            {
                MessageBox.Show(SQLiteHandler.LastError, "Inviolate", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            string[] profile = FindProfile(userName);
            string timeAccountCreated;
            if (profile == null)
            {
                timeAccountCreated = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString(CultureInfo.InvariantCulture);
                if (!SQLiteHandler.addInviolateProfileEntry(userName, Verifier(password, timeAccountCreated), timeAccountCreated))
                {
                    MessageBox.Show(SQLiteHandler.LastError, "Inviolate", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            else
            {
                timeAccountCreated = profile[3];
                if (Verifier(password, timeAccountCreated) != profile[2])
                {
                    passwordTextBox.Clear();
                    MessageBox.Show("Wrong master password.", "Inviolate", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }

            Username = userName;
            TimeAccountCreated = timeAccountCreated;
            SecretKeyData = SecretKey(password, timeAccountCreated);
            DialogResult = DialogResult.OK;
        }
    }
}
