namespace Plugin.Google
{
    partial class SettingsForm
    {
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.InfoLabel = new System.Windows.Forms.Label();
            this.UsernameLabel = new System.Windows.Forms.Label();
            this.UsernameTextBox = new System.Windows.Forms.TextBox();
            this.PasswordLabel = new System.Windows.Forms.Label();
            this.PasswordTextBox = new System.Windows.Forms.TextBox();
            this.language = new RalneRo.UI.Localization.Language();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // language
            // 
            this.language.LocalizedResourcePath = "Plugin.Google.Localization.Localization";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.InfoLabel);
            this.groupBox1.Controls.Add(this.UsernameLabel);
            this.groupBox1.Controls.Add(this.UsernameTextBox);
            this.groupBox1.Controls.Add(this.PasswordLabel);
            this.groupBox1.Controls.Add(this.PasswordTextBox);
            this.language.SetLanguageKey(this.groupBox1, "SettingsForm_AuthGroupTitle");
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(300, 120);
            // 
            // InfoLabel
            // 
            this.language.SetLanguageKey(this.InfoLabel, "SettingsForm_AuthInfo");
            this.InfoLabel.Location = new System.Drawing.Point(6, 16);
            this.InfoLabel.Name = "InfoLabel";
            this.InfoLabel.Size = new System.Drawing.Size(288, 36);
            // 
            // UsernameLabel
            // 
            this.UsernameLabel.AutoSize = true;
            this.language.SetLanguageKey(this.UsernameLabel, "Common_Username");
            this.UsernameLabel.Location = new System.Drawing.Point(6, 59);
            this.UsernameLabel.Name = "UsernameLabel";
            // 
            // UsernameTextBox
            // 
            this.UsernameTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", Plugin.Google.Properties.Settings.Default, "Username", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.UsernameTextBox.Location = new System.Drawing.Point(104, 56);
            this.UsernameTextBox.Name = "UsernameTextBox";
            this.UsernameTextBox.Size = new System.Drawing.Size(190, 20);
            this.UsernameTextBox.TabIndex = 0;
            // 
            // PasswordLabel
            // 
            this.PasswordLabel.AutoSize = true;
            this.language.SetLanguageKey(this.PasswordLabel, "Common_Password");
            this.PasswordLabel.Location = new System.Drawing.Point(6, 85);
            this.PasswordLabel.Name = "PasswordLabel";
            // 
            // PasswordTextBox
            // 
            this.PasswordTextBox.Location = new System.Drawing.Point(104, 82);
            this.PasswordTextBox.Name = "PasswordTextBox";
            this.PasswordTextBox.Size = new System.Drawing.Size(190, 20);
            this.PasswordTextBox.TabIndex = 1;
            this.PasswordTextBox.UseSystemPasswordChar = true;
            this.PasswordTextBox.TextChanged += new System.EventHandler(this.PasswordTextBox_TextChanged);
            // 
            // SettingsForm
            // 
            this.Controls.Add(this.groupBox1);
            this.Name = "SettingsForm";
            this.Size = new System.Drawing.Size(310, 130);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label InfoLabel;
        private System.Windows.Forms.Label UsernameLabel;
        private System.Windows.Forms.TextBox UsernameTextBox;
        private System.Windows.Forms.Label PasswordLabel;
        private System.Windows.Forms.TextBox PasswordTextBox;
        private RalneRo.UI.Localization.Language language;
    }
}
