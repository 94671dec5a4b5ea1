namespace TestWizard
{
    partial class LocalMachineSettingsForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.alwaysAuthenticateCheckBox = new System.Windows.Forms.CheckBox();
            this.mirrorGroupsCheckBox = new System.Windows.Forms.CheckBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // alwaysAuthenticateCheckBox
            // 
            this.alwaysAuthenticateCheckBox.AutoSize = true;
            this.alwaysAuthenticateCheckBox.Location = new System.Drawing.Point(20, 20);
            this.alwaysAuthenticateCheckBox.Name = "alwaysAuthenticateCheckBox";
            this.alwaysAuthenticateCheckBox.TabIndex = 0;
            this.alwaysAuthenticateCheckBox.Text = "Always authenticate local users";
            // 
            // mirrorGroupsCheckBox
            // 
            this.mirrorGroupsCheckBox.AutoSize = true;
            this.mirrorGroupsCheckBox.Location = new System.Drawing.Point(20, 50);
            this.mirrorGroupsCheckBox.Name = "mirrorGroupsCheckBox";
            this.mirrorGroupsCheckBox.TabIndex = 1;
            this.mirrorGroupsCheckBox.Text = "Mirror groups from the local account";
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(186, 90);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(267, 90);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // LocalMachineSettingsForm
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(360, 130);
            this.Controls.Add(this.alwaysAuthenticateCheckBox);
            this.Controls.Add(this.mirrorGroupsCheckBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LocalMachineSettingsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Local Machine Plugin Settings";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox alwaysAuthenticateCheckBox;
        private System.Windows.Forms.CheckBox mirrorGroupsCheckBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
