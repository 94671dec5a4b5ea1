using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace ZalnofenAgent.inviolate
{
    /// <summary>
    /// The Inviolate vault of one user: the records listed, added, edited and deleted. A record's
    /// password is stored encrypted with AES under a key made from the vault's key and the record's
    /// salt_one, and authenticated with an HMAC keyed from salt_two: data_one holds the IV,
    /// data_two the cipher text and data_three the HMAC. It is decrypted only when asked.
    /// </summary>
    public partial class MainForm : Form
    {
        // Columns of SQLiteHandler.getInviolateRecords.
        private const int Group = 1, RecordName = 2, DataThree = 3, DataOne = 4, DataTwo = 5, Description = 6, SaltOne = 7, SaltTwo = 8, Url = 9, RecordUserName = 10;

        private readonly string m_UserName;
        private readonly byte[] m_SecretKey;
        private string[][] m_Records = new string[0][];

        public MainForm(string username, byte[] secretKeyData, string timeAccountCreated)
        {
            InitializeComponent();
            m_UserName = username;
            m_SecretKey = secretKeyData;
            Text = string.Format("Inviolate - {0} (since {1:d})", username, DateTimeOffset.FromUnixTimeMilliseconds(long.Parse(timeAccountCreated)).LocalDateTime);
            LoadRecords();
        }

        private void LoadRecords()
        {
            m_Records = SQLiteHandler.getInviolateRecords(m_UserName);
            if (!SQLiteHandler.NoLastError)
                MessageBox.Show(SQLiteHandler.LastError, "Inviolate", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            recordsListView.Items.Clear();
            foreach (string[] record in m_Records)
            {
                recordsListView.Items.Add(new ListViewItem(new[] { record[Group], record[RecordName], record[RecordUserName].Trim(), record[Url].Trim(), record[Description].Trim() }));
            }
        }

        private string[] SelectedRecord
        {
            get { return recordsListView.SelectedIndices.Count == 0 ? null : m_Records[recordsListView.SelectedIndices[0]]; }
        }

        /// <summary>
        /// The store refuses empty values, so a blank optional field is kept as one space.
        /// </summary>
        private static string Stored(string text)
        {
            return text.Length == 0 ? " " : text;
        }

        private byte[] RecordKey(string salt)
        {
            using (var hmac = new HMACSHA256(m_SecretKey))
            {
                return hmac.ComputeHash(Convert.FromBase64String(salt));
            }
        }

        private static byte[] Mac(byte[] key, byte[] iv, byte[] cipherText)
        {
            using (var hmac = new HMACSHA256(key))
            {
                return hmac.ComputeHash(iv.Concat(cipherText).ToArray());
            }
        }

        /// <summary>
        /// Encrypts a password under two new salts: data_three, data_one, data_two, salt_one, salt_two.
        /// </summary>
        private string[] Encrypt(string password)
        {
            byte[] saltOne = new byte[16], saltTwo = new byte[16];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(saltOne);
                random.GetBytes(saltTwo);
            }
            string[] salts = { Convert.ToBase64String(saltOne), Convert.ToBase64String(saltTwo) };
            using (var aes = Aes.Create())
            {
                aes.Key = RecordKey(salts[0]);
                aes.GenerateIV();
                byte[] plain = Encoding.UTF8.GetBytes(password);
                byte[] cipherText;
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    cipherText = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                }
                byte[] mac = Mac(RecordKey(salts[1]), aes.IV, cipherText);
                return new[] { Convert.ToBase64String(mac), Convert.ToBase64String(aes.IV), Convert.ToBase64String(cipherText), salts[0], salts[1] };
            }
        }

        /// <summary>
        /// The record's password, or null when its HMAC does not match under this vault's key.
        /// </summary>
        private string Decrypt(string[] record)
        {
            byte[] iv = Convert.FromBase64String(record[DataOne]);
            byte[] cipherText = Convert.FromBase64String(record[DataTwo]);
            if (Convert.ToBase64String(Mac(RecordKey(record[SaltTwo]), iv, cipherText)) != record[DataThree])
                return null;
            using (var aes = Aes.Create())
            using (ICryptoTransform decryptor = aes.CreateDecryptor(RecordKey(record[SaltOne]), iv))
            {
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipherText, 0, cipherText.Length));
            }
        }

        private void recordsListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            string[] record = SelectedRecord;
            groupTextBox.Text = record == null ? "" : record[Group];
            nameTextBox.Text = record == null ? "" : record[RecordName];
            recordUserNameTextBox.Text = record == null ? "" : record[RecordUserName].Trim();
            urlTextBox.Text = record == null ? "" : record[Url].Trim();
            descriptionTextBox.Text = record == null ? "" : record[Description].Trim();
            passwordTextBox.Clear();
            passwordTextBox.UseSystemPasswordChar = true;
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            if (groupTextBox.Text.Trim().Length == 0 || nameTextBox.Text.Trim().Length == 0 || passwordTextBox.Text.Length == 0)
            {
                MessageBox.Show("A record needs a group, a name and a password.", "Inviolate", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            string[] secret = Encrypt(passwordTextBox.Text);
            if (!SQLiteHandler.addInviolateRecordEntry(m_UserName, groupTextBox.Text.Trim(), nameTextBox.Text.Trim(), secret[0], secret[1], secret[2],
                Stored(descriptionTextBox.Text), secret[3], secret[4], Stored(urlTextBox.Text), Stored(recordUserNameTextBox.Text)))
            {
                MessageBox.Show(SQLiteHandler.LastError, "Inviolate", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            LoadRecords();
        }

        /// <summary>
        /// Changes the selected record's name, user name, web address and description, and its
        /// password when one is entered; its group stays.
        /// </summary>
        private void updateButton_Click(object sender, EventArgs e)
        {
            string[] record = SelectedRecord;
            if (record == null || nameTextBox.Text.Trim().Length == 0)
                return;
            string[] secret = passwordTextBox.Text.Length == 0 ? new[] { "", "", "", "", "" } : Encrypt(passwordTextBox.Text);
            if (!SQLiteHandler.updateInviolateRecordEntry(m_UserName, record[Group], record[RecordName], secret[0], secret[1], secret[2],
                Stored(descriptionTextBox.Text), secret[3], secret[4], Stored(urlTextBox.Text), Stored(recordUserNameTextBox.Text), nameTextBox.Text.Trim()))
            {
                MessageBox.Show(SQLiteHandler.LastError, "Inviolate", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            LoadRecords();
        }

        private void deleteButton_Click(object sender, EventArgs e)
        {
            string[] record = SelectedRecord;
            if (record == null)
                return;
            if (!SQLiteHandler.deleteOneInviolateRecord(m_UserName, record[Group], record[RecordName]))
            {
                MessageBox.Show(SQLiteHandler.LastError, "Inviolate", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            LoadRecords();
        }

        private void showButton_Click(object sender, EventArgs e)
        {
            string[] record = SelectedRecord;
            if (record == null)
                return;
            string password = Decrypt(record);
            if (password == null)
            {
                MessageBox.Show("The record's password can't be decrypted with this account's key.", "Inviolate", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            passwordTextBox.UseSystemPasswordChar = false;
            passwordTextBox.Text = password;
        }
    }
}
