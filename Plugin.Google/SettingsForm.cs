using System;
using System.Windows.Forms;

namespace Plugin.Google
{
    /// <summary>
    /// The plugin's settings panel: the account that the contacts are loaded with.
    /// </summary>
    public partial class SettingsForm : UserControl
    {
        public SettingsForm()
        {
            InitializeComponent();
        }

        private void PasswordTextBox_TextChanged(object sender, EventArgs e)
        {
            // Stored protected, as the login dialog stores it; changed in memory only, the
            // plugin's SaveSettings writes it to disk.
            Properties.Settings.Default.Password = Common.ProtectPassword(PasswordTextBox.Text);
        }
    }
}
