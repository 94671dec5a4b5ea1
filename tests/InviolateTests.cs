using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZalnofenAgent;
using ZalnofenAgent.inviolate;

namespace Security.Tests
{
    /// <summary>The agent's Inviolate password vault.</summary>
    public class InviolateTests : IDisposable
    {
        readonly string config = Path.Combine(Path.GetTempPath(), "inviolate-" + Guid.NewGuid());

        public InviolateTests()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
            if (Directory.Exists(config))
                Directory.Delete(config, true);
        }

        /// <summary>Logs in; returns the form, whose DialogResult is OK on success, and how many boxes it showed.</summary>
        static LoginForm Login(string user, string password, out int boxes)
        {
            var form = new LoginForm();
            form.Show();
            Helpers.Find<TextBox>(form, "userNameTextBox").Text = user;
            Helpers.Find<TextBox>(form, "passwordTextBox").Text = password;
            boxes = Helpers.DismissingDialogs(() => Helpers.Click(form, "loginButton"));
            form.Close();
            return form;
        }

        static LoginForm Login(string user, string password)
        {
            int boxes;
            LoginForm form = Login(user, password, out boxes);
            Assert.Equal(DialogResult.OK, form.DialogResult);
            return form;
        }

        static MainForm Vault(LoginForm login)
        {
            var form = new MainForm(login.Username, login.SecretKeyData, login.TimeAccountCreated);
            form.Show();
            return form;
        }

        static void Fill(Form form, params string[] values)
        {
            string[] boxes = { "groupTextBox", "nameTextBox", "recordUserNameTextBox", "urlTextBox", "descriptionTextBox", "passwordTextBox" };
            for (int i = 0; i < values.Length; i++)
                Helpers.Find<TextBox>(form, boxes[i]).Text = values[i];
        }

        static string ShownPassword(MainForm vault, int record)
        {
            Helpers.Find<ListView>(vault, "recordsListView").Items[record].Selected = true;
            Helpers.Click(vault, "showButton");
            return Helpers.Find<TextBox>(vault, "passwordTextBox").Text;
        }

        [Fact]
        public void AnAccountIsMadeAndLoggedIntoAgain()
        {
            int boxes;
            LoginForm first = Login("jane", "master secret", out boxes);
            Assert.Equal(DialogResult.OK, first.DialogResult);
            Assert.Equal(1, boxes);
            Assert.True(SQLiteHandler.verifyDatabaseSchema());
            LoginForm again = Login("jane", "master secret");
            Assert.Equal("jane", again.Username);
            Assert.Equal(first.TimeAccountCreated, again.TimeAccountCreated);
            Assert.Equal(first.SecretKeyData, again.SecretKeyData);
            Assert.NotEqual(first.SecretKeyData, Login("john", "master secret").SecretKeyData);
        }

        [Fact]
        public void TheTrayMenuOpensInviolateAgainOnceTheVaultIsClosed()
        {
            Login("jane", "master secret");
            ContextMenuStrip menu = null;
            Helpers.DismissingDialogs(() => menu = new ContextMenus().Create());
            ToolStripMenuItem[] items = menu.Items.OfType<ToolStripMenuItem>().Where(i => i.Text.Contains("Inviolate")).ToArray();
            Assert.Equal(new[] { true, false }, items.Select(i => i.Enabled));
            Assert.Equal(2, Helpers.DismissingDialogs(items[0].PerformClick, dialog =>
            {
                if (dialog is LoginForm)
                {
                    Helpers.Find<TextBox>(dialog, "userNameTextBox").Text = "jane";
                    Helpers.Find<TextBox>(dialog, "passwordTextBox").Text = "master secret";
                    Helpers.Click(dialog, "loginButton");
                }
                else
                    dialog.Close();
            }));
            Assert.Equal(new[] { true, true }, items.Select(i => i.Enabled));
        }

