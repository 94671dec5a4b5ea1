/*
 * Lets the user pick one authentication method for the wizard: local authentication with default
 * or custom settings, RADIUS, or LDAP. The CheckedChanged handlers keep the boxes mutually
 * exclusive. Choosing RADIUS, LDAP or custom settings opens a modal dialog, and cancelling it
 * unchecks the box again. Each handler records the choice in the shared CreateUserContext and then
 * calls EnableControls, so Next is offered only while a complete choice stands. On Next the page
 * writes plugin order lists and per-plugin state flags through Settings.Get, then moves to
 * LocalAdminFallbackPage.
 */
using log4net;
using Microsoft.Win32;
using System;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using ixnoTia.Plugin.Ldap;

namespace TestWizard
{
    public class SelectPluginPage : Wizard.UI.InternalWizardPage
    {
        /// <summary>
        /// Shared wizard state that receives the selected plugin and the per-method option strings;
        /// supplied by the caller of the constructor.
        /// </summary>
        readonly CreateUserContext _context;
        ILog m_logger = LogManager.GetLogger("ConfigurationUI");

        /// <summary>
        /// Bit flags combined with OR into one int per plugin in SavePluginSettings; only
        /// AuthenticateEnabled and GatewayEnabled are used here.
        /// </summary>
        [Flags]
        public enum State {
            UIEnabled = 0x01,
            AuthenticateEnabled = 0x02,
            AuthorizeEnabled = 0x04,
            GatewayEnabled = 0x08,
            NotificationEnabled = 0x10
        }
        
        public SelectPluginPage(CreateUserContext context)
        {
            _context = context;
            InitializeComponent();

            // InitializeComponent has already checked the local and default-settings boxes, so
            // these assignments change no state and raise no CheckedChanged.
            this.localMachineCheckBox.Checked = true;
            this.useDefCheckBox.Enabled = true;
            this.useCustCheckBox.Enabled = true;
            this.useDefCheckBox.Checked = true;
            this.radiusCheckBox.Checked = false;
            this.ldapCheckBox.Checked = false;

        }

        /// <summary>
        /// Runs after every handler and on SetActive, so the Back/Next buttons always follow the
        /// current boxes.
        /// </summary>
        private void EnableControls()
        {
            // Next is offered only while some option is checked: local authentication counts with
            // one of its default or custom settings.
            if ((this.localMachineCheckBox.Checked && (this.useDefCheckBox.Checked || this.useCustCheckBox.Checked)) || this.radiusCheckBox.Checked || this.ldapCheckBox.Checked)
                this.SetWizardButtons(Wizard.UI.WizardButtons.Back | Wizard.UI.WizardButtons.Next);
            else
                this.SetWizardButtons(Wizard.UI.WizardButtons.Back);
        }

        /// <summary>
        /// Recomputes the buttons each time the page is shown, including on return through Back.
        /// </summary>
        private void SelectPluginPage_SetActive(object sender, CancelEventArgs e)
        {
            EnableControls();
        }

        private void SelectPluginPage_WizardNext(object sender, Wizard.UI.WizardPageEventArgs e)
        {
            m_logger.InfoFormat("Plugin selection completed.");

            // The handlers leave at most one of the three main boxes checked, so this chain picks
            // that one. Next is disabled when none is checked.
            if (this.localMachineCheckBox.Checked)
            {
                _context.PluginSelected = "LocalMachinePlugin";
                m_logger.InfoFormat("LocalMachinePlugin selected.");
            }
            else if (this.radiusCheckBox.Checked)
            {
                _context.PluginSelected = "RADIUSPlugin";
                m_logger.InfoFormat("RADIUS Plugin selected.");
            }
            else if (this.ldapCheckBox.Checked)
            {
                _context.PluginSelected = "LDAPPlugin";
                m_logger.InfoFormat("LDAP Plugin selected.");
            }

            // Settings are written only when the user leaves the page with Next, not while boxes
            // are toggled.
            SavePluginSettings();

            e.NewPage = "LocalAdminFallbackPage";
        }

        private void localMachineCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking the remote boxes fires their handlers, which set their options to "No".
            // Checking default settings fires useDefCheckBox_CheckedChanged, which clears custom
            // settings and stores "Default Settings".
            if (this.localMachineCheckBox.Checked)
            {
                this.radiusCheckBox.Checked = false;
                this.ldapCheckBox.Checked = false;
                this.useDefCheckBox.Enabled = true;
                this.useCustCheckBox.Enabled = true;
                this.useDefCheckBox.Checked = true;
                this.useCustCheckBox.Checked = false;
            }

            EnableControls();
        }

