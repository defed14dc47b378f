/*
 * Checks the application's start-up paths: the settings window that picks plugins, the main window
 * that lists recent calls or search hits, and the incoming-call popup. This test assembly is
 * copied into the Plugins folder so PluginManager can load OtherSource, and the tests reuse
 * ViewsTests' Source plugin and its helpers for contacts, saved calls and message pumping. Dispose
 * closes every open form, resets the environment and deletes the copied plugin.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using RalneRo.API.Classes;
using RalneRo.Domain.Business;
using RalneRo.Domain.Model;
using RalneRo.UI.Views;
using RalneRo.UI.Views.Notifications;
using Xunit;
using ListBox = RalneRo.UI.Views.Controls.Viewport.ListBox;

namespace RalneRo.Tests
{
    public class StartTests : IDisposable
    {
        /// <summary>
        /// Its file name differs from the one ViewsTests uses for its copy of a test assembly.
        /// </summary>
        private static readonly string PluginCopy = Path.Combine(Path.GetDirectoryName(typeof(Settings).Assembly.Location), "Plugins", "Plugin.StartTests.dll");

        [PluginAttributes("startsource", "Start source", "0.9")]
        public class OtherSource : DataSourcePlugin
        {
            public override void Initialize() { }
            public override void SaveSettings() { }
            public override void ReloadSettings() { }
            public override void Dispose() { }
            public override Control GetSettingsForm() { return null; }
        }

        public StartTests()
        {
            TestEnvironment.Reset();
            // Source keeps its contacts in a static set, which would otherwise carry over from an
            // earlier test.
            ViewsTests.Source.Contacts.Clear();
        }

        public void Dispose()
        {
            foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                form.Close();
            TestEnvironment.Reset();
            File.Delete(PluginCopy);
        }

        [Fact]
        public void SettingsWindowKeepsThePluginsInTheUsersOrderAndRestartsTheManagers()
        {
            // Copied in the two tests that need the assembly loaded as a plugin; Dispose deletes
            // it after every test.
            File.Copy(typeof(StartTests).Assembly.Location, PluginCopy, true);
            using (var window = new SettingsWindow())
            {
                window.PhonePlugins.SelectedItem = window.PhonePlugins.Items.Cast<PhonePlugin>().Single(p => p.ID == "easy");
                var sources = window.DataSourcePlugins;
                foreach (var id in new[] { "viewssource", "startsource" })
                    sources.SetItemChecked(sources.Items.IndexOf(sources.Items.Cast<DataSourcePlugin>().Single(p => p.ID == id)), true);
                window.Save();
            }
            Assert.Equal("viewssource;startsource;", new Settings().DataSourcePlugins);
            Assert.Equal(new[] { "viewssource", "startsource" }, PluginManager.Instance.DataSourcePlugins.Select(p => p.ID));
            Assert.Equal("easy", PhoneManager.Instance.PhonePlugin.ID);
        }

        [Fact]
        public void MainWindowShowsRecentCallsForAnEmptyBoxAndHitsForAQuery()
        {
            File.Copy(typeof(StartTests).Assembly.Location, PluginCopy, true);
            ViewsTests.LoadContacts(ViewsTests.Person("Anna Berg", "0701234567"));
            ViewsTests.SaveCall("0709999999", CallType.Incoming, DateTime.Now.AddMinutes(-5));
            ViewsTests.SaveCall("0708888888", CallType.Missed, DateTime.Now);
            using (var window = new MainWindow())
            {
                // With an empty query the selection is the newest call, the missed one from now,
                // not the one five minutes earlier.
                Assert.Equal("0708888888", ((Call)((ListBox)window.Manager.CurrentControl).SelectedItem).Number);
                // Setting Query swaps the current list for one of search hits.
                window.Query = "anna";
                Assert.Equal("Anna Berg", ((SearchHit)((ListBox)window.Manager.CurrentControl).SelectedItem).ContactContainer.Name);
            }
        }

        [Fact]
        public void IncomingCallShowsAPopupHoldingACallView()
        {
            Settings.Instance.PhonePlugin = "easy";
            // Exit in the finally block shuts the program down even when an assertion fails.
            var program = new Program();
            try
            {
                Send("ralnero:0701234567/INCOMINGCALL");
                // Pump runs the message loop until the popup is open or ten seconds pass; Single
                // below fails if it never opened.
                ViewsTests.Pump(() => Application.OpenForms.OfType<CallNotification>().Any());
                var popup = Application.OpenForms.OfType<CallNotification>().Single();
                Assert.True(popup.TopMost);
                Assert.Equal("0701234567", popup.CallView.Controls["uxNumber"].Text);
            }
            finally
            {
                program.Exit();
            }
        }

        /// <summary>
        /// Sends one message to the Easy plugin's listener, which starts on its own thread.
        /// </summary>
        private static void Send(string message)
        {
            // Retries while the listener is not yet accepting: up to 51 attempts 100 ms apart,
            // about five seconds, after which the last SocketException is rethrown.
            for (var i = 0; ; i++)
            {
                try
                {
                    using (var client = new TcpClient("127.0.0.1", 8089))
                    {
                        var bytes = Encoding.UTF8.GetBytes(message);
                        // The message goes out as raw UTF-8 bytes with no length prefix or
                        // terminator; disposing the client closes the connection.
                        client.GetStream().Write(bytes, 0, bytes.Length);
                        return;
                    }
                }
                catch (SocketException)
                {
                    if (i == 50) throw;
                    Thread.Sleep(100);
                }
            }
        }
    }
}
