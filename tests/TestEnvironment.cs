// Test helper for everything that runs through the core (RalneRo): its database, its singletons and
// the desktop stand-in.
//
// The program keeps its SQLite database (ralnero.db) in GlobalPaths.UserAppDataPath, which under
// Mono is $XDG_DATA_HOME/EasyCRMIntegration. SessionUtil reads that path once per process, so the
// first use of TestEnvironment points XDG_DATA_HOME at a new temporary folder; touch it before any
// Settings, PhoneManager, PluginManager or SessionUtil call. All tests of a run share the database.
//
// Use: call TestEnvironment.Reset() at the start of each test (or in the test class's
// constructor). It stops the loaded phone and data-source plugins, empties the Call and Setting
// tables and starts new Settings, PhoneManager and PluginManager instances (PhoneManager is
// registered with PhoneUtil again). Then set up what the test needs, as the program does:
//     Settings.Instance.DataSourcePlugins = "google;";   PluginManager.Instance.Initialize();
//     Settings.Instance.PhonePlugin = "easy";            PhoneManager.Instance.Initialize();
// and find contacts through ContactManager.Instance or SearchEngine.Instance.Search(...).
// Call TestEnvironment.Reset() (or PhoneManager.Instance.Dispose()) at the end of a test that
// started the Easy plugin, so its listener does not outlive the test.
//
// Desktop: stubs/Desktop is put first on PATH, so an address opened with DesktopUtil.Open (tel:,
// mailto:, http:, limecrm: ...) goes to its xdg-open, which records it; OpenedAddresses() gives
// the addresses opened since the last Reset.
using System;
using System.IO;
using System.Reflection;
using RalneRo.API.Util;
using RalneRo.Domain.Business;
using RalneRo.Util;

namespace RalneRo.Tests
{
    public static class TestEnvironment
    {
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "ralnero-tests-" + Guid.NewGuid().ToString("N"));

        private static readonly string DesktopLog = Path.Combine(Folder, "desktop-open.log");

        static TestEnvironment()
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Folder);
            Environment.SetEnvironmentVariable("DESKTOP_OPEN_LOG", DesktopLog);
            var desktop = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(TestEnvironment).Assembly.Location), "..", "stubs", "Desktop"));
            Environment.SetEnvironmentVariable("PATH", desktop + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
        }

        public static void Reset()
        {
            PhoneManager.Instance.Dispose();
            PluginManager.Instance.Close();
            using (var session = SessionUtil.OpenSession())
            {
                session.CreateQuery("delete from Call").ExecuteUpdate();
                session.CreateQuery("delete from Setting").ExecuteUpdate();
            }
            SetInstance(typeof(Settings), null);
            SetInstance(typeof(PhoneManager), null);
            SetInstance(typeof(PluginManager), null);
            PhoneUtil.SetPhoneManager(PhoneManager.Instance);
            File.Delete(DesktopLog);
        }

        public static string[] OpenedAddresses()
        {
            return File.Exists(DesktopLog) ? File.ReadAllLines(DesktopLog) : new string[0];
        }

        private static void SetInstance(Type type, object value)
        {
            type.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
        }
    }
}