        private void radiusCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radiusCheckBox.Checked)
            {
                // Each assignment that changes a box re-enters that box's handler, for example
                // setting LocalMachineOption to "" when default settings is unchecked. That is why
                // the sub-options are cleared before being disabled.
                this.localMachineCheckBox.Checked = false;
                this.ldapCheckBox.Checked = false;
                this.useDefCheckBox.Checked = false;
                this.useCustCheckBox.Checked = false;
                this.useDefCheckBox.Enabled = false;
                this.useCustCheckBox.Enabled = false;
                RadiusSettingsForm form = new RadiusSettingsForm();
                // The result is read before Dispose, so disposing the form does not affect the
                // branch below.
                DialogResult result = form.ShowDialog();
                form.Dispose();
                if (result == DialogResult.OK)
                {
                    _context.RadiusPluginOption = "Yes";
                }
                else
                {
                    // Re-enters this handler's else branch, which stores "No". Local
                    // authentication stays unchecked, so nothing is selected and only Back
                    // remains.
                    this.radiusCheckBox.Checked = false;
                }
            }
            else
            {
                _context.RadiusPluginOption = "No";
            }
            
            EnableControls();
        }

        private void ldapCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (this.ldapCheckBox.Checked)
            {
                this.localMachineCheckBox.Checked = false;
                this.radiusCheckBox.Checked = false;
                this.useDefCheckBox.Checked = false;
                this.useCustCheckBox.Checked = false;
                this.useDefCheckBox.Enabled = false;
                this.useCustCheckBox.Enabled = false;
                // Configuration is the LDAP settings dialog from ixnoTia.Plugin.Ldap. It follows
                // the same OK/cancel pattern as the RADIUS branch.
                Configuration form = new Configuration();
                DialogResult result = form.ShowDialog();
                form.Dispose();
                if (result == DialogResult.OK)
                {
                    _context.LdapPluginOption = "Yes";
                }
                else
                {
                    this.ldapCheckBox.Checked = false;
                }
            }
            else
            {
                _context.LdapPluginOption = "No";
            }

            EnableControls();
        }

        private void useDefCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (this.useDefCheckBox.Checked)
            {
                // This does not uncheck localMachineCheckBox. Sub-options of local authentication
                // clear the remote choices instead. Unchecking custom settings empties the option,
                // so it is set after.
                this.useCustCheckBox.Checked = false;
                this.radiusCheckBox.Checked = false;
                this.ldapCheckBox.Checked = false;
                _context.LocalMachineOption = "Default Settings";
            }
            else
            {
                _context.LocalMachineOption = "";
            }

            EnableControls();
        }

        private void useCustCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (this.useCustCheckBox.Checked)
            {
                this.useDefCheckBox.Checked = false;
                this.radiusCheckBox.Checked = false;
                this.ldapCheckBox.Checked = false;

                // On cancel, unchecking custom settings re-enters this handler and stores "".
                // Default settings was already cleared, so local stays checked with no sub-option
                // and Next is withheld.
                LocalMachineSettingsForm form = new LocalMachineSettingsForm();
                DialogResult result = form.ShowDialog();
                form.Dispose();
                if (result == DialogResult.OK)
                {
                    _context.LocalMachineOption = "Custom Settings";
                }
                else
                {
                    this.useCustCheckBox.Checked = false;
                }
            }
            else
            {
                _context.LocalMachineOption = "";
            }

            EnableControls();
        }

        /// <summary>
        /// Each branch writes all four order lists and all three plugin state keys, so flags left
        /// by an earlier run are overwritten. Each order array lists plugin keys in the sequence
        /// they run.
        /// </summary>
        private void SavePluginSettings()
        {
            if (this.localMachineCheckBox.Checked)
            {
                // State is 0x02 | 0x08 = 10, meaning authentication and gateway are both enabled
                // for the first key.
                int state = 0;

                state |= (int)State.AuthenticateEnabled;
                state |= (int)State.GatewayEnabled;
                Settings.Get.SetSetting("IPluginAuthentication_Order", new string[] { "12FA152D-A2E3-4C8D-9535-5DCD49DFCB6D" });
                Settings.Get.SetSetting("IPluginAuthenticationGateway_Order", new string[] { "12FA152D-A2E3-4C8D-9535-5DCD49DFCB6D" });
                Settings.Get.SetSetting("IPluginAuthorization_Order", new string[] { });
                Settings.Get.SetSetting("IPluginEventNotifications_Order", new string[] { });

                Settings.Get.SetSetting("12FA152D-A2E3-4C8D-9535-5DCD49DFCB6D", state);
                Settings.Get.SetSetting("350047a0-2d0b-4e24-9f99-16cd18d6b142", 0); //Radius Plugin
                Settings.Get.SetSetting("0F52390B-C781-43AE-BD62-553C77FA4CF7", 0); //LDAP Plugin
            }

            if (this.radiusCheckBox.Checked)
            {
                // State is 0x02 = 2, meaning authentication only. The gateway order is empty and
                // the other two keys are set to 0.
                int state = 0;

                state |= (int)State.AuthenticateEnabled;

                Settings.Get.SetSetting("IPluginAuthentication_Order", new string[] { "350047a0-2d0b-4e24-9f99-16cd18d6b142" });
                Settings.Get.SetSetting("IPluginAuthenticationGateway_Order", new string[] { });
                Settings.Get.SetSetting("IPluginAuthorization_Order", new string[] { });
                Settings.Get.SetSetting("IPluginEventNotifications_Order", new string[] { });

                Settings.Get.SetSetting("12FA152D-A2E3-4C8D-9535-5DCD49DFCB6D", 0);
                Settings.Get.SetSetting("350047a0-2d0b-4e24-9f99-16cd18d6b142", state); //Radius Plugin
                Settings.Get.SetSetting("0F52390B-C781-43AE-BD62-553C77FA4CF7", 0); //LDAP Plugin
            }


            if (this.ldapCheckBox.Checked)
            {
                int state = 0;

                state |= (int)State.AuthenticateEnabled;

                // The LDAP key comes first and the first key follows it in authentication. The
                // first key alone handles the gateway stage, as label3 describes.
                Settings.Get.SetSetting("IPluginAuthentication_Order", new string[] { "0F52390B-C781-43AE-BD62-553C77FA4CF7", "12FA152D-A2E3-4C8D-9535-5DCD49DFCB6D" });
                Settings.Get.SetSetting("IPluginAuthenticationGateway_Order", new string[] { "12FA152D-A2E3-4C8D-9535-5DCD49DFCB6D" });
                Settings.Get.SetSetting("IPluginAuthorization_Order", new string[] { });
                Settings.Get.SetSetting("IPluginEventNotifications_Order", new string[] { });

                // 10 equals the value the local branch computes from AuthenticateEnabled |
                // GatewayEnabled.
                Settings.Get.SetSetting("12FA152D-A2E3-4C8D-9535-5DCD49DFCB6D", 10);
                Settings.Get.SetSetting("350047a0-2d0b-4e24-9f99-16cd18d6b142", 0); //Radius Plugin
                Settings.Get.SetSetting("0F52390B-C781-43AE-BD62-553C77FA4CF7", state); //LDAP Plugin
            }

        }


        /// <summary>
        /// Disposes the designer container when called from Dispose(), then lets the base page
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Builds the layout. Each handler is attached after its box's initial Checked value is
        /// set, so those values raise no events. The local checkboxes are children of groupBox1,
        /// placed over groupBox2, which has no controls of its own.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.ldapAuth = new System.Windows.Forms.GroupBox();
            this.ldapCheckBox = new System.Windows.Forms.CheckBox();
            this.useCustCheckBox = new System.Windows.Forms.CheckBox();
            this.useDefCheckBox = new System.Windows.Forms.CheckBox();
            this.radiusCheckBox = new System.Windows.Forms.CheckBox();
            this.localMachineCheckBox = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.ldapAuth.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.ldapAuth);
            this.groupBox1.Controls.Add(this.useCustCheckBox);
            this.groupBox1.Controls.Add(this.useDefCheckBox);
            this.groupBox1.Controls.Add(this.radiusCheckBox);
            this.groupBox1.Controls.Add(this.localMachineCheckBox);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Controls.Add(this.groupBox3);
            this.groupBox1.Location = new System.Drawing.Point(7, 81);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(530, 275);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            // 
            // ldapAuth
            // 
            this.ldapAuth.Controls.Add(this.label3);
            this.ldapAuth.Controls.Add(this.ldapCheckBox);
            this.ldapAuth.Location = new System.Drawing.Point(35, 190);
            this.ldapAuth.Name = "ldapAuth";
            this.ldapAuth.Size = new System.Drawing.Size(464, 79);
            this.ldapAuth.TabIndex = 9;
            this.ldapAuth.TabStop = false;
            this.ldapAuth.Text = "LDAP Authentication";
            // 
            // ldapCheckBox
            // 
            this.ldapCheckBox.AutoSize = true;
            this.ldapCheckBox.Location = new System.Drawing.Point(41, 56);
            this.ldapCheckBox.Name = "ldapCheckBox";
            this.ldapCheckBox.Size = new System.Drawing.Size(253, 17);
            this.ldapCheckBox.TabIndex = 0;
            this.ldapCheckBox.Text = "Use LDAP (E.g. Active Directory) Authentication";
            this.ldapCheckBox.UseVisualStyleBackColor = true;
            this.ldapCheckBox.CheckedChanged += new System.EventHandler(this.ldapCheckBox_CheckedChanged);
            // 
            // useCustCheckBox
            // 
            this.useCustCheckBox.AutoSize = true;
            this.useCustCheckBox.Location = new System.Drawing.Point(95, 142);
            this.useCustCheckBox.Name = "useCustCheckBox";
            this.useCustCheckBox.Size = new System.Drawing.Size(121, 17);
            this.useCustCheckBox.TabIndex = 4;
            this.useCustCheckBox.Text = "Use custom settings";
            this.useCustCheckBox.UseVisualStyleBackColor = true;
            this.useCustCheckBox.CheckedChanged += new System.EventHandler(this.useCustCheckBox_CheckedChanged);
            // 
            // useDefCheckBox
            // 
            this.useDefCheckBox.AutoSize = true;
            this.useDefCheckBox.Checked = true;
            this.useDefCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.useDefCheckBox.Location = new System.Drawing.Point(95, 109);
            this.useDefCheckBox.Name = "useDefCheckBox";
            this.useDefCheckBox.Size = new System.Drawing.Size(119, 17);
            this.useDefCheckBox.TabIndex = 3;
            this.useDefCheckBox.Text = "Use default settings";
            this.useDefCheckBox.UseVisualStyleBackColor = true;
            this.useDefCheckBox.CheckedChanged += new System.EventHandler(this.useDefCheckBox_CheckedChanged);
            // 
            // radiusCheckBox
            // 
            this.radiusCheckBox.AutoSize = true;
            this.radiusCheckBox.Location = new System.Drawing.Point(312, 77);
            this.radiusCheckBox.Name = "radiusCheckBox";
            this.radiusCheckBox.Size = new System.Drawing.Size(160, 17);
            this.radiusCheckBox.TabIndex = 2;
            this.radiusCheckBox.Text = "Use RADIUS Authentication";
            this.radiusCheckBox.UseVisualStyleBackColor = true;
            this.radiusCheckBox.CheckedChanged += new System.EventHandler(this.radiusCheckBox_CheckedChanged);
            // 
            // localMachineCheckBox
            // 
            this.localMachineCheckBox.AutoSize = true;
            this.localMachineCheckBox.Checked = true;
            this.localMachineCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.localMachineCheckBox.Location = new System.Drawing.Point(76, 77);
            this.localMachineCheckBox.Name = "localMachineCheckBox";
            this.localMachineCheckBox.Size = new System.Drawing.Size(145, 17);
            this.localMachineCheckBox.TabIndex = 1;
            this.localMachineCheckBox.Text = "Use Local Authentication";
            this.localMachineCheckBox.UseVisualStyleBackColor = true;
            this.localMachineCheckBox.CheckedChanged += new System.EventHandler(this.localMachineCheckBox_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(32, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(181, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Select Type of Authentication";
            // 
            // groupBox2
            // 
            this.groupBox2.Location = new System.Drawing.Point(34, 49);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(244, 134);
            this.groupBox2.TabIndex = 5;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Local Machine Authentication";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Location = new System.Drawing.Point(284, 50);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(215, 133);
            this.groupBox3.TabIndex = 8;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "RADIUS Authentication";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(23, 27);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(157, 39);
            this.label2.TabIndex = 0;
            this.label2.Text = "To use RADIUS authentication \r\nserver address, port, and other \r\nparameters must" +
    " be set.";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(39, 21);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(407, 26);
            this.label3.TabIndex = 1;
            this.label3.Text = "This will enable Local Machine plugin in the authentication and gateway stages, and" +
    " \r\nenable LDAP in the authentication stage.";
            // 
            // SelectPluginPage
            // 
            this.Controls.Add(this.groupBox1);
            this.Name = "SelectPluginPage";
            this.Size = new System.Drawing.Size(544, 359);
            this.SetActive += new System.ComponentModel.CancelEventHandler(this.SelectPluginPage_SetActive);
            this.WizardNext += new Wizard.UI.WizardPageEventHandler(this.SelectPluginPage_WizardNext);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ldapAuth.ResumeLayout(false);
            this.ldapAuth.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Designer container checked by Dispose; InitializeComponent adds nothing to it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox radiusCheckBox;
        private System.Windows.Forms.CheckBox localMachineCheckBox;
        private System.Windows.Forms.CheckBox useCustCheckBox;
        private System.Windows.Forms.CheckBox useDefCheckBox;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox ldapAuth;
        private System.Windows.Forms.CheckBox ldapCheckBox;
        private System.Windows.Forms.Label label3;
    }
}
