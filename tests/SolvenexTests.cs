/*
 * Tests a data-source plugin that reads organisations and their contacts from a SQLite database
 * seeded from an SQL script for each test. Every test gets its own folder under the test
 * environment, and Prepare points the plugin's ServerPath setting there and collects the messages
 * the plugin shows. Only the first test goes through PluginManager.Initialize; the others take the
 * plugin from GetAllPlugins without starting it and call its methods directly.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using RalneRo.API.Classes;
using RalneRo.API.Interfaces;
using RalneRo.Domain.Business;
using RalneRo.Util;
using Xunit;

namespace RalneRo.Tests
{
    // The licensing stand-in always refuses, so the plugin that PluginManager starts loads nothing.
    // The other tests begin behind the check, on the plugin as PluginManager lists it before start.
    public class SolvenexTests : IDisposable
    {
        private static readonly string Seed = Path.Combine(Path.GetDirectoryName(typeof(SolvenexTests).Assembly.Location), "..", "tests", "data", "solvenex", "saljstod.sql");

        /// <summary>
        /// A new name for each test instance, so every test seeds and reads its own database.
        /// </summary>
        private readonly string _server = Path.Combine(TestEnvironment.Folder, "solvenex-" + Guid.NewGuid().ToString("N"));
        private readonly List<string> _messages = new List<string>();

        public SolvenexTests()
        {
            TestEnvironment.Reset();
            Directory.CreateDirectory(_server);
            // SQLite creates the file under the name the plugin looks for; the whole seed script
            // runs as a single command.
            using (var connection = new SQLiteConnection("Data Source=" + Path.Combine(_server, "Saljstod.mdb")))
            {
                connection.Open();
                new SQLiteCommand(File.ReadAllText(Seed), connection).ExecuteNonQuery();
            }
            // Only the test that calls Initialize reads this setting.
            Settings.Instance.DataSourcePlugins = "solvenex_saljstod;";
        }

        public void Dispose()
        {
            TestEnvironment.Reset();
        }

        private DataSourcePlugin Prepare(DataSourcePlugin plugin)
        {
            var settings = plugin.GetType().Assembly.GetType("Plugin.Solvenex.Properties.Settings");
            // ServerPath is a property of the static Default instance, set by reflection because
            // the settings type lives in the plugin's assembly.
            settings.GetProperty("ServerPath").SetValue(settings.GetProperty("Default").GetValue(null), _server);
            plugin.SetShowMessageHandler((message, log) => _messages.Add(message));
            return plugin;
        }

        private DataSourcePlugin NotStarted()
        {
            return Prepare(PluginManager.Instance.GetAllPlugins().Single(p => p.ID == "solvenex_saljstod"));
        }

        [Fact]
        public void TheRefusedLicenceKeepsTheStartedPluginFromLoadingContacts()
        {
            PluginManager.Instance.Initialize();
            // Prepared after the manager has started the plugin, and the manager still yields no
            // contact containers.
            Prepare(PluginManager.Instance.DataSourcePlugins.Single());

            Assert.Empty(ContactManager.Instance.GetContactContainers());
        }

        [Fact]
        public void OrganisationsChangedTodayComeWithTheirContacts()
        {
            var contacts = NotStarted().LoadCachedContacts();

            // org-1 comes back as a group contact whose single sub contact is also in the flat
            // set, with the organisation's name copied onto it.
            var acme = (IGroupContact) contacts.Single(c => c.PluginContactId == "org-1");
            Assert.Equal("K100", acme.CustomProperties["kundnr"]);
            var anna = acme.SubContacts.Single();
            Assert.Equal("ref-7", anna.PluginContactId);
            Assert.Equal("Acme AB", anna.Company);
            Assert.Contains(anna, contacts);
            Assert.Equal(2, acme.Items.Count(i => i is RalneRo.API.Classes.ContactItems.Phone));
            Assert.DoesNotContain(contacts, c => c.PluginContactId == "org-3");
        }

        [Fact]
        public void CustomerAndSupplierCommandsNeedTheStartedPushChannel()
        {
            var plugin = NotStarted();
            var contacts = plugin.LoadCachedContacts();

            var customer = plugin.GetMenuCommands(contacts.Single(c => c.PluginContactId == "org-1"));
            var supplier = plugin.GetMenuCommands(contacts.Single(c => c.PluginContactId == "org-2"));
            // Customers and suppliers get different command lists, each naming the organisation's
            // number from its custom properties.
            Assert.Equal(new[] { "Öppna kund (K100) i Solvenex", "Ny order på kund (K100) i Solvenex", "Ny offert på kund (K100) i Solvenex" }, customer.Select(c => c.Text));
            Assert.Equal(new[] { "Öppna leverantör (L200) i Solvenex", "Ny beställning på leverantör (L200) i Solvenex" }, supplier.Select(c => c.Text));
            // Running a command on a plugin that was never started must fail and report exactly
            // one message.
            supplier[0].Execute();
            Assert.Equal("Det gick inte kontakta Solvenex.", _messages.Single());
        }
    }
}
