namespace Plugin.Google
{
    partial class LoginDialog
    {
        private void InitializeComponent()
        {
            this.UsernameLabel = new System.Windows.Forms.Label();
            this.UsernameTextBox = new System.Windows.Forms.TextBox();
            this.PasswordLabel = new System.Windows.Forms.Label();
            this.PasswordTextBox = new System.Windows.Forms.TextBox();
            this.RememberCheckBox = new System.Windows.Forms.CheckBox();
            this.OkButton = new System.Windows.Forms.Button();
            this.CancelButton_ = new System.Windows.Forms.Button();
            this.language = new RalneRo.UI.Localization.Language();
            this.SuspendLayout();
            // 
            // language
            // 
            this.language.LocalizedResourcePath = "Plugin.Google.Localization.Localization";
            // 
            // UsernameLabel
            // 
            this.UsernameLabel.AutoSize = true;
            this.language.SetLanguageKey(this.UsernameLabel, "Common_Username");
            this.UsernameLabel.Location = new System.Drawing.Point(12, 15);
            this.UsernameLabel.Name = "UsernameLabel";
            // 
            // UsernameTextBox
            // 
            this.UsernameTextBox.Location = new System.Drawing.Point(110, 12);
            this.UsernameTextBox.Name = "UsernameTextBox";
            this.UsernameTextBox.Size = new System.Drawing.Size(180, 20);
            this.UsernameTextBox.TabIndex = 0;
            // 
            // PasswordLabel
            // 
            this.PasswordLabel.AutoSize = true;
            this.language.SetLanguageKey(this.PasswordLabel, "Common_Password");
            this.PasswordLabel.Location = new System.Drawing.Point(12, 41);
            this.PasswordLabel.Name = "PasswordLabel";
            // 
            // PasswordTextBox
            // 
            this.PasswordTextBox.Location = new System.Drawing.Point(110, 38);
            this.PasswordTextBox.Name = "PasswordTextBox";
            this.PasswordTextBox.Size = new System.Drawing.Size(180, 20);
            this.PasswordTextBox.TabIndex = 1;
            this.PasswordTextBox.UseSystemPasswordChar = true;
            // 
            // RememberCheckBox
            // 
            this.RememberCheckBox.AutoSize = true;
            this.language.SetLanguageKey(this.RememberCheckBox, "LoginDialog_Remember");
            this.RememberCheckBox.Location = new System.Drawing.Point(110, 64);
            this.RememberCheckBox.Name = "RememberCheckBox";
            this.RememberCheckBox.TabIndex = 2;
            // 
            // OkButton
            // 
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.language.SetLanguageKey(this.OkButton, "LoginDialog_OK");
            this.OkButton.Location = new System.Drawing.Point(134, 92);
            this.OkButton.Name = "OkButton";
            this.OkButton.TabIndex = 3;
            // 
            // CancelButton_
            // 
            this.CancelButton_.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.language.SetLanguageKey(this.CancelButton_, "Common_Cancel");
            this.CancelButton_.Location = new System.Drawing.Point(215, 92);
            this.CancelButton_.Name = "CancelButton_";
            this.CancelButton_.TabIndex = 4;
            // 
            // LoginDialog
            // 
            this.AcceptButton = this.OkButton;
            this.CancelButton = this.CancelButton_;
            this.ClientSize = new System.Drawing.Size(302, 127);
            this.Controls.Add(this.UsernameLabel);
            this.Controls.Add(this.UsernameTextBox);
            this.Controls.Add(this.PasswordLabel);
            this.Controls.Add(this.PasswordTextBox);
            this.Controls.Add(this.RememberCheckBox);
            this.Controls.Add(this.OkButton);
            this.Controls.Add(this.CancelButton_);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.language.SetLanguageKey(this, "LoginDialog_Title");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label UsernameLabel;
        private System.Windows.Forms.TextBox UsernameTextBox;
        private System.Windows.Forms.Label PasswordLabel;
        private System.Windows.Forms.TextBox PasswordTextBox;
        private System.Windows.Forms.CheckBox RememberCheckBox;
        private System.Windows.Forms.Button OkButton;
        private System.Windows.Forms.Button CancelButton_;
        private RalneRo.UI.Localization.Language language;
    }
}
