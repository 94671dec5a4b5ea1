namespace ZalnofenConfig
{
    partial class ConfigureForm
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
            this.userLabel = new System.Windows.Forms.Label();
            this.userValueLabel = new System.Windows.Forms.Label();
            this.addressLabel = new System.Windows.Forms.Label();
            this.addressValueLabel = new System.Windows.Forms.Label();
            this.nameLabel = new System.Windows.Forms.Label();
            this.nameValueLabel = new System.Windows.Forms.Label();
            this.selectButton = new System.Windows.Forms.Button();
            this.saveButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // userLabel
            // 
            this.userLabel.AutoSize = true;
            this.userLabel.Location = new System.Drawing.Point(20, 20);
            this.userLabel.Name = "userLabel";
            this.userLabel.Text = "User:";
            // 
            // userValueLabel
            // 
            this.userValueLabel.AutoSize = true;
            this.userValueLabel.Location = new System.Drawing.Point(130, 20);
            this.userValueLabel.Name = "userValueLabel";
            // 
            // addressLabel
            // 
            this.addressLabel.AutoSize = true;
            this.addressLabel.Location = new System.Drawing.Point(20, 48);
            this.addressLabel.Name = "addressLabel";
            this.addressLabel.Text = "Device address:";
            // 
            // addressValueLabel
            // 
            this.addressValueLabel.AutoSize = true;
            this.addressValueLabel.Location = new System.Drawing.Point(130, 48);
            this.addressValueLabel.Name = "addressValueLabel";
            // 
            // nameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Location = new System.Drawing.Point(20, 76);
            this.nameLabel.Name = "nameLabel";
            this.nameLabel.Text = "Device name:";
            // 
            // nameValueLabel
            // 
            this.nameValueLabel.AutoSize = true;
            this.nameValueLabel.Location = new System.Drawing.Point(130, 76);
            this.nameValueLabel.Name = "nameValueLabel";
            // 
            // selectButton
            // 
            this.selectButton.Location = new System.Drawing.Point(20, 114);
            this.selectButton.Name = "selectButton";
            this.selectButton.Size = new System.Drawing.Size(110, 23);
            this.selectButton.Text = "Select Device...";
            this.selectButton.Click += new System.EventHandler(this.selectButton_Click);
            // 
            // saveButton
            // 
            this.saveButton.Enabled = false;
            this.saveButton.Location = new System.Drawing.Point(200, 114);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(85, 23);
            this.saveButton.Text = "Save";
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.Location = new System.Drawing.Point(295, 114);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(85, 23);
            this.closeButton.Text = "Close";
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // ConfigureForm
            // 
            this.ClientSize = new System.Drawing.Size(400, 154);
            this.Controls.Add(this.userLabel);
            this.Controls.Add(this.userValueLabel);
            this.Controls.Add(this.addressLabel);
            this.Controls.Add(this.addressValueLabel);
            this.Controls.Add(this.nameLabel);
            this.Controls.Add(this.nameValueLabel);
            this.Controls.Add(this.selectButton);
            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.closeButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "ConfigureForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Zalnofen Device Configuration";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label userLabel;
        private System.Windows.Forms.Label userValueLabel;
        private System.Windows.Forms.Label addressLabel;
        private System.Windows.Forms.Label addressValueLabel;
        private System.Windows.Forms.Label nameLabel;
        private System.Windows.Forms.Label nameValueLabel;
        private System.Windows.Forms.Button selectButton;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.Button closeButton;
    }
}
