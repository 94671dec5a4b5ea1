using System;
using System.ComponentModel;
using System.Windows.Forms;
using Wizard.UI;

namespace TestWizard
{
    /// <summary>
    /// What Zalnofen secures: websites, the workstation, or both. For websites alone the GINA
    /// service and its credential provider are to be stopped, which ServiceAndCPController does.
    /// </summary>
    public class SecurityOptionsPage : InternalWizardPage
    {
        private readonly CreateUserContext _context;
        private RadioButton websiteRadioButton;
        private RadioButton workstationRadioButton;
        private RadioButton bothRadioButton;

        public SecurityOptionsPage(CreateUserContext context)
        {
            _context = context;
            InitializeComponent();
        }

        private void EnableControls()
        {
            bool chosen = websiteRadioButton.Checked || workstationRadioButton.Checked || bothRadioButton.Checked;
            SetWizardButtons(chosen ? WizardButtons.Back | WizardButtons.Next : WizardButtons.Back);
        }

        private void SecurityOptionsPage_SetActive(object sender, CancelEventArgs e)
        {
            EnableControls();
        }

        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            EnableControls();
        }

        private void SecurityOptionsPage_WizardNext(object sender, WizardPageEventArgs e)
        {
            if (websiteRadioButton.Checked)
            {
                _context.TypeofSecurity = "Website";
                using (var controller = new ServiceAndCPController())
                {
                    controller.ShowDialog(this);
                }
            }
            else if (workstationRadioButton.Checked)
            {
                _context.TypeofSecurity = "Workstation";
            }
            else
            {
                _context.TypeofSecurity = "Both";
            }
        }

        private static RadioButton NewRadioButton(string name, string text, int y)
        {
            return new RadioButton { Name = name, Text = text, AutoSize = true, Location = new System.Drawing.Point(60, y) };
        }

        private void InitializeComponent()
        {
            this.websiteRadioButton = NewRadioButton("websiteRadioButton", "Website Access Security", 110);
            this.workstationRadioButton = NewRadioButton("workstationRadioButton", "Workstation Security", 145);
            this.bothRadioButton = NewRadioButton("bothRadioButton", "Both Website Access and Workstation Security", 180);
            this.SuspendLayout();
            this.websiteRadioButton.CheckedChanged += new EventHandler(this.radioButton_CheckedChanged);
            this.workstationRadioButton.CheckedChanged += new EventHandler(this.radioButton_CheckedChanged);
            this.bothRadioButton.CheckedChanged += new EventHandler(this.radioButton_CheckedChanged);
            // 
            // SecurityOptionsPage
            // 
            this.Controls.Add(this.websiteRadioButton);
            this.Controls.Add(this.workstationRadioButton);
            this.Controls.Add(this.bothRadioButton);
            this.Name = "SecurityOptionsPage";
            this.Size = new System.Drawing.Size(544, 359);
            this.SetActive += new CancelEventHandler(this.SecurityOptionsPage_SetActive);
            this.WizardNext += new WizardPageEventHandler(this.SecurityOptionsPage_WizardNext);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
