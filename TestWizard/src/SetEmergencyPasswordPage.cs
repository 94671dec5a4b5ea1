using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Wizard.UI;

namespace TestWizard
{
    /// <summary>
    /// Three questions and their answers for the emergency login.
    /// </summary>
    public class SetEmergencyPasswordPage : InternalWizardPage
    {
        private readonly CreateUserContext _context;
        private readonly TextBox[] _questions = new TextBox[3];
        private readonly TextBox[] _answers = new TextBox[3];

        public SetEmergencyPasswordPage(CreateUserContext context)
        {
            _context = context;
            InitializeComponent();
        }

        private void EnableControls()
        {
            bool complete = _questions.Concat(_answers).All(box => box.Text.Trim().Length > 0);
            SetWizardButtons(complete ? WizardButtons.Back | WizardButtons.Next : WizardButtons.Back);
        }

        private void SetEmergencyPasswordPage_SetActive(object sender, CancelEventArgs e)
        {
            EnableControls();
        }

        private void SetEmergencyPasswordPage_WizardNext(object sender, WizardPageEventArgs e)
        {
            _context.EmergencyQuestion1 = _questions[0].Text.Trim();
            _context.EmergencyQuestion2 = _questions[1].Text.Trim();
            _context.EmergencyQuestion3 = _questions[2].Text.Trim();
            _context.EmergencyAnswer1 = _answers[0].Text.Trim();
            _context.EmergencyAnswer2 = _answers[1].Text.Trim();
            _context.EmergencyAnswer3 = _answers[2].Text.Trim();
        }

        private TextBox AddField(string name, string label, int y)
        {
            Controls.Add(new Label { Text = label, AutoSize = true, Location = new System.Drawing.Point(30, y + 3) });
            var textBox = new TextBox { Name = name, Location = new System.Drawing.Point(130, y), Size = new System.Drawing.Size(380, 20) };
            textBox.TextChanged += (sender, e) => EnableControls();
            Controls.Add(textBox);
            return textBox;
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            for (int i = 0; i < 3; i++)
            {
                _questions[i] = AddField("question" + (i + 1) + "TextBox", "Question " + (i + 1) + ":", 95 + i * 85);
                _answers[i] = AddField("answer" + (i + 1) + "TextBox", "Answer " + (i + 1) + ":", 125 + i * 85);
            }
            // 
            // SetEmergencyPasswordPage
            // 
            this.Name = "SetEmergencyPasswordPage";
            this.Size = new System.Drawing.Size(544, 359);
            this.SetActive += new CancelEventHandler(this.SetEmergencyPasswordPage_SetActive);
            this.WizardNext += new WizardPageEventHandler(this.SetEmergencyPasswordPage_WizardNext);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
