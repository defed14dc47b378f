/*
 * Integration tests for the core: settings stored in the database, the plugin and phone managers,
 * the "easy" phone plugin's listener on TCP port 8089 and its tel: dialling, call history, contact
 * lookup for calls, search, and muting during a call. xUnit builds a new instance for each test.
 * The constructor and Dispose call TestEnvironment.Reset around the test, and they copy the test
 * assembly into the Plugins folder and delete it again, so the managers find the nested plugin
 * classes. The singletons (Settings, PluginManager, PhoneManager, SearchEngine, ContactManager)
 * and Source.Contacts are shared state. Tests set the settings first and then call Initialize, and
 * the helpers at the end build contacts, save calls and talk to the listener.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using RalneRo.API.Classes;
using RalneRo.API.Classes.ContactItems;
using RalneRo.API.Interfaces;
using RalneRo.API.Util.Factories;
using RalneRo.Domain.Business;
using RalneRo.Domain.Model;
using RalneRo.Util;
using Xunit;

namespace RalneRo.Tests
{
    public class CoreTests : IDisposable
    {
        // The test assembly, copied into Plugins, is a data-source plugin: PluginManager loads
        // these classes from it and they share their statics with the tests.
        private static readonly string PluginCopy = Path.Combine(Path.GetDirectoryName(typeof(Settings).Assembly.Location), "Plugins", "Plugin.CoreTests.dll");

        /// <summary>
        /// LoadCachedContacts hands back whatever set the static field holds at that moment. A test
        /// changes what a load yields by replacing Source.Contacts, and
        /// ALaterLoadOfChangedContactsKeepsTheOthers depends on it being read again.
        /// </summary>
        [PluginAttributes("coresource", "Core source", "0.9")]
        private class Source : DataSourcePlugin
        {
            public static ISet<IContact> Contacts = new HashSet<IContact>();
            public override void Initialize() { }
            public override void SaveSettings() { }
            public override void ReloadSettings() { }
            public override void Dispose() { }
            public override Control GetSettingsForm() { return null; }
            public override ISet<IContact> LoadCachedContacts() { return Contacts; }
        }

        /// <summary>
        /// A second, empty source. It lets ManagersLoadThePluginsTheSettingsName check that only
        /// the named sources load, in the order the setting lists them.
        /// </summary>
        [PluginAttributes("coremore", "More source", "0.9")]
        private class MoreSource : DataSourcePlugin
        {
            public override void Initialize() { }
            public override void SaveSettings() { }
            public override void ReloadSettings() { }
            public override void Dispose() { }
            public override Control GetSettingsForm() { return null; }
        }

        /// <summary>
        /// Its version "0.8" is expected to be refused with a "not compatible" message and left out
        /// of GetAllPlugins, while the sources at "0.9" load.
        /// </summary>
        [PluginAttributes("coreold", "Old source", "0.8")]
        private class OldSource : DataSourcePlugin
        {
            public override void Initialize() { }
            public override void SaveSettings() { }
            public override void ReloadSettings() { }
            public override void Dispose() { }
            public override Control GetSettingsForm() { return null; }
        }

        /// <summary>
        /// Adds a setting stored under the key "LastType" that defaults to Incoming, to check that
        /// an enum value survives GetValue and SetValue through the database.
        /// </summary>
        private class EnumSettings : Settings
        {
            public CallType LastType
            {
                get { return GetValue("LastType", CallType.Incoming); }
                set { SetValue("LastType", value); }
            }
        }

        /// <summary>
        /// A phone plugin the test drives by hand. Ring, Answered and Ended raise their events
        /// directly, and raising an event with no handler throws NullReferenceException, so they
        /// need PhoneManager.Initialize to have attached its handlers first. Ring gives the same
        /// number for both fields, while Answered and Ended carry only the call id.
        /// </summary>
        [PluginAttributes("corephone", "Core phone", "0.9")]
        private class TestPhone : PhonePlugin
        {
            public override void Call(string number) { }
            public override void Answer(string callId) { }
            public override void HangUp(string callId) { }
            public override void Initialize() { }
            public override void SaveSettings() { }
            public override void ReloadSettings() { }
            public override void Dispose() { }
            public override event PhoneEventHandler Incoming, Outgoing, Missed, Connected, Disconnected, OffHook, OnHook, PickedUpByGroup;
            public void Ring(string callId) { Incoming(this, new PhoneEventArgs("0701234567", "0701234567", callId)); }
            public void Answered(string callId) { Connected(this, new PhoneEventArgs(null, null, callId)); }
            public void Ended(string callId) { Disconnected(this, new PhoneEventArgs(null, null, callId)); }
        }

        public CoreTests()
        {
            TestEnvironment.Reset();
            File.Copy(typeof(CoreTests).Assembly.Location, PluginCopy, true);
        }

        public void Dispose()
        {
            TestEnvironment.Reset();
            File.Delete(PluginCopy);
        }

        /// <summary>
        /// A second EnumSettings instance must see what the first saved. FirstRun is expected true
        /// because nothing was saved before this test. DefaultCountryCode was never set and reads
        /// null, and the hotkey text "2:114:" serializes back unchanged.
        /// </summary>
        [Fact]
        public void SettingsSurviveTheTripThroughTheDatabase()
        {
            var settings = new EnumSettings();
            settings.PhonePlugin = "easy";
            settings.MuteOnCall = true;
            settings.SaveHistoryDays = 30;
            settings.HotkeySearch = new Hotkey("2:114:");
            settings.LastType = CallType.Missed;
            Assert.True(settings.FirstRun);
            settings.Save();

            var read = new EnumSettings();
            Assert.Equal("easy", read.PhonePlugin);
            Assert.True(read.MuteOnCall);
            Assert.Equal(30, read.SaveHistoryDays);
            Assert.Null(read.DefaultCountryCode);
            Assert.Equal("2:114:", read.HotkeySearch.Serialize());
            Assert.Equal(CallType.Missed, read.LastType);

            // Saving null clears the value, and a plain Settings instance then reads null as well.
            read.SaveHistoryDays = null;
            read.Save();
            Assert.Null(new Settings().SaveHistoryDays);
        }

        [Fact]
        public void ManagersLoadThePluginsTheSettingsName()
        {
            var messages = new List<string>();
            // Collects the messages the manager reports while loading plugins, such as the
            // incompatibility notice checked below.
            PluginManager.Instance.Message += (sender, plugin, message) => messages.Add(message);
            // The setting is a semicolon-separated list of plugin ids, and it ends with a
            // semicolon.
            Settings.Instance.DataSourcePlugins = "coremore;coresource;";
            Settings.Instance.PhonePlugin = "easy";

            PluginManager.Instance.Initialize();
            PhoneManager.Instance.Initialize();

            // Only the named sources load, in the order the setting lists them. GetAllPlugins
            // still lists every compatible plugin found, and PhoneManager lists both "corephone"
            // from this assembly and "easy".
            Assert.Equal(new[] { "coremore", "coresource" }, PluginManager.Instance.DataSourcePlugins.Select(p => p.ID));
            Assert.Contains("The plugin Old source is not compatible with this version.", messages);
            var all = PluginManager.Instance.GetAllPlugins().Select(p => p.ID).ToList();
            Assert.Contains("coresource", all);
            Assert.DoesNotContain("coreold", all);
            Assert.Equal("easy", PhoneManager.Instance.PhonePlugin.ID);
            Assert.Equal(new[] { "corephone", "easy" }, PhoneManager.Instance.GetAllPlugins().Select(p => p.ID));
        }

        [Fact]
        public void IncomingCallsComeThroughTheEasyListener()
        {
            // The listener raises events on its own thread, and the blocking collection lets the
            // test wait for them.
            var events = new BlockingCollection<string>();
            Settings.Instance.PhonePlugin = "easy";
            PhoneManager.Instance.Initialize();
            PhoneManager.Instance.Incoming += (sender, call) => events.Add("incoming " + call.Number);
            PhoneManager.Instance.IncomingShowContact += (sender, call) => events.Add("show " + call.Number);

            // Messages take the form "ralnero:<number>/<kind>", and "%2B" arrives as "+".
            Assert.Equal("incoming +46701234567", SendToEasy("ralnero:%2B46701234567/INCOMINGCALL", events));
            // A handler's failure still closes the connection, and the listener goes on.
            PhoneManager.Instance.Incoming += (sender, call) => { if (call.Number == "0709") throw new InvalidOperationException(); };
            // ReceiveTimeout makes a listener that never closes the connection fail the read after
            // 5 s instead of hanging. A read of 0 bytes means the listener closed the connection.
            using (var client = new TcpClient("127.0.0.1", 8089) { ReceiveTimeout = 5000 })
            {
                var bytes = Encoding.UTF8.GetBytes("ralnero:0709/INCOMINGCALL");
                client.GetStream().Write(bytes, 0, bytes.Length);
                Assert.Equal(0, client.GetStream().Read(new byte[1], 0, 1));
            }
            Assert.Equal("incoming 0709", events.Take());
            Assert.Equal("show 0701234567", SendToEasy("ralnero:0701234567/SHOWCONTACT", events));
            // A message without a "/kind" part is taken as an incoming call.
            Assert.Equal("incoming 08123456", SendToEasy("ralnero:08123456", events));
            // Only the INCOMINGCALL message is saved on arrival.
            Assert.Equal(new[] { "0709", "+46701234567" }, PhoneManager.Instance.GetRecentCalls(10).Select(c => c.Number));
        }

        [Fact]
        public void OutgoingCallsGoToTheTelHandlerAndTheDatabase()
        {
            Settings.Instance.PhonePlugin = "easy";
            PhoneManager.Instance.Initialize();

            // The easy plugin opens a tel: address with the cleaned number, and the call is also
            // saved as Outgoing with that cleaned number.
            PhoneManager.Instance.Call("070-123 45 67");

            Assert.Equal(new[] { "tel:0701234567" }, TestEnvironment.OpenedAddresses());
            var call = Assert.Single(PhoneManager.Instance.GetRecentCalls(10));
            Assert.Equal(CallType.Outgoing, call.Type);
            Assert.Equal("0701234567", call.Number);
        }

        [Fact]
        public void EasyDialsByItsCountryCodeAndPrefixRules()
        {
            Settings.Instance.PhonePlugin = "easy";
            PhoneManager.Instance.Initialize();
            // Reaches the easy plugin's own application settings singleton by reflection so the
            // test can change its dialling rules. ApplicationSettingsBase.Reload in the finally
            // block reloads the stored values and drops these in-memory changes.
            var easy = (ApplicationSettingsBase)PhoneManager.Instance.PhonePlugin.GetType().Assembly
                .GetType("PhonePlugin.Easy.Properties.Settings").GetProperty("Default").GetValue(null);
            try
            {
                // Expected dialling, in order: with code 46, "0046 70-123 45 67" becomes
                // "0701234567". With CountryCodeReplacement "9", the 0 is replaced by 9, giving
                // "9701234567". With code 39 and no replacement, "0039 06 1234567" becomes
                // "061234567". With PrefixExtern "0" and the exception range 100–199, "150" is
                // dialled as it is and "0701234567" becomes "00701234567".
                Settings.Instance.DefaultCountryCode = 46;
                PhoneManager.Instance.Call("0046 70-123 45 67");
                easy["CountryCodeReplacement"] = "9";
                PhoneManager.Instance.Call("0046701234567");
                easy["CountryCodeReplacement"] = "";
                Settings.Instance.DefaultCountryCode = 39;
                PhoneManager.Instance.Call("0039 06 1234567");
                easy["PrefixExtern"] = "0";
                // These settings are decimals, hence the m suffix.
                easy["PrefixExceptionStart"] = 100m;
                easy["PrefixExceptionStop"] = 199m;
                PhoneManager.Instance.Call("150");
                PhoneManager.Instance.Call("0701234567");

                Assert.Equal(new[] { "tel:0701234567", "tel:9701234567", "tel:061234567", "tel:150", "tel:00701234567" },
                             TestEnvironment.OpenedAddresses());
            }
            finally
            {
                easy.Reload();
            }
        }

        [Fact]
        public void HistoryListsRemovesAndGivesTheRecentCalls()
        {
            // DateTime.Today.AddHours(-1) is 23:00 yesterday, so only 0702 and 0703 fall in a
            // query for today.
            SaveCall(DateTime.Today.AddHours(-1), CallType.Missed, "0701");
            SaveCall(DateTime.Now, CallType.Incoming, "0702");
            SaveCall(DateTime.Now.AddSeconds(-1), CallType.Outgoing, "0703");

            var today = PhoneManager.Instance.GetCallHistory(DateTime.Today, DateTime.Today, CallType.All);
            Assert.Equal(new[] { "0702", "0703" }, today.Select(c => c.Number).OrderBy(n => n));
            PhoneManager.Instance.RemoveCall(today.Single(c => c.Number == "0703"));

            // After 0703 is removed, the recent calls are expected newest first: 0702 from now,
            // then 0701 from yesterday.
            Assert.Equal(new[] { "0702", "0701" }, PhoneManager.Instance.GetRecentCalls(5).Select(c => c.Number));
        }

        [Fact]
        public void HistoryFilterTakesWholeDaysAndOneType()
        {
            var day = new DateTime(2024, 3, 10);
            SaveCall(day.AddTicks(-1), CallType.Incoming, "0700");
            SaveCall(day, CallType.Incoming, "0701");
            SaveCall(day.AddDays(2).AddHours(23.9), CallType.Missed, "0702");
            SaveCall(day.AddDays(3), CallType.Missed, "0703");

            // The limits are expected to cover whole days: from 12:00 on the 10th to 12:00 on the
            // 12th still takes 0701 at 00:00 on the 10th and 0702 at 23:54 on the 12th. 0700, one
            // tick before the 10th, and 0703, at 00:00 on the 13th, are left out.
            var all = PhoneManager.Instance.GetCallHistory(day.AddHours(12), day.AddDays(2).AddHours(12), CallType.All);
            var missed = PhoneManager.Instance.GetCallHistory(day, day.AddDays(2), CallType.Missed);

            Assert.Equal(new[] { "0701", "0702" }, all.Select(c => c.Number).OrderBy(n => n));
            Assert.Equal(new[] { "0702" }, missed.Select(c => c.Number));
        }

        [Fact]
        public void CallsFindTheirContactsInTheLoadedPlugins()
        {
            // Matching relies on DefaultCountryCode 46. "+46701234567" must find the mobile
            // "070-123 45 67", and "0046812345 67" must find the company's "08-123 45 67". The
            // Call passed to Incoming already carries the contact's names and the number as the
            // contact stores it.
            var anna = Person("Anna Berg", "Berg AB", new PhoneMobile("070-123 45 67", ContactItem.FlagTypes.Work));
            var company = Company("Berg AB", anna);
            company.Items.Add(new Phone("08-123 45 67", ContactItem.FlagTypes.Work));
            LoadContacts(anna, company);
            Settings.Instance.DefaultCountryCode = 46;
            Settings.Instance.PhonePlugin = "easy";
            PhoneManager.Instance.Initialize();
            var calls = new BlockingCollection<Call>();
            PhoneManager.Instance.Incoming += (sender, call) => calls.Add(call);

            var fromAnna = SendToEasy("ralnero:%2B46701234567/INCOMINGCALL", calls);
            var fromCompany = SendToEasy("ralnero:0046812345 67/INCOMINGCALL", calls);

            Assert.Equal("Anna Berg", fromAnna.Name);
            Assert.Equal("Berg AB", fromAnna.CompanyName);
            Assert.Equal("070-123 45 67", fromAnna.FormattedNumber);
            Assert.Equal("Berg AB", fromCompany.Name);
            Assert.Equal("Anna Berg", fromCompany.SubContactContainers.Single().Name);
        }

        [Fact]
        public void CallNumbersTurnInternationalAndBackToNational()
        {
            // "0044 20" turns into "+44 20", with 00 replaced by a plus and the space kept. The
            // national "030123" gets the default code 49, giving "+4930123". FormattedNumber turns
            // the own-country form back to national and leaves a foreign number as it is.
            Settings.Instance.DefaultCountryCode = 49;
            var call = new Call { Number = "030123" };

            Assert.Equal("+44 20", new Call { Number = "0044 20" }.Number);
            Assert.Equal("+4930123", call.Number);
            Assert.Equal("030123", call.FormattedNumber);
            Assert.Equal("+4412", new Call { Number = "+4412" }.FormattedNumber);
        }

        [Fact]
        public void SearchRanksTheContainersOfTheLoadedPlugins()
        {
            LoadContacts(Person("Anna Berg", "Berg AB"), Company("Berg AB"), Person("Annika Svensson", null));

            var hits = SearchEngine.Instance.Search("berg");

            // Hits are expected ranked by relevance: the company named "Berg AB" scores 50 and the
            // person whose name ends in Berg scores 45. The third contact matches nothing.
            Assert.Equal(new[] { "Berg AB 50", "Anna Berg 45" }, hits.Select(h => h.ContactContainer.Name + " " + h.Relevance));
        }

        [Fact]
        public void SearchNeedsEveryTermAndKeepsTheTenBest()
        {
            var contacts = Enumerable.Range(1, 12).Select(n => (IContact)Person("Test Person " + n, null)).ToList();
            contacts.Add(Person("Anna Berg", "Berg AB", new Phone("070-123 45 67", ContactItem.FlagTypes.Work)));
            contacts.Add(Company("Berg AB"));
            LoadContacts(contacts.ToArray());

            var tenBest = SearchEngine.Instance.Search("test person");

            // Every term must match: "anna berg" leaves out the company, which lacks "anna", and
            // "070 123" matches the person's phone digits. A one-letter query gives no hits, and
            // "test person" is cut to ten hits, with "Test Person 1" first and "Test Person 9"
            // left out.
            Assert.Equal(new[] { "Anna Berg" }, SearchEngine.Instance.Search("anna berg").Select(h => h.ContactContainer.Name));
            Assert.Equal(new[] { "Anna Berg" }, SearchEngine.Instance.Search("070 123").Select(h => h.ContactContainer.Name));
            Assert.Empty(SearchEngine.Instance.Search("a"));
            Assert.Equal(10, tenBest.Count);
            Assert.Equal("Test Person 1", tenBest[0].ContactContainer.Name);
            Assert.DoesNotContain(tenBest, h => h.ContactContainer.Name == "Test Person 9");
        }

        [Fact]
        public void ALaterLoadOfChangedContactsKeepsTheOthers()
        {
            LoadContacts(Person("Anna", null), Person("Bo", null));
            Assert.Equal(2, ContactManager.Instance.GetContactContainers().Count);

            // Person uses the name as the plugin contact id, so this "Bo" has the same id as the
            // loaded one. The next GetContactContainers is expected to take the new title and keep
            // "Anna", who is missing from the new set.
            var changed = Person("Bo", null);
            changed.Title = "Chef";
            Source.Contacts = new HashSet<IContact> { changed };
            var containers = ContactManager.Instance.GetContactContainers();

            Assert.Equal(new[] { "Anna", "Bo" }, containers.Select(c => c.Name).OrderBy(n => n));
            Assert.Equal("Chef", containers.Single(c => c.Name == "Bo").Title);
        }

        [Fact]
        public void MuteOnCallMutesTheSpeakerWhileACallIsConnected()
        {
            // Reads the mute state of the default playback device through CoreAudioApi, so the
            // test needs one.
            var speaker = new CoreAudioApi.MMDeviceEnumerator()
                .GetDefaultAudioEndpoint(CoreAudioApi.EDataFlow.eRender, CoreAudioApi.ERole.eMultimedia).AudioEndpointVolume;
            Settings.Instance.MuteOnCall = true;
            Settings.Instance.PhonePlugin = "corephone";
            PhoneManager.Instance.Initialize();
            var phone = (TestPhone)PhoneManager.Instance.PhonePlugin;

            // Ringing leaves the speaker on, being connected mutes it, and disconnecting unmutes
            // it. The call is saved as Closed at the end.
            phone.Ring("1");
            Assert.False(speaker.Mute);
            phone.Answered("1");
            Assert.True(speaker.Mute);
            phone.Ended("1");
            Assert.False(speaker.Mute);
            Assert.Equal(CallStatus.Closed, PhoneManager.Instance.GetRecentCalls(1).Single().CallStatus);
        }

        /// <summary>
        /// Only "coresource" is named, so the other test sources stay unloaded, and Initialize
        /// loads the contacts just placed in Source.Contacts.
        /// </summary>
        private static void LoadContacts(params IContact[] contacts)
        {
            Source.Contacts = new HashSet<IContact>(contacts);
            Settings.Instance.DataSourcePlugins = "coresource;";
            PluginManager.Instance.Initialize();
        }

        /// <summary>
        /// The name serves as both the plugin contact id and the display name. The new Source only
        /// supplies the plugin id "coresource".
        /// </summary>
        private static IGroupContact Company(string name, params IContact[] members)
        {
            var company = ContactFactory.CreateCompanyContact(new Source(), name);
            company.Name = name;
            company.SubContacts.UnionWith(members);
            return company;
        }

        /// <summary>
        /// The company text may be null, and items are optional.
        /// </summary>
        private static IPersonContact Person(string name, string company, params ContactItem[] items)
        {
            var person = ContactFactory.CreatePersonContact(new Source(), name);
            person.Name = name;
            person.Company = company;
            person.Items.UnionWith(items);
            return person;
        }

        /// <summary>
        /// Writes straight through an NHibernate session, bypassing PhoneManager. Without the
        /// Commit, disposing the transaction would roll the row back.
        /// </summary>
        private static void SaveCall(DateTime started, CallType type, string number)
        {
            using (var session = SessionUtil.OpenSession())
            using (var transaction = session.BeginTransaction())
            {
                session.Save(new Call { Number = number, Type = type, Started = started, CallStatus = CallStatus.Closed });
                transaction.Commit();
            }
        }

        /// <summary>
        /// Connects, writes the message and closes, which is all the listener needs. A refused
        /// connection is retried every 100 ms. At attempt 50 the filter no longer matches and the
        /// SocketException is thrown, about 5 s in. The test then waits up to 5 s for one event,
        /// which is a string or a Call depending on the collection passed in.
        /// </summary>
        private static T SendToEasy<T>(string message, BlockingCollection<T> events)
        {
            for (var attempt = 0; ; attempt++)
            {
                try
                {
                    using (var client = new TcpClient("127.0.0.1", 8089))
                    {
                        var bytes = Encoding.UTF8.GetBytes(message);
                        client.GetStream().Write(bytes, 0, bytes.Length);
                    }
                    break;
                }
                catch (SocketException) when (attempt < 50)
                {
                    Thread.Sleep(100); // the listener starts on its own thread
                }
            }
            T received;
            Assert.True(events.TryTake(out received, 5000), "no event for " + message);
            return received;
        }
    }
}
