/*
 * Builds a two-row panel of labelled text boxes, each bound to one named property of
 * Properties.Settings.Default. Typing in a box writes straight into that settings object; nothing
 * here persists it.
 */
using System.Windows.Forms;

namespace Plugin.VismaSPCS
{
    /// <summary>
    /// Edits the two paths the ADK opens: the Visma system folder and the company folder.
    /// </summary>
    public class SettingsForm : UserControl
    {
        public SettingsForm()
        {
            Size = new System.Drawing.Size(350, 60);
            var table = new TableLayoutPanel { ColumnCount = 2, Dock = DockStyle.Fill };
            AddRow(table, "Systemkatalog", "PathSystem");
            AddRow(table, "Företagskatalog", "PathFtg");
            Controls.Add(table);
        }

        private static void AddRow(TableLayoutPanel table, string label, string setting)
        {
            var box = new TextBox { Dock = DockStyle.Fill };
            // Formatting is on, and OnPropertyChanged pushes each keystroke into the setting at
            // once rather than when the box loses focus.
            box.DataBindings.Add(new Binding("Text", Properties.Settings.Default, setting, true, DataSourceUpdateMode.OnPropertyChanged));
            table.Controls.Add(new Label { Text = label, AutoSize = true });
            table.Controls.Add(box);
        }
    }
}
