/*
 * Shows a fixed dialog filled in with a contact item's number. On Send, the number as typed and
 * the message text go to the callback given at construction, and then the window closes. The
 * message text first passes through Common.ConvertToIso8859. The form sends nothing itself and
 * checks neither input.
 */
using System;
using System.Windows.Forms;

namespace Plugin.SendSMS
{
    /// <summary>
    /// Window for one text message to the item's number. Send hands the number and the message to
    /// the callback and closes the window.
    /// </summary>
    public class SendSmsForm : Form
    {
        private readonly Action<string, string> _callback;
        private readonly TextBox NumberTextBox = new TextBox { Name = "NumberTextBox", Location = new System.Drawing.Point(90, 12), Width = 190 };
        private readonly TextBox MessageTextBox = new TextBox { Name = "MessageTextBox", Location = new System.Drawing.Point(90, 40), Size = new System.Drawing.Size(190, 100), Multiline = true, AcceptsReturn = true };
        private readonly Button SendButton = new Button { Name = "SendButton", Text = "Skicka", Location = new System.Drawing.Point(205, 150) };

        public SendSmsForm(SendSmsItem contactItem, Action<string, string> callback)
        {
            _callback = callback;
            Text = "SMS till " + contactItem.Name;
            ClientSize = new System.Drawing.Size(292, 185);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            Controls.Add(new Label { Text = "Nummer", Location = new System.Drawing.Point(12, 15), AutoSize = true });
            Controls.Add(new Label { Text = "Meddelande", Location = new System.Drawing.Point(12, 43), AutoSize = true });
            Controls.Add(NumberTextBox);
            Controls.Add(MessageTextBox);
            Controls.Add(SendButton);
            // This is only the starting value, and the user may edit the number before sending.
            NumberTextBox.Text = contactItem.Value;
            SendButton.Click += SendButton_Click;
        }

        private void SendButton_Click(object sender, EventArgs e)
        {
            // The number is passed as typed, while the message is converted first. The callback
            // runs before Close, so an exception thrown from it leaves the window open.
            _callback(NumberTextBox.Text, Common.ConvertToIso8859(MessageTextBox.Text));
            Close();
        }
    }
}