        [Fact]
        public void RecordsAreAddedEditedAndReadBackInANewVault()
        {
            LoginForm login = Login("jane", "master secret");
            MainForm vault = Vault(login);
            Fill(vault, "Mail", "Work", "jane@example.com", "", "", "mail password");
            Helpers.Click(vault, "addButton");
            Fill(vault, "Bank", "Savings", "", "https://bank.example.com", "joint", "bank password");
            Helpers.Click(vault, "addButton");
            vault.Close();

            vault = Vault(Login("jane", "master secret"));
            ListView list = Helpers.Find<ListView>(vault, "recordsListView");
            Assert.Equal(new[] { "Mail|Work|jane@example.com||", "Bank|Savings||https://bank.example.com|joint" },
                list.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))));
            Assert.Equal("", Helpers.Find<TextBox>(vault, "passwordTextBox").Text);
            Assert.Equal("mail password", ShownPassword(vault, 0));

            list.Items[0].Selected = false;
            list.Items[1].Selected = true;
            Fill(vault, "Bank", "Old savings", "", "", "closed", "new bank password");
            Helpers.Click(vault, "updateButton");
            Assert.Equal("Old savings", list.Items[1].SubItems[1].Text);
            Assert.Equal("new bank password", ShownPassword(vault, 1));
            Helpers.Click(vault, "deleteButton");
            Assert.Single(list.Items);
            vault.Close();
        }

        [Fact]
        public void DeletingTheAccountTakesItsRecordsAndTheNextLoginMakesANewOne()
        {
            LoginForm login = Login("jane", "master secret");
            MainForm vault = Vault(login);
            Fill(vault, "Mail", "Work", "", "", "", "mail password");
            Helpers.Click(vault, "addButton");
            vault.Close();

            var delete = new DeleteInviolateAccount();
            delete.Show();
            Helpers.Find<TextBox>(delete, "userNameTextBox").Text = "jane";
            Helpers.Find<TextBox>(delete, "passwordTextBox").Text = "wrong";
            Assert.Equal(1, Helpers.DismissingDialogs(() => Helpers.Click(delete, "deleteButton")));
            Assert.NotNull(LoginForm.FindProfile("jane"));
            Helpers.Find<TextBox>(delete, "passwordTextBox").Text = "master secret";
            Helpers.Click(delete, "deleteButton");
            Assert.Equal(DialogResult.OK, delete.DialogResult);
            delete.Close();

            Assert.Null(LoginForm.FindProfile("jane"));
            Assert.Empty(SQLiteHandler.getInviolateRecords("jane"));
            LoginForm fresh = Login("jane", "another secret");
            Assert.NotEqual(login.SecretKeyData, fresh.SecretKeyData);
            Assert.Empty(SQLiteHandler.getInviolateRecords("jane"));
        }

        [Fact]
        public void NoColumnHoldsAPasswordAndAWrongPasswordOpensNothing()
        {
            LoginForm login = Login("jane", "master secret");
            MainForm vault = Vault(login);
            Fill(vault, "Mail", "Work", "", "", "", "mail password");
            Helpers.Click(vault, "addButton");
            vault.Close();

            string[] stored = SQLiteHandler.getInviolateRecords("jane").Single().Concat(LoginForm.FindProfile("jane")).ToArray();
            Assert.DoesNotContain(stored, v => v.Contains("mail password") || v.Contains("master secret"));

            int boxes;
            LoginForm wrong = Login("jane", "master secreT", out boxes);
            Assert.NotEqual(DialogResult.OK, wrong.DialogResult);
            Assert.Equal(1, boxes);
            Assert.Null(wrong.SecretKeyData);

            // A vault opened with another key shows no password.
            vault = new MainForm("jane", LoginForm.SecretKey("master secreT", login.TimeAccountCreated), login.TimeAccountCreated);
            vault.Show();
            Assert.Equal(1, Helpers.DismissingDialogs(() => ShownPassword(vault, 0)));
            Assert.Equal("", Helpers.Find<TextBox>(vault, "passwordTextBox").Text);
            vault.Close();
        }
    }
}
