/*
 * Drives an SMS-sending data-source plugin end to end against a local SMS server created with a
 * fixed account and password. The constructor resets the environment, enables only this plugin
 * through Settings and queues every message the plugin manager reports. Send fills the plugin's
 * settings panel, opens the SMS item of a test contact, presses send in the window that opens and
 * waits up to ten seconds for the reported result. Settings that are not on the panel, such as the
 * service address, are set by reflection on the plugin's own settings class.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Windows.Forms;
using RalneRo.API.Classes;
using RalneRo.API.Classes.ContactItems;
using RalneRo.API.Util.Factories;
using RalneRo.Domain.Business;
using RalneRo.Domain.Model;
using SmsService;
using Xunit;

namespace RalneRo.Tests
{
    public class SendSmsTests : IDisposable
    {
        /// <summary>
        /// Blocking, so a test can wait for a message that may be raised after the click has
        /// returned.
        /// </summary>
        private readonly BlockingCollection<string> _messages = new BlockingCollection<string>();
        private readonly DataSourcePlugin _plugin;
        /// <summary>
        /// The account and password given here are the ones the tests fill in as correct
        /// credentials; any other password is refused.
        /// </summary>
        private readonly SmsServer _server = new SmsServer(0, "konto", "hemligt");

        public SendSmsTests()
        {
            TestEnvironment.Reset();
            Settings.Instance.DataSourcePlugins = "sendsms;";
            PluginManager.Instance.Initialize();
            PluginManager.Instance.Message += (sender, plugin, message) => _messages.Add(plugin + ": " + message);
            _plugin = PluginManager.Instance.DataSourcePlugins.Single();
            // Needs _plugin, so it must come after the plugin has been picked out of the manager.
            SetSetting("ServiceUrl", _server.Url);
        }

        public void Dispose()
        {
            // ToList copies the forms first, since closing one removes it from OpenForms during
            // the enumeration.
            foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "SendSmsForm").ToList())
                form.Close();
            TestEnvironment.Reset();
            _server.Dispose();
        }

        private void SetSetting(string name, object value)
        {
            // The settings class lives in the plugin's assembly, so it is reached by reflection
            // through its static Default instance.
            var settings = _plugin.GetType().Assembly.GetType("Plugin.SendSMS.Properties.Settings").GetProperty("Default").GetValue(null);
            settings.GetType().GetProperty(name).SetValue(settings, value);
        }

        private ContactContainer Anna()
        {
            var anna = ContactFactory.CreatePersonContact(_plugin, "1");
            anna.Name = "Anna";
            anna.Items.Add(new PhoneMobile("+46 70-123 45 67", ContactItem.FlagTypes.None));
            // Only the mobile number should get a Send SMS item; this work landline is there to
            // show it gets none.
            anna.Items.Add(new Phone("08-123 45 67", ContactItem.FlagTypes.Work));
            var container = new ContactContainer();
            container.Contacts.Add(anna);
            return container;
        }

        /// <summary>Shows the settings panel in a window, as the program's settings do, while it is used.</summary>
        private void WithPanel(Action<Control> use)
        {
            using (var host = new Form())
            {
                var panel = _plugin.GetSettingsForm();
                host.Controls.Add(panel);
                host.Show();
                use(panel);
            }
        }

        private void FillSettings(string account, string password)
        {
            WithPanel(panel =>
            {
                panel.Controls["SenderTextBox"].Text = "+46 70-111 22 33";
                panel.Controls["AccountTextBox"].Text = account;
                panel.Controls["PasswordTextBox"].Text = password;
            });
        }

        /// <summary>Fills the settings panel, opens the contact's SMS item and sends from its window.</summary>
        private string Send(string password)
        {
            FillSettings("konto", password);
            PluginManager.Instance.GetContactItems(Anna()).Single(i => i.Action == "Send SMS").Open();
            var form = Application.OpenForms.Cast<Form>().Single(f => f.GetType().Name == "SendSmsForm");
            Assert.Equal("+46 70-123 45 67", form.Controls["NumberTextBox"].Text);
            // The CRLF typed here reaches the server as a single encoded line feed, as the
            // delivered record below shows.
            form.Controls["MessageTextBox"].Text = "Hej\r\nAnna";
            ((Button)form.Controls["SendButton"]).PerformClick();
            string message;
            // Fails the test when nothing arrives within ten seconds; TryTake removes the message,
            // so each Send consumes exactly one.
            Assert.True(_messages.TryTake(out message, 10000));
            return message;
        }

        [Fact]
        public void MobileNumberGetsSendSmsItemAndLandlineDoesNot()
        {
            var items = PluginManager.Instance.GetContactItems(Anna()).Where(i => i.Action == "Send SMS").ToList();

            Assert.Equal("+46 70-123 45 67", Assert.Single(items).Value);
        }

        [Fact]
        public void SendThroughTheServiceEndsInDelivered()
        {
            Assert.Equal("SMS: SMS till +46 70-123 45 67 har kommit fram till mottagaren.", Send("hemligt"));
            // The server records each delivery as recipient, sender, text and one more field; the
            // numbers lose their spaces, dashes and plus sign.
            Assert.Equal(new[] { "46701234567", "46701112233", "Hej%0aAnna", "1" }, Assert.Single(_server.Delivered));
        }

        [Fact]
        public void SettingsPanelSavesAndReloads()
        {
            // Saved, then overwritten on the panel, then reloaded: the panel must show the saved
            // values, not the later ones.
            FillSettings("konto", "hemligt");
            _plugin.SaveSettings();
            FillSettings("annat", "fel");
            _plugin.ReloadSettings();

            WithPanel(panel =>
            {
                Assert.Equal("konto", panel.Controls["AccountTextBox"].Text);
                Assert.Equal("hemligt", panel.Controls["PasswordTextBox"].Text);
            });
        }

        [Fact]
        public void AServiceThatCantBeReachedEndsInTheFailureMessage()
        {
            SetSetting("ServiceUrl", "http://127.0.0.1:1/");
            Assert.Equal("SMS: Det gick inte skicka SMS till mottagare +46 70-123 45 67", Send("hemligt"));
        }

        [Fact]
        public void WrongAccountEndsInItsMessage()
        {
            Assert.Equal("SMS: Felaktiga kontouppgifter. Kontrollera dina inställningar.", Send("fel"));
            // Wrong credentials must stop the send before anything is delivered.
            Assert.Empty(_server.Delivered);
        }
    }
}
