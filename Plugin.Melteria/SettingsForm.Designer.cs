namespace Plugin.Melteria
{
    partial class SettingsForm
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
            this.SqlServerRadio = new System.Windows.Forms.RadioButton();
            this.PervasiveSqlRadio = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.TestButton = new System.Windows.Forms.Button();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.language = new RalneRo.UI.Localization.Language();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // SqlServerRadio
            // 
            this.SqlServerRadio.AutoSize = true;
            this.SqlServerRadio.Enabled = false;
            this.language.SetLanguageKey(this.SqlServerRadio, "Settings_SQLServer");
            this.SqlServerRadio.Location = new System.Drawing.Point(6, 19);
            this.SqlServerRadio.Name = "SqlServerRadio";
            this.SqlServerRadio.Size = new System.Drawing.Size(121, 17);
            this.SqlServerRadio.TabIndex = 1;
            this.SqlServerRadio.TabStop = true;
            this.SqlServerRadio.Text = "Settings_SQLServer";
            this.SqlServerRadio.UseVisualStyleBackColor = true;
            // 
            // PervasiveSqlRadio
            // 
            this.PervasiveSqlRadio.AutoSize = true;
            this.language.SetLanguageKey(this.PervasiveSqlRadio, "Settings_PervasivePSQL");
            this.PervasiveSqlRadio.Location = new System.Drawing.Point(6, 42);
            this.PervasiveSqlRadio.Name = "PervasiveSqlRadio";
            this.PervasiveSqlRadio.Size = new System.Drawing.Size(144, 17);
            this.PervasiveSqlRadio.TabIndex = 2;
            this.PervasiveSqlRadio.TabStop = true;
            this.PervasiveSqlRadio.Text = "Settings_PervasivePSQL";
            this.PervasiveSqlRadio.UseVisualStyleBackColor = true;
            this.PervasiveSqlRadio.CheckedChanged += new System.EventHandler(this.Radio_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.TestButton);
            this.groupBox1.Controls.Add(this.textBox2);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.textBox1);
            this.groupBox1.Controls.Add(this.label1);
            this.language.SetLanguageKey(this.groupBox1, "Settings_Connection");
            this.groupBox1.Location = new System.Drawing.Point(144, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(200, 128);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Settings_Connection";
            // 
            // TestButton
            // 
            this.TestButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TestButton.AutoSize = true;
            this.TestButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.language.SetLanguageKey(this.TestButton, "Settings_TestConnection");
            this.TestButton.Location = new System.Drawing.Point(58, 97);
            this.TestButton.Name = "TestButton";
            this.TestButton.Size = new System.Drawing.Size(136, 23);
            this.TestButton.TabIndex = 4;
            this.TestButton.Text = "Settings_TestConnection";
            this.TestButton.UseVisualStyleBackColor = true;
            this.TestButton.Click += new System.EventHandler(this.TestConnection);
            // 
            // textBox2
            // 
            this.textBox2.DataBindings.Add(new System.Windows.Forms.Binding("Text", Plugin.Melteria.Properties.Settings.Default, "DatabaseName", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBox2.Location = new System.Drawing.Point(6, 71);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(188, 20);
            this.textBox2.TabIndex = 3;
            this.textBox2.Text = global::Plugin.Melteria.Properties.Settings.Default.DatabaseName;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.language.SetLanguageKey(this.label2, "Settings_DatabaseName");
            this.label2.Location = new System.Drawing.Point(6, 55);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(125, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Settings_DatabaseName";
            // 
            // textBox1
            // 
            this.textBox1.DataBindings.Add(new System.Windows.Forms.Binding("Text", Plugin.Melteria.Properties.Settings.Default, "ServerHost", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textBox1.Location = new System.Drawing.Point(6, 32);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(188, 20);
            this.textBox1.TabIndex = 1;
            this.textBox1.Text = global::Plugin.Melteria.Properties.Settings.Default.ServerHost;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.language.SetLanguageKey(this.label1, "Settings_Host");
            this.label1.Location = new System.Drawing.Point(6, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(73, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Settings_Host";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.SqlServerRadio);
            this.groupBox2.Controls.Add(this.PervasiveSqlRadio);
            this.language.SetLanguageKey(this.groupBox2, "Settings_DatabaseType");
            this.groupBox2.Location = new System.Drawing.Point(3, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(135, 128);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Settings_DatabaseType";
            // 
            // language
            // 
            this.language.LocalizedResourcePath = "Plugin.Melteria.Localization.Localization";
            // 
            // SettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Name = "SettingsForm";
            this.Size = new System.Drawing.Size(347, 155);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }
		#endregion

        private System.Windows.Forms.RadioButton SqlServerRadio;
        private System.Windows.Forms.RadioButton PervasiveSqlRadio;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button TestButton;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox2;
        private RalneRo.UI.Localization.Language language;
    }
}
