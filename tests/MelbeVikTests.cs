using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Security.Tests
{
    public class MelbeVikTests : System.IDisposable
    {
        const string Key = @"Software\Zalnofen\Profiles\securitytests";

        public void Dispose() { Registry.LocalMachine.DeleteSubKeyTree(Key, false); }

        static string Value(string name)
        {
            using (var key = Registry.LocalMachine.OpenSubKey(Key))
                return (string)key?.GetValue(name);
        }

        static MelbeVik.MelbeVik Fill(params string[] answers)
        {
            var form = new MelbeVik.MelbeVik();
            form.Show();
            Helpers.Find<TextBox>(form, "userNameTextBox").Text = "securitytests";
            for (int i = 1; i <= 3; i++)
            {
                Helpers.Find<TextBox>(form, "question" + i + "TextBox").Text = "Question " + i;
                Helpers.Find<TextBox>(form, "answer" + i + "TextBox").Text = answers[i - 1];
            }
            return form;
        }

        [Fact]
        public void AnswersAreStoredEncryptedUnderTheKeyOfAllThree()
        {
            Helpers.Click(Fill("Rex", "Oslo", "Blue"), "okButton");
            Assert.Equal("Question 2", Value("q2"));
            string a1 = Value("a1");
            Assert.NotEqual("Rex", a1);
            Assert.Equal(TestWizard.EncryptDecrypt.EncryptString("Rex", "rexosloblue"), a1);

            Helpers.Click(Fill("Rex", "Oslo", "Green"), "okButton");
            Assert.NotEqual(a1, Value("a1"));
        }

        [Fact]
        public void AnEmptyAnswerIsRefusedAndNothingIsStored()
        {
            var form = Fill("Rex", "", "Blue");
            Assert.Equal(1, Helpers.DismissingDialogs(() => Helpers.Click(form, "okButton")));
            Assert.Null(Value("a1"));
            Assert.False(form.IsDisposed);
            form.Close();
        }
    }
}
