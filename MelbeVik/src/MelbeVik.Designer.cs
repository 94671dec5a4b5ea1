namespace MelbeVik
{
    partial class MelbeVik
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
            this.userNameLabel = new System.Windows.Forms.Label();
            this.userNameTextBox = new System.Windows.Forms.TextBox();
            this.question1Label = new System.Windows.Forms.Label();
            this.question1TextBox = new System.Windows.Forms.TextBox();
            this.answer1Label = new System.Windows.Forms.Label();
            this.answer1TextBox = new System.Windows.Forms.TextBox();
            this.question2Label = new System.Windows.Forms.Label();
            this.question2TextBox = new System.Windows.Forms.TextBox();
            this.answer2Label = new System.Windows.Forms.Label();
            this.answer2TextBox = new System.Windows.Forms.TextBox();
            this.question3Label = new System.Windows.Forms.Label();
            this.question3TextBox = new System.Windows.Forms.TextBox();
            this.answer3Label = new System.Windows.Forms.Label();
            this.answer3TextBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // userNameLabel
            // 
            this.userNameLabel.AutoSize = true;
            this.userNameLabel.Location = new System.Drawing.Point(12, 18);
            this.userNameLabel.Name = "userNameLabel";
            this.userNameLabel.Text = "User name:";
            // 
            // userNameTextBox
            // 
            this.userNameTextBox.Location = new System.Drawing.Point(100, 15);
            this.userNameTextBox.Name = "userNameTextBox";
            this.userNameTextBox.Size = new System.Drawing.Size(300, 20);
            // 
            // question1Label
            // 
            this.question1Label.AutoSize = true;
            this.question1Label.Location = new System.Drawing.Point(12, 48);
            this.question1Label.Name = "question1Label";
            this.question1Label.Text = "Question 1:";
            // 
            // question1TextBox
            // 
            this.question1TextBox.Location = new System.Drawing.Point(100, 45);
            this.question1TextBox.Name = "question1TextBox";
            this.question1TextBox.Size = new System.Drawing.Size(300, 20);
            // 
            // answer1Label
            // 
            this.answer1Label.AutoSize = true;
            this.answer1Label.Location = new System.Drawing.Point(12, 78);
            this.answer1Label.Name = "answer1Label";
            this.answer1Label.Text = "Answer 1:";
            // 
            // answer1TextBox
            // 
            this.answer1TextBox.Location = new System.Drawing.Point(100, 75);
            this.answer1TextBox.Name = "answer1TextBox";
            this.answer1TextBox.Size = new System.Drawing.Size(300, 20);
            // 
            // question2Label
            // 
            this.question2Label.AutoSize = true;
            this.question2Label.Location = new System.Drawing.Point(12, 108);
            this.question2Label.Name = "question2Label";
            this.question2Label.Text = "Question 2:";
            // 
            // question2TextBox
            // 
            this.question2TextBox.Location = new System.Drawing.Point(100, 105);
            this.question2TextBox.Name = "question2TextBox";
            this.question2TextBox.Size = new System.Drawing.Size(300, 20);
            // 
            // answer2Label
            // 
            this.answer2Label.AutoSize = true;
            this.answer2Label.Location = new System.Drawing.Point(12, 138);
            this.answer2Label.Name = "answer2Label";
            this.answer2Label.Text = "Answer 2:";
            // 
            // answer2TextBox
            // 
            this.answer2TextBox.Location = new System.Drawing.Point(100, 135);
            this.answer2TextBox.Name = "answer2TextBox";
            this.answer2TextBox.Size = new System.Drawing.Size(300, 20);
            // 
            // question3Label
            // 
            this.question3Label.AutoSize = true;
            this.question3Label.Location = new System.Drawing.Point(12, 168);
            this.question3Label.Name = "question3Label";
            this.question3Label.Text = "Question 3:";
            // 
            // question3TextBox
            // 
            this.question3TextBox.Location = new System.Drawing.Point(100, 165);
            this.question3TextBox.Name = "question3TextBox";
            this.question3TextBox.Size = new System.Drawing.Size(300, 20);
            // 
            // answer3Label
            // 
            this.answer3Label.AutoSize = true;
            this.answer3Label.Location = new System.Drawing.Point(12, 198);
            this.answer3Label.Name = "answer3Label";
            this.answer3Label.Text = "Answer 3:";
            // 
            // answer3TextBox
            // 
            this.answer3TextBox.Location = new System.Drawing.Point(100, 195);
            this.answer3TextBox.Name = "answer3TextBox";
            this.answer3TextBox.Size = new System.Drawing.Size(300, 20);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(244, 230);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(325, 230);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // MelbeVik
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(415, 268);
            this.Controls.Add(this.userNameLabel);
            this.Controls.Add(this.userNameTextBox);
            this.Controls.Add(this.question1Label);
            this.Controls.Add(this.question1TextBox);
            this.Controls.Add(this.answer1Label);
            this.Controls.Add(this.answer1TextBox);
            this.Controls.Add(this.question2Label);
            this.Controls.Add(this.question2TextBox);
            this.Controls.Add(this.answer2Label);
            this.Controls.Add(this.answer2TextBox);
            this.Controls.Add(this.question3Label);
            this.Controls.Add(this.question3TextBox);
            this.Controls.Add(this.answer3Label);
            this.Controls.Add(this.answer3TextBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MelbeVik";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Zalnofen Emergency Login Setup";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label userNameLabel;
        private System.Windows.Forms.TextBox userNameTextBox;
        private System.Windows.Forms.Label question1Label;
        private System.Windows.Forms.TextBox question1TextBox;
        private System.Windows.Forms.Label answer1Label;
        private System.Windows.Forms.TextBox answer1TextBox;
        private System.Windows.Forms.Label question2Label;
        private System.Windows.Forms.TextBox question2TextBox;
        private System.Windows.Forms.Label answer2Label;
        private System.Windows.Forms.TextBox answer2TextBox;
        private System.Windows.Forms.Label question3Label;
        private System.Windows.Forms.TextBox question3TextBox;
        private System.Windows.Forms.Label answer3Label;
        private System.Windows.Forms.TextBox answer3TextBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
