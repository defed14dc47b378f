/*
 * Loads the Google contacts plugin through PluginManager against a local contacts service serving
 * a fixed XML file on a free loopback port. Credentials are planted in, and read back from, the
 * plugin's own settings class, which is reached by reflection. The same reflection is used for its
 * password protect/unprotect helpers. LoadAnsweringLogin hooks Application.Idle to fill in or
 * cancel the plugin's login dialog while a load runs, and counts dialogs in _dialogs. Each test
 * starts from a reset environment and fresh service, and Dispose resets the plugin settings before
 * the environment.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using GoogleContactsService;
using RalneRo.API.Classes;
using RalneRo.API.Classes.ContactItems;
using RalneRo.API.Interfaces;
using RalneRo.Domain.Business;
using Xunit;

namespace RalneRo.Tests
{
    /// <summary>
    /// The Google contacts plugin loaded by PluginManager from Plugins, against the contacts
    /// service stand-in started here on a free port with tests/data/google/contacts.xml.
    /// </summary>
    public class GoogleTests : IDisposable
    {
        /// <summary>
        /// The data file is resolved from the test assembly's folder one level up, so it does not
        /// depend on the working directory.
        /// </summary>
        private static readonly string DataFile = Path.Combine(Path.GetDirectoryName(typeof(GoogleTests).Assembly.Location), "..", "tests", "data", "google", "contacts.xml");

        private readonly ContactsService _service;
        /// <summary>
        /// Counts every login dialog answered during one test. Several tests assert it to show how
        /// often the plugin asked.
        /// </summary>
        private int _dialogs;

        public GoogleTests()
        {
            TestEnvironment.Reset();
            // Binding to port 0 makes the OS pick a free port. The listener is stopped so the
            // service can bind that port itself.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            var port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            _service = new ContactsService(port, DataFile);
            // Set before PluginManager initializes, so the address is in place when the plugin
            // loads.
            Environment.SetEnvironmentVariable("GDATA_SERVICE_URI", _service.Uri);
            // Only this plugin is enabled, which is what lets Plugin use Single().
            Settings.Instance.DataSourcePlugins = "google_contacts;";
            PluginManager.Instance.Initialize();
        }

        public void Dispose()
        {
            _service.Dispose();
            // Runs while the plugin is still loaded, because PluginSettings goes through Plugin,
            // so it must come before TestEnvironment.Reset.
            PluginSettings.Reset();
            TestEnvironment.Reset();
        }

        private static DataSourcePlugin Plugin
        {
            get { return PluginManager.Instance.DataSourcePlugins.Single(); }
        }

        private static ApplicationSettingsBase PluginSettings
        {
            // Gets the static Default instance of the plugin's settings type from the plugin's own
            // assembly, so reads and writes hit the same object the plugin uses.
            get { return (ApplicationSettingsBase)Plugin.GetType().Assembly.GetType("Plugin.Google.Properties.Settings").GetProperty("Default").GetValue(null); }
        }

        private static string Password(string method, string password)
        {
            // Calls a public static one-string method of the plugin by name, such as
            // ProtectPassword or UnprotectPassword.
            return (string)Plugin.GetType().Assembly.GetType("Plugin.Google.Common").GetMethod(method).Invoke(null, new object[] { password });
        }

        private static void Store(string username, string password)
        {
            PluginSettings["Username"] = username;
            // An empty string stands for no stored password. A real one is stored protected, as
            // the plugin itself stores it.
            PluginSettings["Password"] = password == null ? "" : Password("ProtectPassword", password);
        }

        /// <summary>Loads the contacts, answering each login dialog as a user would; a null password cancels it.</summary>
        private ISet<IContact> LoadAnsweringLogin(string username, string password, bool remember = true)
        {
            // Idle fires whenever the message loop empties, including the loop of a modal dialog,
            // so the handler can reach the dialog while LoadCachedContacts is blocked.
            EventHandler answer = (sender, e) =>
            {
                // Idle fires many times, so nothing happens until a visible login dialog is open.
                var dialog = Application.OpenForms.OfType<Form>().FirstOrDefault(f => f.GetType().Name == "LoginDialog" && f.Visible);
                if (dialog == null)
                    return;
                // A dialog that keeps coming back stops the service, so the load ends.
                if (++_dialogs > 3)
                    _service.Dispose();
                if (password == null)
                {
                    ((Button)dialog.Controls["CancelButton_"]).PerformClick();
                    return;
                }
                ((TextBox)dialog.Controls["UsernameTextBox"]).Text = username;
                ((TextBox)dialog.Controls["PasswordTextBox"]).Text = password;
                ((CheckBox)dialog.Controls["RememberCheckBox"]).Checked = remember;
                ((Button)dialog.Controls["OkButton"]).PerformClick();
            };
            Application.Idle += answer;
            try
            {
                return Plugin.LoadCachedContacts();
            }
            finally
            {
                // Unhooked in finally so a later plain LoadCachedContacts in the same test gets no
                // answers from these captured credentials.
                Application.Idle -= answer;
            }
        }

        [Fact]
        public void ContactsAndGroupsComeFromTheService()
        {
            Store("anna@example.com", "secret");

            var containers = ContactManager.Instance.GetContactContainers();

            // Seven names: four persons and three groups. Bo Ek is also listed at top level
            // besides sitting under Colleagues.
            Assert.Equal(new[] { "Bo Ek", "Cecilia Ek", "Colleagues", "David Lind", "Eva Berg", "Family", "Suppliers" }, containers.Select(c => c.Name).OrderBy(n => n));
            var colleagues = containers.Single(c => c.Name == "Colleagues");
            var bo = colleagues.SubContactContainers.Single();
            Assert.Equal("Bo Ek", bo.Name);
            Assert.Equal("Ek Bygg AB", bo.Company);
            Assert.Equal("Site manager", bo.Title);
            var mobile = bo.Items.OfType<PhoneMobile>().Single();
            Assert.Equal("070-123 45 67", mobile.Value);
            Assert.Equal(ContactItem.FlagTypes.Primary, mobile.Flags);
            // The exact type check excludes subclasses such as PhoneMobile, so only the plain work
            // phone matches.
            Assert.Contains(bo.Items, i => i.GetType() == typeof(Phone) && i.Value == "08-555 123 00" && i.Flags == ContactItem.FlagTypes.Work);
            Assert.Contains(bo.Items, i => i is Email && i.Value == "bo@ekbygg.example");
            // The address's lines are joined with CRLF.
            Assert.Contains(bo.Items, i => i is Address && i.Value == "Storgatan 1\r\n111 22 Stockholm");
        }

        [Fact]
        public void RefusedCredentialsOpenTheLoginDialogAndTheTypedOnesAreRemembered()
        {
            Store("anna@example.com", "wrong");

            // Cancelling the one dialog gives an empty set instead of an error.
            Assert.Empty(LoadAnsweringLogin(null, null));
            Assert.Equal(1, _dialogs);
            var contacts = LoadAnsweringLogin("anna@example.com", "secret");

            // A second dialog was needed, and it accepted the typed credentials. They are then
            // stored protected, not as plain text.
            Assert.Equal(2, _dialogs);
            Assert.Equal(7, contacts.Count);
            Assert.Equal("anna@example.com", PluginSettings["Username"]);
            Assert.NotEqual("secret", PluginSettings["Password"]);
            Assert.Equal("secret", Password("UnprotectPassword", (string)PluginSettings["Password"]));
        }

        [Fact]
        public void RefusedCredentialsGiveWayToTheTypedOnesWithoutRemember()
        {
            Store("anna@example.com", "wrong");

            Assert.Equal(7, LoadAnsweringLogin("anna@example.com", "secret", false).Count);
            // No handler is hooked now, yet no further dialog was answered, so the typed
            // credentials stay in use for this session while the stored password remains "wrong".
            Assert.Equal(7, Plugin.LoadCachedContacts().Count);
            Assert.Equal(1, _dialogs);
            Assert.Equal("wrong", Password("UnprotectPassword", (string)PluginSettings["Password"]));
        }

        [Fact]
        public void WithoutStoredCredentialsTheLoginComesFirstAndThenTheContacts()
        {
            Store(null, null);

            // With no stored credentials the dialog comes before any request, so exactly one
            // dialog yields all seven contacts.
            Assert.Equal(7, LoadAnsweringLogin("anna@example.com", "secret").Count);
            Assert.Equal(1, _dialogs);
            Assert.Equal(7, Plugin.LoadCachedContacts().Count);
        }

        [Fact]
        public void AServiceThatIsDownGivesServiceUnavailable()
        {
            var messages = new List<string>();
            PluginManager.Instance.Message += (sender, plugin, message) => messages.Add(plugin + ": " + message);
            Store("anna@example.com", "secret");
            // Disposing the service before the load makes the connection fail, which reaches the
            // test as a PluginManager Message event.
            _service.Dispose();

            Assert.Empty(Plugin.LoadCachedContacts());
            Assert.Equal(new[] { "Google Contacts: The contacts service is unavailable. Try again later." }, messages);
        }

        [Fact]
        public void OpenInGmailStartsTheContactsAddress()
        {
            Store("anna@example.com", "secret");
            var bo = ContactManager.Instance.GetContactContainers().Single(c => c.Name == "Bo Ek");

            var command = PluginManager.Instance.GetMenuCommands(bo).Single();
            Assert.Equal("Open in Gmail", command.Text);
            command.Execute();

            // The address ends with the contact's id from the data file.
            Assert.Equal(new[] { "https://mail.google.com/mail/#contact/3c9a1e" }, TestEnvironment.OpenedAddresses());
        }

        [Fact]
        public void TheSettingsPanelEditsTheAccountThatSaveSettingsStores()
        {
            using (var form = new Form())
            {
                // The panel is added to a form that is shown, so its controls exist before their
                // text is set.
                form.Controls.Add(Plugin.GetSettingsForm());
                form.Show();
                var box = form.Controls[0].Controls[0];
                box.Controls["UsernameTextBox"].Text = "bo@example.com";
                box.Controls["PasswordTextBox"].Text = "pw";
                Plugin.SaveSettings();
            }
            // Overwritten after saving, so the assertions below can only pass if ReloadSettings
            // reads back what SaveSettings stored.
            PluginSettings["Username"] = "changed";

            Plugin.ReloadSettings();

            Assert.Equal("bo@example.com", PluginSettings["Username"]);
            Assert.Equal("pw", Password("UnprotectPassword", (string)PluginSettings["Password"]));
        }
    }
}
