/*
 * Tracks the telephone calls that one loaded phone plugin reports, keeps them in memory and in the
 * database, and raises them again as events for the rest of the application. Instance creates the
 * single shared manager. Initialize then scans the Plugins folder beside the executing assembly,
 * builds the plugin whose Id equals Settings.Instance.PhonePlugin, and subscribes the private
 * handlers to its events. Each handler finds or creates a Call in _activeCalls by CallId, updates
 * its status and type, may save it through SaveCall or add it to _recentCalls, and then raises the
 * matching public event. The data access methods open one NHibernate session per call through
 * SessionUtil.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using RalneRo.API.Classes;
using RalneRo.API.Util;
using RalneRo.Data.Dao;
using RalneRo.Domain.Model;
using RalneRo.UI.Localization;
using RalneRo.Util;
using NHibernate;
using NHibernate.Context;

namespace RalneRo.Domain.Business
{
    public class PhoneManager : PhoneUtil.IPhoneManager, IDisposable
    {
        /// <summary>
        /// Created on the first read of Instance and then returned on every later read.
        /// </summary>
        private static PhoneManager _instance;
        private readonly CallDao _callDao = new CallDao();
        /// <summary>
        /// Null until Initialize finds a plugin that matches the configured Id; Activated reports
        /// whether it is set.
        /// </summary>
        private RalneRo.API.Classes.PhonePlugin _phonePlugin;
        /// <summary>
        /// Calls that are ringing or connected, keyed in practice by CallId. The handlers replace
        /// or remove entries so that each CallId appears at most once.
        /// </summary>
        private readonly List<Call> _activeCalls;
        /// <summary>
        /// In-memory list, newest first, that holds at most one entry per phone number (see
        /// AddToRecentCalls). Initialize keeps it; only Dispose clears it.
        /// </summary>
        private readonly List<Call> _recentCalls;

        public RalneRo.API.Classes.PhonePlugin PhonePlugin {
            get {
                return this._phonePlugin;
            }
        }
        
        /// <summary>
        /// The private constructor only prepares localization and the folder under
        /// LocalApplicationData. No plugin is loaded until Initialize runs.
        /// </summary>
        private PhoneManager()
        {
            Language.Instance.LocalizedResourcePath = "RalneRo.UI.Localization.Localization";

            if (!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) +
                                  "\\EasyCRMIntegration"))
                Directory.CreateDirectory(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\EasyCRMIntegration");

            this._activeCalls = new List<Call>();
            this._recentCalls = new List<Call>();
        }

        /// <summary>
        /// Safe to call again: a previous plugin is disposed and active calls are dropped, while
        /// recent calls are kept.
        /// </summary>
        public void Initialize() {
            if (this._phonePlugin != null) {
                this._phonePlugin.Dispose();
                this._phonePlugin = null;
            }
            this._activeCalls.Clear();

            // Returns null when no plugin Id matches the setting, and then the manager stays
            // inactive.
            this._phonePlugin = this.GetCurrentPlugin();
            if (this._phonePlugin != null) {
                this._phonePlugin.LogOutgoing += new RalneRo.API.Classes.PhoneEventHandler(this.OnLogOutgoing);
                this._phonePlugin.LogIncoming += new RalneRo.API.Classes.PhoneEventHandler(this.PhonePluginOnLogIncoming);
                this._phonePlugin.IncomingShowContact += new RalneRo.API.Classes.PhoneEventHandler(this.OnIncomingShowContact);
                this._phonePlugin.DefaultIncoming += new RalneRo.API.Classes.PhoneEventHandler(this.PhonePluginOnDefaultIncoming);
                this._phonePlugin.Incoming += new RalneRo.API.Classes.PhoneEventHandler(this.OnIncoming);
                this._phonePlugin.Outgoing += new RalneRo.API.Classes.PhoneEventHandler(this.OnOutgoing);
                this._phonePlugin.Missed += new RalneRo.API.Classes.PhoneEventHandler(this.OnMissed);
                this._phonePlugin.Connected += new RalneRo.API.Classes.PhoneEventHandler(this.OnConnected);
                this._phonePlugin.Disconnected += new RalneRo.API.Classes.PhoneEventHandler(this.OnDisconnected);
                this._phonePlugin.OnHook += new RalneRo.API.Classes.PhoneEventHandler(this.OnOnHook);
                this._phonePlugin.OffHook += new RalneRo.API.Classes.PhoneEventHandler(this.OnOffHook);
                this._phonePlugin.PickedUpByGroup += new RalneRo.API.Classes.PhoneEventHandler(this.OnPickedUpByGroup);
                // The handlers are attached before the plugin's own Initialize, so events it
                // raises during startup are already handled.
                this._phonePlugin.Initialize();
            }
        }

        public static PhoneManager Instance {
            get {
                if (_instance == null) {
                    _instance = new PhoneManager();
                    // Registers the new instance with PhoneUtil, so callers that go through
                    // PhoneUtil.IPhoneManager reach this object.
                    PhoneUtil.SetPhoneManager(_instance);
                }
                return _instance;
            }
        }

        public bool Activated {
            get {
                return this._phonePlugin != null;
            }
        }

        public int ActiveCalls {
            get {
                // _activeCalls is readonly and set in the constructor, so the count is always what
                // gets returned.
                if (this._activeCalls != null) {
                    return this._activeCalls.Count;
                }
                return 0;
            }
        }

        public int? DefaultCountryCode {
            get {
                return Settings.Instance.DefaultCountryCode;
            }
        }

        public delegate void CallHandler(object sender, Call e);

        public event CallHandler Incoming;

        public event CallHandler IncomingShowContact;

        public event CallHandler Outgoing;

        public event CallHandler Missed;

        public event CallHandler Connected;

        public event CallHandler Disconnected;

        public event RalneRo.API.Classes.PhoneEventHandler OnHook;

        public event RalneRo.API.Classes.PhoneEventHandler OffHook;

        public delegate void MessageHandler(object sender, string pluginName, string message);

        public event MessageHandler Message;

        /// <summary>
        /// Only saves the outgoing call. It is not added to _activeCalls or _recentCalls and raises
        /// no event, so later Connected or Disconnected events for this CallId find nothing here.
        /// e.Outbound must be non-null because Trim is called on it.
        /// </summary>
        private void OnLogOutgoing(object sender, RalneRo.API.Classes.PhoneEventArgs e) {
            string number = e.Outbound;
            Call call = new Call();
            call.CallId = e.CallId;
            call.CallStatus = CallStatus.Calling;
            call.Number = number.Trim();
            call.Type = CallType.Outgoing;
            call.Started = DateTime.Now;
            this.SaveCall(call);
        }

        /// <summary>
        /// Replaces any active call with the same CallId, saves the new call and raises Incoming,
        /// but leaves _recentCalls unchanged.
        /// </summary>
        private void PhonePluginOnLogIncoming(object sender, RalneRo.API.Classes.PhoneEventArgs e) {
            string number = e.Outbound;
            // When no call matches, Find returns null and Remove does nothing.
            this._activeCalls.Remove(_activeCalls.Find(delegate(Call o)
            {
                return o.CallId == e.CallId;
            }));

            var incall = new Call
            {
                CallId = e.CallId,
                CallStatus = CallStatus.Calling,
                Number = number.Trim(),
                Type = CallType.Incoming,
                Started = DateTime.Now
            };
            this._activeCalls.Add(incall);
            this.SaveCall(incall);
            if (Incoming != null)
                Incoming(this, incall);
        }

        /// <summary>
        /// Tracks the call as active and raises IncomingShowContact only. Nothing is saved and the
        /// recent list is not touched.
        /// </summary>
        private void OnIncomingShowContact(object sender, RalneRo.API.Classes.PhoneEventArgs e) {
            string number = e.Outbound;
            this._activeCalls.Remove(_activeCalls.Find(delegate(Call o)
            {
                return o.CallId == e.CallId;
            }));

            var incall = new Call
            {
                CallId = e.CallId,
                CallStatus = CallStatus.Calling,
                Number = number.Trim(),
                Type = CallType.Incoming,
                Started = DateTime.Now
            };
            this._activeCalls.Add(incall);
            if (IncomingShowContact != null)
                IncomingShowContact(this, incall);
        }

        /// <summary>
        /// Like OnIncoming: the call becomes active and goes into the recent list, but is not saved
        /// here.
        /// </summary>
        private void PhonePluginOnDefaultIncoming(object sender, RalneRo.API.Classes.PhoneEventArgs e) {
            string number = e.Outbound;
            this._activeCalls.Remove(_activeCalls.Find(delegate(Call o)
            {
                return o.CallId == e.CallId;
            }));
            var incall = new Call
                             {
                                 CallId = e.CallId,
                                 CallStatus = CallStatus.Calling,
                                 Number = number.Trim(),
                                 Type = CallType.Incoming,
                                 Started = DateTime.Now
                             };
            this._activeCalls.Add(incall);
            this.AddToRecentCalls(incall);
            if (Incoming != null)
                Incoming(this, incall);
        }

        /// <summary>
        /// The new incoming call is only saved later, when Missed, Connected, Disconnected or
        /// PickedUpByGroup reaches SaveCall for it.
        /// </summary>
        private void OnIncoming(object sender, RalneRo.API.Classes.PhoneEventArgs e) {
            string number = e.Outbound;
            this._activeCalls.Remove(_activeCalls.Find(delegate(Call o)
            {
                return o.CallId == e.CallId;
            }));

            var incall = new Call()
                             {
                                 CallId = e.CallId,
                                 CallStatus = CallStatus.Calling,
                                 Number = number.Trim(),
                                 Type = CallType.Incoming,
                                 Started = DateTime.Now
                             };
            this._activeCalls.Add(incall);
            this.AddToRecentCalls(incall);
            if (Incoming != null)
                Incoming(this, incall);
        }

        /// <summary>
        /// The only handler that does all three: tracks the call as active, saves it and adds it to
        /// the recent list.
        /// </summary>
        private void OnOutgoing(object sender, RalneRo.API.Classes.PhoneEventArgs e) {
            string number = e.Outbound;
            this._activeCalls.Remove(_activeCalls.Find(delegate(Call o)
            {
                return o.CallId == e.CallId;
            }));

            var outCall = new Call {
                CallId = e.CallId,
                CallStatus = CallStatus.Calling,
                Number = number.Trim(),
                Type = CallType.Outgoing,
                Started = DateTime.Now
            };
            this._activeCalls.Add(outCall);
            this.SaveCall(outCall);
            this.AddToRecentCalls(outCall);
            if (Outgoing != null)
                Outgoing(this, outCall);
        }

        private void OnMissed(object sender, RalneRo.API.Classes.PhoneEventArgs e) {
            // Events for CallIds that are not active are ignored.
            var call = this._activeCalls.Find(delegate(Call o) { return o.CallId == e.CallId; });
            if (call == null)
                return;
            // Type changes to Missed before AddToRecentCalls, so the recent list shows the call as
            // missed.
            call.Type = CallType.Missed;
            this.AddToRecentCalls(call);
            call.CallStatus = CallStatus.Closed;
            this.SaveCall(call);
            this._activeCalls.Remove(_activeCalls.Find(delegate(Call o)
            {
                return o.CallId == e.CallId;
            }));
            if (Missed != null)
                Missed(this, call);
        }

        private void OnConnected(object sender, RalneRo.API.Classes.PhoneEventArgs e) {
            var call = this._activeCalls.Find(delegate(Call o) { return o.CallId == e.CallId; });
            if (call == null)
                return;
            // Started is reset to the moment of connection, so Finished minus Started measures
            // talk time rather than ringing time.
            call.Started = DateTime.Now;
            call.CallStatus = CallStatus.Connected;

            this.SaveCall(call);
            // The call was found in _activeCalls just above, so Count is at least 1 here. Muting
            // the default multimedia output is therefore governed by MuteOnCall alone, and any
            // audio API failure is swallowed.
            if (this._activeCalls.Count > 0 && Settings.Instance.MuteOnCall) {
                try {
                    CoreAudioApi.MMDeviceEnumerator devEnum = new CoreAudioApi.MMDeviceEnumerator();
                    CoreAudioApi.MMDevice dev = devEnum.GetDefaultAudioEndpoint(CoreAudioApi.EDataFlow.eRender,
                                                                                CoreAudioApi.ERole.eMultimedia);
                    dev.AudioEndpointVolume.Mute = true;
                } catch {
                }
            }
            // Unlike the incoming and outgoing events, this one passes on the plugin as sender
            // rather than this manager.
            if (Connected != null)
                Connected(sender, call);
        }

        private void OnDisconnected(object sender, RalneRo.API.Classes.PhoneEventArgs e) {
            var call = this._activeCalls.Find(delegate(Call o) { return o.CallId == e.CallId; });

            if (call == null)
                return;

            this._activeCalls.Remove(_activeCalls.Find(delegate(Call o)
            {
                return o.CallId == e.CallId;
            }));
            // Finished is only set for calls that were connected; a call that ends while still
            // ringing keeps a null Finished.
            if (call.CallStatus == CallStatus.Connected)
                call.Finished = DateTime.Now;
            call.CallStatus = CallStatus.Closed;

            this.SaveCall(call);
            // Output is unmuted only once the last active call has ended, so with two calls,
            // ending the first keeps the sound muted.
            if (this._activeCalls.Count == 0 && Settings.Instance.MuteOnCall) {
                try {
                    CoreAudioApi.MMDeviceEnumerator devEnum = new CoreAudioApi.MMDeviceEnumerator();
                    CoreAudioApi.MMDevice dev = devEnum.GetDefaultAudioEndpoint(CoreAudioApi.EDataFlow.eRender,
                                                                                CoreAudioApi.ERole.eMultimedia);
                    dev.AudioEndpointVolume.Mute = false;
                } catch {
                }
            }
            if (Disconnected != null)
                Disconnected(sender, call);
        }

        /// <summary>
        /// A call answered by another group member is closed, recorded in the recent list, and
        /// reported through the Disconnected event; no separate event exists for it.
        /// </summary>
        private void OnPickedUpByGroup(object sender, RalneRo.API.Classes.PhoneEventArgs e) {
            var call = this._activeCalls.Find(delegate(Call o) { return o.CallId == e.CallId; });
            if (call == null)
                return;
            call.Type = CallType.PickedUpByGroup;
            this.AddToRecentCalls(call);
            call.CallStatus = CallStatus.Closed;
            this.SaveCall(call);

            this._activeCalls.Remove(_activeCalls.Find(delegate(Call o)
            {
                return o.CallId == e.CallId;
            }));
            if (Disconnected != null)
                Disconnected(sender, call);
        }

        /// <summary>
        /// Passes the plugin's hook events straight through with the original sender and arguments.
        /// </summary>
        private void OnOnHook(object sender, RalneRo.API.Classes.PhoneEventArgs e) {
            if (this.OnHook != null)
                this.OnHook(sender, e);
        }

        private void OnOffHook(object sender, RalneRo.API.Classes.PhoneEventArgs e) {
            if (this.OffHook != null)
                this.OffHook(sender, e);
        }

        private void ShowMessage(string message) {
            if (Message != null)
                Message(this, null, message);
        }

        private void ShowMessage(string pluginName, string message) {
            if (Message != null)
                Message(this, pluginName, message);
        }

        private IEnumerable<Type> GetAllPluginTypes() {
            // With no Plugins folder next to the executing assembly, no plugin can be found and
            // Initialize leaves the manager inactive.
            if (!Directory.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Plugins\\"))
                return new Type[0];
            string[] pluginFiles =
                Directory.GetFiles(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Plugins\\",
                                   "Plugin.*.dll");

            var foundPlugins = new List<Type>();

            foreach (var pluginFile in pluginFiles) {
                Assembly pluginAssembly;
                Type[] assemblyTypes;
                try {
                    pluginAssembly = Assembly.LoadFrom(pluginFile);
                    assemblyTypes = pluginAssembly.GetTypes();
                    foreach (Type type in assemblyTypes) {
                        // Only types that derive directly from PhonePlugin count; a subclass of a
                        // plugin is skipped.
                        if (type.BaseType != typeof(RalneRo.API.Classes.PhonePlugin))
                            continue;

                        // Ist das Plugin kompatibel?
                        object[] attributes = type.GetCustomAttributes(typeof(RalneRo.API.Classes.PluginAttributes), false);
                        // Types without exactly one PluginAttributes are skipped without any
                        // message.
                        if (attributes.Length == 1) {
                            var ver = ((RalneRo.API.Classes.PluginAttributes)attributes[0]).Engine;

                            int major = 0, minor = 0, rev = 0, build = 0;
                            if (ver.Major > 0)
                                major = ver.Major;
                            if (ver.Minor > 0)
                                minor = ver.Minor;
                            if (ver.Revision > 0)
                                rev = ver.Revision;
                            if (ver.Build > 0)
                                build = ver.Build;

                            ver = new Version(major, minor, build, rev);
                            string name = ((RalneRo.API.Classes.PluginAttributes)attributes[0]).Name;

                            if (!ver.Equals(PluginManager.EngineVersion)) {
                                this.ShowMessage(string.Format(Language.Instance.GetLocalizedString("Common_IncompatiblePlugin"), name));
                                continue;
                            }
                            foundPlugins.Add(type);
                        }
                    }
                } catch (ReflectionTypeLoadException rEx) {
                    StringBuilder builder = new StringBuilder();
                    foreach (var exception in rEx.LoaderExceptions) {
                        builder.AppendLine(exception.Message);
                    }
                    this.ShowMessage(string.Format(Language.Instance.GetLocalizedString("Common_IncompatiblePlugin"), Path.GetFileName(pluginFile)));
                }
            }
            return foundPlugins.ToArray();
        }

        /// <summary>
        /// Ergibt das derzeit ausgewählte Plugin
        /// </summary>
        /// <returns>Das derzeitige Plugin oder null</returns>
        private RalneRo.API.Classes.PhonePlugin GetCurrentPlugin() {
            // The first type whose attribute Id equals the setting wins; later matches are never
            // constructed.
            foreach (Type type in this.GetAllPluginTypes()) {
                var attributes = type.GetCustomAttributes(typeof(RalneRo.API.Classes.PluginAttributes), false);
                if (attributes.Length == 1) {
                    var id = ((RalneRo.API.Classes.PluginAttributes)attributes[0]).Id;
                    if (Settings.Instance.PhonePlugin == id) {
                        // Uses the public parameterless constructor.
                        var cons = type.GetConstructor(new Type[] { });
                        var phonePlugin = (RalneRo.API.Classes.PhonePlugin)cons.Invoke(null);

                        // Plugin messages are passed to Message tagged with the plugin's Name; the
                        // second lambda argument is ignored.
                        phonePlugin.SetShowMessageHandler((message, log) => this.ShowMessage(phonePlugin.Name, message));

                        return phonePlugin;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Keeps one entry per number: the first entry with the same Number is replaced, and the
        /// list is then sorted newest Started first. For example, with 555 at 10:00 and 777 at
        /// 10:05, a new 555 call at 10:10 gives 555 (10:10), then 777.
        /// </summary>
        private void AddToRecentCalls(Call call) {
            this._recentCalls.Remove(_recentCalls.Find(delegate(Call o) { return o.Number == call.Number; }));

            this._recentCalls.Add(call);
            this._recentCalls.Sort(new RecentCallsSorter());
        }

        /// <summary>
        /// Each save runs in its own session and transaction. The session is bound as the current
        /// session first, so code that asks SessionUtil for the current session during
        /// MakePersistent gets this one.
        /// </summary>
        private void SaveCall(Call call) {
            using (ISession session = SessionUtil.OpenSession()) {
                using (session.BeginTransaction()) {
                    CurrentSessionContext.Bind(session);

                    this._callDao.MakePersistent(call);
                    session.Transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Builds a fresh, uninitialized instance of every compatible plugin, apart from the active
        /// one and with no handlers attached. They are sorted by Name using culture-sensitive
        /// string.Compare.
        /// </summary>
        public RalneRo.API.Classes.PhonePlugin[] GetAllPlugins()
        {
            List<RalneRo.API.Classes.PhonePlugin> results = new List<RalneRo.API.Classes.PhonePlugin>();

            foreach (Type type in this.GetAllPluginTypes())
            {
                object[] attributes = type.GetCustomAttributes(typeof(RalneRo.API.Classes.PluginAttributes), false);
                if (attributes.Length == 1)
                {
                    var cons = type.GetConstructor(new Type[] { });
                    results.Add((RalneRo.API.Classes.PhonePlugin)cons.Invoke(null));
                }
            }

            results.Sort(delegate(RalneRo.API.Classes.PhonePlugin p1, RalneRo.API.Classes.PhonePlugin p2)
            {
                return string.Compare(p1.Name, p2.Name);
            });

            return results.ToArray();
        }

        /// <summary>
        /// Releases the plugin and empties both lists. _instance still points to this object, so
        /// Initialize can load a plugin again afterwards.
        /// </summary>
        public void Dispose() {
            if (this._phonePlugin != null) {
                this._phonePlugin.Dispose();
                this._phonePlugin = null;
            }

            this._activeCalls.Clear();

            _recentCalls.Clear();
        }

        #region IPhoneManager Members

        /// <summary>
        /// Requires an active plugin: when Activated is false, _phonePlugin is null.
        /// </summary>
        public void Call(string number) {
            this._phonePlugin.Call(number);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// The session is only bound for the query, not for a transaction, and is closed as soon as
        /// the list is returned.
        /// </summary>
        public IList<Call> GetRecentCalls(int amount) {
            using (ISession session = SessionUtil.OpenSession()) {
                CurrentSessionContext.Bind(session);

                return (this._callDao.GetRecentCalls(amount));
            }
        }

        public IList<Call> GetCallHistory(DateTime from, DateTime to, CallType type) {
            using (ISession session = SessionUtil.OpenSession()) {
                CurrentSessionContext.Bind(session);

                return (this._callDao.FindByDateIntervalAndType(from, to, type));
            }
        }

        /// <summary>
        /// Deletes the call from the database inside its own transaction; the in-memory lists are
        /// not changed.
        /// </summary>
        public void RemoveCall(Call call) {
            using (ISession session = SessionUtil.OpenSession()) {
                using (session.BeginTransaction()) {
                    CurrentSessionContext.Bind(session);

                    this._callDao.MakeTransient(call);
                    session.Transaction.Commit();
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Sorts calls by Started in descending order, so a call from 10:05 comes before one from
    /// 10:00, and equal times compare as 0.
    /// </summary>
    internal class RecentCallsSorter : IComparer<Call>
    {
        #region IComparer<Call> Members

        public int Compare(Call x, Call y)
        {
            if (x.Started < y.Started)
                return 1;
            if (x.Started > y.Started)
                return -1;
            return 0;
        }

        #endregion
    }
}
