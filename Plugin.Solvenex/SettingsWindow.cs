/*
 * Hosts SettingsForm in a dialog with OK and Cancel. The buttons only set DialogResult, so the
 * caller decides from ShowDialog whether to keep the changes.
 */
using System.Windows.Forms;

namespace Plugin.Solvenex
{
    /// <summary>
    /// The plugin's settings panel in a dialog: OK or Cancel.
    /// </summary>
    public class SettingsWindow : Form
    {
        public SettingsWindow()
        {
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var cancel = new Button { Text = "Avbryt", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            buttons.Controls.AddRange(new Control[] { ok, cancel });
            // The fill panel is added before the button panel, so docking places the button row
            // first and the form takes the rest.
            Controls.Add(new SettingsForm { Dock = DockStyle.Fill });
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            Text = "RalneRo - Solvenex";
            ClientSize = new System.Drawing.Size(380, 240);
        }
    }
}
