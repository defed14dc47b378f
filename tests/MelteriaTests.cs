/*
 * Loads the Melteria plugin through PluginManager and points its settings at a SQLite file, given
 * as the database name. An optional seed step builds the tables from the plugin's own NHibernate
 * mappings and then inserts rows. Start initializes PluginManager twice. The first pass loads the
 * plugin so its settings type can be reached. The second runs the plugin against the new settings,
 * with a Message handler gathering any plugin message into _messages. Tests then look contacts up
 * by number through ContactManager.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using NHibernate.Tool.hbm2ddl;
using RalneRo.API.Classes.ContactItems;
using RalneRo.API.Interfaces;
using RalneRo.Domain.Business;
using RalneRo.Domain.Model;
using Xunit;

namespace RalneRo.Tests
{
    /// <summary>
    /// The Melteria plugin loaded by PluginManager from bin/Plugins, reading a SQLite file through
    /// the Psql stand-in (its Database Name is the file's path).
    /// </summary>
    public class MelteriaTests : IDisposable
    {
        /// <summary>
        /// Per test instance, so each test sees only messages from its own Start.
        /// </summary>
        private readonly List<string> _messages = new List<string>();

        public void Dispose()
        {
            // Resets the environment so the next test starts without this plugin set up.
            TestEnvironment.Reset();
        }

        /// <summary>Starts the plugin, sets its connection as the settings panel does, and starts it again.</summary>
        private void Start(string database, Action<SQLiteConnection> seed = null)
        {
            TestEnvironment.Reset();
            Settings.Instance.DataSourcePlugins = "melteria;";
            // First initialize only loads the plugin, so its assembly and settings type are
            // available.
            PluginManager.Instance.Initialize();
            var assembly = PluginManager.Instance.DataSourcePlugins.Single().GetType().Assembly;
            var settings = (ApplicationSettingsBase)assembly.GetType("Plugin.Melteria.Properties.Settings").GetProperty("Default").GetValue(null);
            settings["DatabaseType"] = "PervasiveSql";
            settings["ServerHost"] = "localhost";
            settings["DatabaseName"] = database;
            if (seed != null)
            {
                var cfg = new NHibernate.Cfg.Configuration();
                cfg.SetProperty("dialect", typeof(NHibernate.Dialect.SQLiteDialect).AssemblyQualifiedName);
                cfg.SetProperty("connection.driver_class", typeof(NHibernate.Driver.SQLite20Driver).AssemblyQualifiedName);
                cfg.SetProperty("connection.connection_string", "Data Source=" + database);
                cfg.AddAssembly(assembly);
                // Create(false, true) writes no script but runs the DDL, building every mapped
                // table of the plugin's assembly in the SQLite file.
                new SchemaExport(cfg).Create(false, true);
                using (var connection = new SQLiteConnection("Data Source=" + database))
                {
                    connection.Open();
                    seed(connection);
                }
            }
            // Hooked before the second Initialize, so a failure to connect while starting is
            // caught.
            PluginManager.Instance.Message += (sender, plugin, message) => _messages.Add(plugin + ": " + message);
            PluginManager.Instance.Initialize();
        }

        private static void Insert(SQLiteConnection connection, string table, params object[] values)
        {
            using (var command = connection.CreateCommand())
            {
                var names = values.Select((v, i) => "@p" + i).ToArray();
                command.CommandText = "insert into " + table + " values (" + string.Join(", ", names) + ")";
                for (var i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue(names[i], values[i]);
                command.ExecuteNonQuery();
            }
        }

        [Fact]
        public void CompaniesAndTheirPersonsAreFoundByNumber()
        {
            var database = Path.Combine(TestEnvironment.Folder, "melteria.db");
            // A file left by an earlier run would make the schema export and inserts fail on
            // existing tables and rows.
            File.Delete(database);
            Start(database, connection =>
            {
                // Kund: RecId, Kundnr, Namn, Postadress(2, 3), Postnr, Postort, BAdress(2, 3), BPostnr, BOrt, Land, Tel, Mobil, Email, Web, Skype, Orgnr
                Insert(connection, "Kund", 1, "1001", "Acme AB   ", "Box 1 ", "", "", "123 45", "", "Storgatan 2", "Plan 3", "", "", "Lund", "Sverige",
                    "08-123 45 67", "070-111 22 33", "info@acme.se", "www.acme.se", "", "556677-8899");
                Insert(connection, "Kund", 2, "1002", "Beta AB", "", "", "", "", "", "", "", "", "", "", "", "040-12 34 56", "", "", "", "", "");
                // Person: RecId, Namn, Beff_Namn, Gata, Postnr, Ort, Land, TelArbete, TelHem, Mobil, Email, Skype
                Insert(connection, "Person", 7, "Anna Svensson", "VD", "", "", "", "", "08-123 45 00", "", "070-999 88 77", "anna@acme.se", "");
                // Links person 7 to both companies, so a lookup of that person's number returns
                // one hit per company.
                Insert(connection, "Kontakter", 1, 7);
                Insert(connection, "Kontakter", 2, 7);
            });

            string formatted = null;
            // 081234567 matches only Acme's Tel field, which comes back formatted as 08-123 45 67.
            var company = ContactManager.Instance.GetContactsFromNumber("081234567", ref formatted).Single();
            Assert.Equal("08-123 45 67", formatted);
            var acme = (IGroupContact)company.Contacts.Single();
            // Ids are "k-" or "p-" followed by the RecId, here 1 for the company and 7 for the
            // person.
            Assert.Equal("k-1", acme.PluginContactId);
            Assert.Equal("Acme AB", acme.Name);
            Assert.Equal(new[]
            {
                "Address None Box 1|123 45|Sverige|", "Address None Storgatan 2|Plan 3|Lund|Sverige|", "Email Work, Preferred info@acme.se",
                "Phone Work, Preferred 08-123 45 67", "PhoneMobile Work 070-111 22 33", "Www None www.acme.se"
            }, acme.Items.Select(i => i.GetType().Name + " " + i.Flags + " " + i.Value.Replace(Environment.NewLine, "|")).OrderBy(s => s));
            Assert.Equal("p-7", company.SubContactContainers.Single().Contacts.Single().PluginContactId);

            formatted = null;
            // Anna's work number is found once for each linked company, with the same name, title
            // and id each time.
            var persons = ContactManager.Instance.GetContactsFromNumber("081234500", ref formatted).Select(c => (IPersonContact)c.Contacts.Single()).ToList();
            Assert.Equal(new[] { "Acme AB", "Beta AB" }, persons.Select(p => p.Company).OrderBy(s => s));
            Assert.All(persons, p => Assert.Equal("Anna Svensson VD p-7", p.Name + " " + p.Title + " " + p.PluginContactId));
            Assert.Empty(_messages);
        }

        [Fact]
        public void DatabaseThatCannotBeOpenedGivesThePluginsMessageAndNoContacts()
        {
            // The file is never created, so the plugin cannot connect.
            Start(Path.Combine(TestEnvironment.Folder, "missing.db"));

            Assert.Equal(new[] { "Melteria: Det gick inte ansluta till Melteria. Kontrollera dina inställningar." }, _messages);
            // After the failure the plugin returns null rather than an empty set, and
            // ContactManager shows no containers.
            Assert.Null(PluginManager.Instance.DataSourcePlugins.Single().LoadCachedContacts());
            Assert.Empty(ContactManager.Instance.GetContactContainers());
        }
    }
}
