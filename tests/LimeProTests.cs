using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using RalneRo.API.Classes;
using RalneRo.API.Interfaces;
using RalneRo.Domain.Business;
using Xunit;

namespace RalneRo.Tests
{
    /// <summary>
    /// Plugin.LimePro through the core, in the program's AppDomain (ProgramDomain) against the LIME stand-in.
    /// </summary>
    public class LimeProTests
    {
        const string Lime = "nordalix/lime.xml";

        /// <summary>Fills the plugin's settings panel, shown in a window as the program's settings do.</summary>
        static DataSourcePlugin FillSettings(string systemUrl, string databas, string server)
        {
            // Uses GetAllPlugins because the plugin may not be enabled yet when the panel is
            // filled.
            var plugin = PluginManager.Instance.GetAllPlugins().Single(p => p.ID == "limepro");
            using (var host = new Form())
            {
                var panel = plugin.GetSettingsForm();
                host.Controls.Add(panel);
                host.Show();
                // The text is set after Show, so the panel's controls are created and bound when
                // they change.
                panel.Controls["SystemUrlTextBox"].Text = systemUrl;
                panel.Controls["DatabasTextBox"].Text = databas;
                panel.Controls["ServerTextBox"].Text = server;
            }
            // The window leaves WinForms' synchronization context on the thread, as the program's
            // UI thread has it when a call or a search looks up contacts.
            return plugin;
        }

        static void Start()
        {
            TestEnvironment.Reset();
            FillSettings(ProgramDomain.Url, "lime", "crmserver");
            Settings.Instance.DataSourcePlugins = "limepro;";
            PluginManager.Instance.Initialize();
        }

        [Fact]
        public void CompaniesAndTheirPersonsAreFoundByNumber()
        {
            ProgramDomain.WithServer(Lime, () =>
            {
                Start();
                string formatted = null;
                // The number is given unformatted, and formatted comes back in the plugin's
                // grouping.
                var found = ContactManager.Instance.GetContactsFromNumber("0701234567", ref formatted).Single();
                var anna = (IPersonContact)found.Contacts.Single();
                var acme = ContactManager.Instance.GetContactContainers().Single(c => c.Name == "Acme AB");

                Assert.Equal("070-123 45 67", formatted);
                Assert.Equal(new[] { "contact-1", "Anna Andersson", "Acme AB", "CEO" }, new[] { anna.PluginContactId, anna.Name, anna.Company, anna.Title });
                Assert.Equal(new[] { "1", "anna@acme.example" }, new[] { anna.CustomProperties["ClientIdRel"], anna.CustomProperties["Email"] });
                Assert.Equal("client-1", acme.Contacts.Single().PluginContactId);
                Assert.Equal("Box 12", acme.Contacts.Single().CustomProperties["Address"]);
                Assert.Equal(new[] { "Anna Andersson" }, acme.SubContactContainers.Select(c => c.Name));
                // Six containers in all are loaded from the data file.
                Assert.Equal(6, ContactManager.Instance.GetContactContainers().Count);
            });
        }

        [Fact]
        public void LookupsOnTheUIThreadDoNotWaitForTheServiceTimeout()
        {
            ProgramDomain.WithServer(Lime, () =>
            {
                Start();
                var names = new List<string>();
                var lookups = 0;
                // A real window and message loop make the lookups run on a UI thread, the case
                // under test.
                var window = new Form();
                var timer = new System.Windows.Forms.Timer { Interval = 500 };
                // As the call pop-ups do: lookups from the running message loop, now and then. One
                // that waits for the service's timeout (a minute) still finds the contacts loaded before.
                timer.Tick += delegate
                {
                    names.AddRange(ContactManager.Instance.GetContactContainers().Where(c => c.Name == "Bolaget HB").Select(c => c.Name));
                    // Eight ticks at 500 ms is about four seconds of lookups. Closing the window
                    // then ends Application.Run.
                    if (++lookups == 8)
                        window.Close();
                };
                window.Shown += delegate { timer.Start(); };
                var started = DateTime.Now;
                Application.Run(window);
                // Every lookup found Bolaget HB, even one that had to wait.
                Assert.Equal(8, names.Count);
                // 30 seconds is well under the one-minute service timeout, so no lookup blocked
                // for it.
                Assert.True(DateTime.Now - started < TimeSpan.FromSeconds(30));
            });
        }

        [Fact]
        public void OpenInLimeProStartsTheLimecrmAddress()
        {
            ProgramDomain.WithServer(Lime, () =>
            {
                Start();
                var containers = ContactManager.Instance.GetContactContainers();
                foreach (var name in new[] { "Anna Andersson", "Bolaget HB" })
                    PluginManager.Instance.GetMenuCommands(containers.Single(c => c.Name == name)).Single().Execute();

                // The address joins the record kind, the database and server from the settings,
                // and the record's id.
                Assert.Equal(new[] { "limecrm:person.lime.crmserver?1", "limecrm:company.lime.crmserver?2" }, TestEnvironment.OpenedAddresses());
            });
        }

        [Fact]
        public void InitializePointsTheEndpointsAtSystemUrlAndSettingsSaveAndReload()
        {
            // Run without a server, since only configuration is checked.
            ProgramDomain.Run("http://localhost/", () =>
            {
                TestEnvironment.Reset();
                var plugin = FillSettings("http://127.0.0.1:8080/lime/", "lime", "crmserver");
                plugin.SaveSettings();
                // Filled with different values but not saved, so ReloadSettings must bring back
                // the saved ones.
                FillSettings("http://127.0.0.1:8081/", "annan", "server2");
                plugin.ReloadSettings();
                plugin.Initialize();

                var addresses = XElement.Load(ProgramDomain.Config).Descendants("endpoint").Select(e => (string)e.Attribute("address"));
                // Both endpoints carry the saved SystemUrl, not the later unsaved one.
                Assert.Equal(new[] { "http://127.0.0.1:8080/lime/", "http://127.0.0.1:8080/lime/" }, addresses);
            });
        }
    }
}
