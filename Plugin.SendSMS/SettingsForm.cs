/*
 * Lays out four labelled rows and ties them to the shared Settings.Default. Sender, account and
 * priority use bindings that write on every change. The password is handled by hand, because the
 * stored value is in the form that Common.ProtectPassword produces. Nothing here writes the
 * settings to disk.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Plugin.SendSMS.Properties;

namespace Plugin.SendSMS
{
    /// <summary>
    /// Settings panel: sender, account, password and priority. Changes go to the settings in
    /// memory; the plugin's SaveSettings writes them. The password is stored protected.
    /// </summary>
    public class SettingsForm : UserControl
    {
        private readonly TextBox SenderTextBox = new TextBox { Name = "SenderTextBox" };
        private readonly TextBox AccountTextBox = new TextBox { Name = "AccountTextBox" };
        private readonly TextBox PasswordTextBox = new TextBox { Name = "PasswordTextBox", UseSystemPasswordChar = true };
        /// <summary>
        /// Priorities are limited to the range 1 to 3.
        /// </summary>
        private readonly NumericUpDown PriorityUpDown = new NumericUpDown { Name = "PriorityUpDown", Minimum = 1, Maximum = 3 };

        public SettingsForm()
        {
            Size = new Size(300, 130);
            AddRow(0, "Avsändare", SenderTextBox);
            AddRow(1, "Konto", AccountTextBox);
            AddRow(2, "Lösenord", PasswordTextBox);
            AddRow(3, "Prioritet", PriorityUpDown);
            SenderTextBox.DataBindings.Add(new Binding("Text", Settings.Default, "Sender", true, DataSourceUpdateMode.OnPropertyChanged));
            AccountTextBox.DataBindings.Add(new Binding("Text", Settings.Default, "Account", true, DataSourceUpdateMode.OnPropertyChanged));
            PriorityUpDown.DataBindings.Add(new Binding("Value", Settings.Default, "Priority", true, DataSourceUpdateMode.OnPropertyChanged));
            // An empty stored password leaves the box empty instead of going to UnprotectPassword.
            if (!String.IsNullOrEmpty(Settings.Default.Password))
                PasswordTextBox.Text = Common.UnprotectPassword(Settings.Default.Password);
            // The handler is attached after the text is filled in, so loading does not rewrite the
            // stored value. After that, each edit stores the protected form of the whole text.
            PasswordTextBox.TextChanged += (sender, e) => Settings.Default.Password = Common.ProtectPassword(PasswordTextBox.Text);
        }

        /// <summary>
        /// Rows are 28 pixels apart. For example, row 2 puts its label at y = 62 and its control at
        /// y = 59, so the control sits 3 pixels higher.
        /// </summary>
        private void AddRow(int row, string text, Control control)
        {
            Controls.Add(new Label { Text = text, Location = new Point(3, 6 + row * 28), AutoSize = true });
            control.Location = new Point(90, 3 + row * 28);
            control.Width = 180;
            Controls.Add(control);
        }
    }
}
