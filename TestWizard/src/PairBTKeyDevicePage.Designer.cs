namespace TestWizard
{
    partial class PairBTKeyDevicePage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.yesCheckBox = new System.Windows.Forms.CheckBox();
            this.noCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.launchButton = new System.Windows.Forms.Button();
            this.wclCheckBox = new System.Windows.Forms.CheckBox();
            this.winSockCheckBox = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.addDeviceCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // yesCheckBox
            // 
            this.yesCheckBox.AutoSize = true;
            this.yesCheckBox.Location = new System.Drawing.Point(87, 153);
            this.yesCheckBox.Name = "yesCheckBox";
            this.yesCheckBox.Size = new System.Drawing.Size(44, 17);
            this.yesCheckBox.TabIndex = 1;
            this.yesCheckBox.Text = "Yes";
            this.yesCheckBox.UseVisualStyleBackColor = true;
            this.yesCheckBox.CheckedChanged += new System.EventHandler(this.yesCheckBox_CheckedChanged);
            // 
            // noCheckBox
            // 
            this.noCheckBox.AutoSize = true;
            this.noCheckBox.Location = new System.Drawing.Point(87, 175);
            this.noCheckBox.Name = "noCheckBox";
            this.noCheckBox.Size = new System.Drawing.Size(40, 17);
            this.noCheckBox.TabIndex = 2;
            this.noCheckBox.Text = "No";
            this.noCheckBox.UseVisualStyleBackColor = true;
            this.noCheckBox.CheckedChanged += new System.EventHandler(this.noCheckBox_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.launchButton);
            this.groupBox1.Controls.Add(this.wclCheckBox);
            this.groupBox1.Controls.Add(this.winSockCheckBox);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Location = new System.Drawing.Point(7, 81);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(530, 275);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            // 
            // launchButton
            // 
            this.launchButton.Enabled = false;
            this.launchButton.Location = new System.Drawing.Point(174, 229);
            this.launchButton.Name = "launchButton";
            this.launchButton.Size = new System.Drawing.Size(75, 23);
            this.launchButton.TabIndex = 4;
            this.launchButton.Text = "Launch";
            this.launchButton.UseVisualStyleBackColor = true;
            this.launchButton.Click += new System.EventHandler(this.launchButton_Click);
            // 
            // wclCheckBox
            // 
            this.wclCheckBox.AutoSize = true;
            this.wclCheckBox.Enabled = false;
            this.wclCheckBox.Location = new System.Drawing.Point(174, 204);
            this.wclCheckBox.Name = "wclCheckBox";
            this.wclCheckBox.Size = new System.Drawing.Size(197, 17);
            this.wclCheckBox.TabIndex = 3;
            this.wclCheckBox.Text = "Use Wireless Communication Library";
            this.wclCheckBox.UseVisualStyleBackColor = true;
            this.wclCheckBox.CheckedChanged += new System.EventHandler(this.wclCheckBox_CheckedChanged);
            // 
            // winSockCheckBox
            // 
            this.winSockCheckBox.AutoSize = true;
            this.winSockCheckBox.Enabled = false;
            this.winSockCheckBox.Location = new System.Drawing.Point(174, 180);
            this.winSockCheckBox.Name = "winSockCheckBox";
            this.winSockCheckBox.Size = new System.Drawing.Size(134, 17);
            this.winSockCheckBox.TabIndex = 2;
            this.winSockCheckBox.Text = "Use Windows Sockets";
            this.winSockCheckBox.UseVisualStyleBackColor = true;
            this.winSockCheckBox.CheckedChanged += new System.EventHandler(this.winSockCheckBox_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Enabled = false;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(96, 123);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(386, 26);
            this.label2.TabIndex = 1;
            this.label2.Text = "Your can pair your Bluetooth Key Device with this computer using anyone of the \r\nfollowing tools. To use a tool, select the tool and click 'Launch'.";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(31, 41);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(382, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "Have you paired your Bluetooth Key Device with this computer?";
            // 
            // groupBox2
            // 
            this.groupBox2.Location = new System.Drawing.Point(92, 110);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(418, 152);
            this.groupBox2.TabIndex = 5;
            this.groupBox2.TabStop = false;
            // 
            // addDeviceCheckBox
            // 
            this.addDeviceCheckBox.AutoSize = true;
            this.addDeviceCheckBox.Enabled = false;
            this.addDeviceCheckBox.Location = new System.Drawing.Point(181, 237);
            this.addDeviceCheckBox.Name = "addDeviceCheckBox";
            this.addDeviceCheckBox.Size = new System.Drawing.Size(188, 17);
            this.addDeviceCheckBox.TabIndex = 3;
            this.addDeviceCheckBox.Text = "Use Windows 'Add Device' wizard";
            this.addDeviceCheckBox.UseVisualStyleBackColor = true;
            this.addDeviceCheckBox.CheckedChanged += new System.EventHandler(this.addDeviceCheckBox_CheckedChanged);
            // 
            // PairBTKeyDevicePage
            // 
            this.Controls.Add(this.yesCheckBox);
            this.Controls.Add(this.addDeviceCheckBox);
            this.Controls.Add(this.noCheckBox);
            this.Controls.Add(this.groupBox1);
            this.Name = "PairBTKeyDevicePage";
            this.Size = new System.Drawing.Size(544, 359);
            this.SetActive += new System.ComponentModel.CancelEventHandler(this.PairBTKeyDevicePage_SetActive);
            this.WizardNext += new Wizard.UI.WizardPageEventHandler(this.PairBTKeyDevicePage_WizardNext);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.noCheckBox, 0);
            this.Controls.SetChildIndex(this.addDeviceCheckBox, 0);
            this.Controls.SetChildIndex(this.yesCheckBox, 0);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox yesCheckBox;
        private System.Windows.Forms.CheckBox noCheckBox;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button launchButton;
        private System.Windows.Forms.CheckBox wclCheckBox;
        private System.Windows.Forms.CheckBox winSockCheckBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox addDeviceCheckBox;
        private System.Windows.Forms.GroupBox groupBox2;
    }
}
