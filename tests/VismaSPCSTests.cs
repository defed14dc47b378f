/*
 * Tests for the Visma SPCS data source plugin, loaded alone through PluginManager and pointed at a
 * company folder. The constructor resets the environment, selects only this plugin and subscribes
 * to PluginManager messages before Initialize. It then copies the messages raised while loading
 * into _startMessages and clears _messages, so each test sees only its own. Dispose resets the
 * environment again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RalneRo.API.Classes;
using RalneRo.API.Classes.ContactItems;
using RalneRo.API.Interfaces;
using RalneRo.Domain.Business;
using RalneRo.Util;
using Xunit;

namespace RalneRo.Tests
{
    /// <summary>
    /// xUnit builds a fresh instance per test, so the constructor runs before every test and
    /// Dispose after it.
    /// </summary>
    public class VismaSPCSTests : IDisposable
    {
        // The company folder holds the ADK stand-in's data file (adkdata.txt).
        private static readonly string Company = Path.Combine(Path.GetDirectoryName(typeof(VismaSPCSTests).Assembly.Location), "..", "tests", "data", "visma");

        /// <summary>
        /// Each entry is "plugin: message", as formatted by the handler below.
        /// </summary>
        private readonly List<string> _messages = new List<string>();
        private readonly List<string> _startMessages;
        private readonly DataSourcePlugin _plugin;

        public VismaSPCSTests()
        {
            TestEnvironment.Reset();
            Settings.Instance.DataSourcePlugins = "vismaspcs;";
            // Subscribing before Initialize is what lets the load-time message be captured.
            PluginManager.Instance.Message += (sender, plugin, message) => _messages.Add(plugin + ": " + message);
            PluginManager.Instance.Initialize();
            // Single throws unless exactly one data source plugin loaded.
            _plugin = PluginManager.Instance.DataSourcePlugins.Single();
            _startMessages = _messages.ToList();
            _messages.Clear();
            SetPaths(TestEnvironment.Folder, Company);
        }

        public void Dispose()
        {
            TestEnvironment.Reset();
        }

        // The plugin's own settings, as its settings panel sets them.
        private void SetPaths(string system, string company)
        {
            // The settings type is found by name through reflection; if that name changes, GetType
            // returns null and the next line throws.
            var settings = _plugin.GetType().Assembly.GetType("Plugin.VismaSPCS.Properties.Settings");
            // Default is static, hence the null target.
            var instance = settings.GetProperty("Default").GetValue(null);
            settings.GetProperty("PathSystem").SetValue(instance, system);
            settings.GetProperty("PathFtg").SetValue(instance, company);
        }

        [Fact]
        public void CustomersSuppliersAndPersonsComeFromTheCompanyFolder()
        {
            var containers = ContactManager.Instance.GetContactContainers();

            // Containers are told apart by their first contact's PluginContactId.
            var customer = containers.Single(c => c.Contacts.First().PluginContactId == "customerK100");
            var person = (IPersonContact) customer.SubContactContainers.Single().Contacts.Single();
            Assert.Equal("Anna Andersson", person.Name);
            Assert.Equal("Inköpschef", person.Title);
            var address = customer.Contacts.First().Items.OfType<Address>().Single();
            // Replace makes the expected text use the platform's line break.
            Assert.Equal("Box 1\n123 45 Storstad\n".Replace("\n", Environment.NewLine), address.Value);
            Assert.Equal("Bult och Mutter HB", containers.Single(c => c.Contacts.First().PluginContactId == "supplierL200").Name);
            string formatted = null;
            Assert.Equal("Anna Andersson", ContactManager.Instance.GetContactsFromNumber("+46701112233", ref formatted).First().Name);
            // A successful read raises no message at all.
            Assert.Empty(_messages);
        }

        [Fact]
        public void WithoutTheVismaProgramInstalledItsMessageIsShown()
        {
            // This machine has no registry key for the Visma program: the constructor's message
            // reaches the program once PluginManager has set the plugin's handler.
            Assert.Equal(new[] { "Visma SPCS: Det gick inte ladda Adk.dll, kunde inte hitta filen." }, _startMessages);
        }

        [Fact]
        public void AFailedOpenGivesTheAdkErrorTextAndNoContacts()
        {
            // A folder that does not exist under the test folder makes the open fail.
            SetPaths(TestEnvironment.Folder, Path.Combine(TestEnvironment.Folder, "missing"));

            Assert.Empty(ContactManager.Instance.GetContactContainers());
            // Single also asserts that exactly one message was raised.
            Assert.StartsWith("Visma SPCS: ", _messages.Single());
            Assert.Contains("missing", _messages.Single());
        }
    }
}
