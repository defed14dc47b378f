using System.Windows.Forms;

namespace Plugin.Google
{
    /// <summary>
    /// Asks for the account's user name and password when none are stored or the service refuses
    /// them.
    /// </summary>
    public partial class LoginDialog : Form
    {
        public LoginDialog()
        {
            InitializeComponent();
        }

        public string Username
        {
            get { return UsernameTextBox.Text; }
            set { UsernameTextBox.Text = value; }
        }

        /// <summary>
        /// The typed password in protected form (Common.ProtectPassword), as it is stored.
        /// </summary>
        public string Password
        {
            get { return Common.ProtectPassword(PasswordTextBox.Text); }
        }

        public bool Remember
        {
            get { return RememberCheckBox.Checked; }
        }
    }
}
