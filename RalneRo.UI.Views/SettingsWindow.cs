/*
 * Fills its controls from Settings.Instance and from the two managers' plugin lists. It tracks the
 * order in which source plugins are ticked in _order, and writes everything back only on OK.
 * Cancel instead has every plugin reload its stored settings, which discards edits made in their
 * own settings panels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RalneRo.API.Classes;
using RalneRo.Domain.Business;
using L = RalneRo.UI.Localization.Localization;

namespace RalneRo.UI.Views
{
    /// <summary>
    /// The settings: the phone plugin, the data-source plugins in the user's order (the order they
    /// were ticked in) with the selected one's own settings, and the program's settings. OK saves
    /// the plugins' and the program's settings and starts both managers again.
    /// </summary>
    public class SettingsWindow : Form
    {
        private readonly ComboBox _phone = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name", Width = 200 };
        private readonly CheckedListBox _sources = new CheckedListBox { DisplayMember = "Name", Width = 200, Height = 80 };
        private readonly List<string> _order = new List<string>();
        private readonly Panel _pluginSettings = new Panel { AutoSize = true };
        private readonly CheckBox _mute = new CheckBox { Text = L.Settings_MuteOnCall, AutoSize = true };
        private readonly CheckBox _notify = new CheckBox { Text = L.Settings_ShowNotificationsDuringCall, AutoSize = true };
        private readonly CheckBox _callApp = new CheckBox { Text = L.Settings_DefaultCallApp, AutoSize = true };
        private readonly TextBox _countryCode = new TextBox { Width = 50 };
        private readonly NumericUpDown _closeDelay = new NumericUpDown { Minimum = 1, Maximum = 3600, Width = 60 };
        /// <summary>
        /// Both plugin lists are read once when the window is built.
        /// </summary>
        private readonly PhonePlugin[] _phonePlugins = PhoneManager.Instance.GetAllPlugins();
        private readonly List<DataSourcePlugin> _sourcePlugins = PluginManager.Instance.GetAllPlugins();

        public SettingsWindow()
        {
            var settings = Settings.Instance;
            Text = L.Settings;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            StartPosition = FormStartPosition.CenterScreen;

            _phone.Items.AddRange(_phonePlugins);
            // If no plugin has the stored ID, or the setting is null, nothing is selected.
            _phone.SelectedItem = _phonePlugins.FirstOrDefault(p => p.ID == settings.PhonePlugin);

            // The chosen sources first, in the stored order, then the others by name.
            string stored = settings.DataSourcePlugins ?? "";
            // Empty entries and IDs with no plugin are dropped: "a;;x;b;" with plugins a and b
            // gives [a, b].
            _order.AddRange(stored.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
                .Where(id => _sourcePlugins.Any(p => p.ID == id)));
            // Unticked plugins share the key _order.Count, and OrderBy is stable, so they keep
            // their order from _sourcePlugins.
            foreach (var plugin in _sourcePlugins.OrderBy(p => _order.Contains(p.ID) ? _order.IndexOf(p.ID) : _order.Count))
            {
                _sources.Items.Add(plugin, _order.Contains(plugin.ID));
            }
            // The handler is attached after filling, so the initial ticks do not change _order.
            _sources.ItemCheck += (s, e) =>
            {
                var id = ((DataSourcePlugin)_sources.Items[e.Index]).ID;
                // Ticking again moves an ID to the end: [a, b], untick a gives [b], then tick a
                // gives [b, a].
                _order.Remove(id);
                if (e.NewValue == CheckState.Checked)
                    _order.Add(id);
            };
            _sources.SelectedIndexChanged += delegate { ShowPluginSettings(); };

            _mute.Checked = settings.MuteOnCall;
            _notify.Checked = settings.ShowNotifyDuringCall;
            _callApp.Checked = settings.DefaultCallApp;
            _countryCode.Text = settings.DefaultCountryCode.ToString();
            // With no stored delay, the control shows 20.
            _closeDelay.Value = settings.CallViewCloseDelay ?? 20;

            var ok = new Button { Text = L.Common_OK };
            var cancel = new Button { Text = L.Common_Cancel };
            ok.Click += delegate { Save(); Close(); };
            cancel.Click += delegate
            {
                // Plugins may have changed their settings through their own panels, so each one
                // reloads them to discard those edits.
                foreach (var plugin in _phonePlugins) plugin.ReloadSettings();
                foreach (var plugin in _sourcePlugins) plugin.ReloadSettings();
                Close();
            };
            AcceptButton = ok;
            CancelButton = cancel;

            var table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill };
            AddRow(table, L.Settings_PhoneType, _phone);
            AddRow(table, L.Settings_DataSources, _sources);
            AddRow(table, "", _pluginSettings);
            AddRow(table, "", _mute);
            AddRow(table, "", _notify);
            AddRow(table, "", _callApp);
            AddRow(table, L.Settings_YourCountryCode, _countryCode);
            AddRow(table, L.Settings_AutoCloseDelay, Flow(_closeDelay, new Label { Text = L.Settings_AutoCloseDelaySeconds, AutoSize = true }));
            AddRow(table, "", Flow(ok, cancel));
            Controls.Add(table);
        }

        public ComboBox PhonePlugins
        {
            get { return _phone; }
        }

        public CheckedListBox DataSourcePlugins
        {
            get { return _sources; }
        }

        private void ShowPluginSettings()
        {
            _pluginSettings.Controls.Clear();
            var plugin = _sources.SelectedItem as DataSourcePlugin;
            // The selected plugin's settings control replaces the previous one; with no selection
            // or no control, the panel stays empty.
            Control form = plugin == null ? null : plugin.GetSettingsForm();
            if (form != null)
            {
                _pluginSettings.Controls.Add(form);
            }
        }

        /// <summary>
        /// Keeps the choices, saves each plugin's settings, then the program's, and starts both
        /// managers again with them.
        /// </summary>
        public void Save()
        {
            var settings = Settings.Instance;
            var phone = _phone.SelectedItem as PhonePlugin;
            // With no phone plugin chosen, the setting becomes null.
            settings.PhonePlugin = phone == null ? null : phone.ID;
            // [a, b] becomes "a;b;", the form the constructor splits again.
            settings.DataSourcePlugins = string.Concat(_order.Select(id => id + ";"));
            settings.MuteOnCall = _mute.Checked;
            settings.ShowNotifyDuringCall = _notify.Checked;
            settings.DefaultCallApp = _callApp.Checked;
            int code;
            // "46" gives 46, "+46" also 46, and empty or non-numeric text gives null.
            settings.DefaultCountryCode = int.TryParse(_countryCode.Text, out code) ? code : (int?)null;
            // The control limits the value to 1–3600 seconds.
            settings.CallViewCloseDelay = (int)_closeDelay.Value;
            foreach (var plugin in _phonePlugins) plugin.SaveSettings();
            foreach (var plugin in _sourcePlugins) plugin.SaveSettings();
            // The managers are initialized again only after everything is saved.
            settings.Save();
            PhoneManager.Instance.Initialize();
            PluginManager.Instance.Initialize();
        }

        private static void AddRow(TableLayoutPanel table, string label, Control control)
        {
            // The label goes in the left column, anchored left, and the control in the right; an
            // empty label leaves the left cell blank.
            table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(control);
        }

        private static Control Flow(params Control[] controls)
        {
            var panel = new FlowLayoutPanel { AutoSize = true };
            // The controls are laid out side by side in the order given.
            panel.Controls.AddRange(controls);
            return panel;
        }
    }
}
