/*
 * Builds a settings panel of three labelled text boxes, one per row, each two-way bound to a
 * string in Settings.Default. The row index places both controls: rows are 28 pixels apart, and
 * the 330 by 100 panel fits the third box (top at 59) and each box's right edge at 300.
 */
using System.Drawing;
using System.Windows.Forms;
using Plugin.LimePro.Properties;

namespace Plugin.LimePro
{
    /// <summary>
    /// Settings panel: the web service address, the database and the server. Changes go to the
    /// settings in memory; the plugin's SaveSettings writes them.
    /// </summary>
    public class SettingForm : UserControl
    {
        private readonly TextBox SystemUrlTextBox = new TextBox { Name = "SystemUrlTextBox" };
        private readonly TextBox DatabasTextBox = new TextBox { Name = "DatabasTextBox" };
        private readonly TextBox ServerTextBox = new TextBox { Name = "ServerTextBox" };

        public SettingForm()
        {
            Size = new Size(330, 100);
            AddRow(0, "Webbtjänst", SystemUrlTextBox, "SystemUrl");
            AddRow(1, "Databas", DatabasTextBox, "Databas");
            AddRow(2, "Server", ServerTextBox, "Server");
        }

        private void AddRow(int row, string text, TextBox textBox, string setting)
        {
            // The label's top is 6 + row * 28 and its box's top is 3 + row * 28, so each label
            // sits 3 pixels lower. Row 2, for example, gives 62 and 59.
            Controls.Add(new Label { Text = text, Location = new Point(3, 6 + row * 28), AutoSize = true });
            textBox.Location = new Point(90, 3 + row * 28);
            textBox.Width = 210;
            // OnPropertyChanged writes each edit to the setting at once, not when the box loses
            // focus.
            textBox.DataBindings.Add(new Binding("Text", Settings.Default, setting, true, DataSourceUpdateMode.OnPropertyChanged));
            Controls.Add(textBox);
        }
    }
}
