/*
 * Finds plugin types in Plugin.*.dll files under a Plugins folder beside the executing assembly,
 * keeps those whose declared engine version equals this engine's version, and creates instances of
 * them. Initialize disposes any loaded plugins, then creates and initializes the plugins listed in
 * the DataSourcePlugins setting, ordered as listed there. Loaded plugins are held in one list that
 * Close empties. The contact and menu methods read that list, so they return nothing from plugins
 * until Initialize has run. Warnings from the manager and from each plugin go out through the
 * Message event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Text;
using RalneRo.API.Classes;
using RalneRo.API.Classes.ContactItems;
using RalneRo.API.Interfaces;
using RalneRo.Domain.Model;
using RalneRo.UI.Localization;

namespace RalneRo.Domain.Business
{
    public class PluginManager : IDisposable
    {
        /// <summary>
        /// The plugin name is null when the manager itself raises the message, and is the plugin's
        /// Name when a loaded plugin forwards one.
        /// </summary>
        public delegate void MessageHandler(object sender, string pluginName, string message);

        /// <summary>
        /// Created on the first read of Instance and reused after that.
        /// </summary>
        private static PluginManager _instance;

        /// <summary>
        /// The loaded, initialized plugins, in setting order. The reference never changes:
        /// Initialize fills this list and Close empties it.
        /// </summary>
        private readonly List<DataSourcePlugin> dataSourcePlugins;

        // Declare constructor to enforce singelton pattern
        private PluginManager()
        {
            dataSourcePlugins = new List<DataSourcePlugin>();
        }

        /// <summary>
        /// Backing delegate for the Message event. It is null while nobody is subscribed, which is
        /// why both ShowMessage overloads check it.
        /// </summary>
        private MessageHandler _message;

        /// <summary>
        /// Raises a message from the manager itself, with a null plugin name.
        /// </summary>
        private void ShowMessage(string message)
        {
            if (_message != null)
                _message(this, null, message);
        }

        private void ShowMessage(string pluginName, string message)
        {
            if (_message != null)
                _message(this, pluginName, message);
        }

        #region Public Properties

        /// <summary>
        /// Returns the singelton instance
        /// </summary>
        /// <value>The instance.</value>
        public static PluginManager Instance
        {
            get { return _instance ?? (_instance = new PluginManager()); }
        }

        /// <summary>
        /// Gets the engine version.
        /// </summary>
        /// <value>The engine version.</value>
        public static Version EngineVersion
        {
            get
            {
                // A plugin's declared engine version must equal this version in all four parts, or
                // GetAllPluginTypes rejects it.
                return Assembly.GetAssembly(typeof(API.Resources)).GetName().Version;
            }
        }

        /// <summary>
        /// The plugins
        /// </summary>
        public List<DataSourcePlugin> DataSourcePlugins
        {
            get
            {
                // Returns the live list, not a copy, so a caller that changes it changes the
                // manager's loaded set.
                return dataSourcePlugins;
            }
        }

        public List<DataSourcePlugin> GetAllPlugins()
        {
            // GetConstructor(Type[0]) finds only a public parameterless constructor, and types
            // without one are skipped silently. These instances are neither initialized nor added
            // to DataSourcePlugins.
            var list = (from type in GetAllPluginTypes()
                        let attribs = type.GetCustomAttributes(typeof(PluginAttributes), false)
                        where attribs.Length == 1
                        let ci = type.GetConstructor(new Type[0])
                        where ci != null
                        select (DataSourcePlugin)ci.Invoke(null)).ToList();
            // Ordinal comparison, so case and culture do not affect the order.
            list.Sort((p1, p2) => string.CompareOrdinal(p1.Name, p2.Name));
            return list;
        }
        #endregion

        #region Private Methods
        // Find all types that directly extend DataSourcePlugin, the plugin base class
        private IEnumerable<Type> GetAllPluginTypes()
        {
            // A missing Plugins folder is not an error: no types are returned.
            if (!Directory.Exists(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Plugins\\"))
                return new Type[0];

            List<Type> pluginTypes = new List<Type>();

            foreach (string fileName in Directory.GetFiles(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\Plugins\\", "Plugin.*.dll"))
            {
                try
                {
                    // Each file is loaded on every scan, because GetAllPlugins and
                    // GetCurrentPlugins both rescan and neither keeps a result.
                    Assembly currentAssembly = Assembly.LoadFrom(fileName);

                    foreach (Type type in currentAssembly.GetTypes())
                    {
                        // Only direct subclasses pass; a class that derives from another plugin
                        // class is ignored.
                        if (type.BaseType == typeof(DataSourcePlugin))
                        {
                            object[] attribs = type.GetCustomAttributes(typeof(PluginAttributes), false);
                            if (attribs.Length == 1)
                            {
                                var engine = ((PluginAttributes) attribs[0]).Engine;
                                var major = 0;
                                var minor = 0;
                                var revision = 0;
                                var build = 0;
                                if (engine.Major > 0)
                                    major = engine.Major;
                                if (engine.Minor > 0)
                                    minor = engine.Minor;
                                if (engine.Revision > 0)
                                    revision = engine.Revision;
                                if (engine.Build > 0)
                                    build = engine.Build;
                                engine = new Version(major, minor, build, revision);
                                var name = ((PluginAttributes) attribs[0]).Name;
                                if (!engine.Equals(EngineVersion))
                                {
                                    // The incompatible type is dropped, and the message names the
                                    // plugin from its attribute.
                                    ShowMessage(string.Format(Language.Instance.GetLocalizedString("Common_IncompatiblePlugin"), name));
                                }
                                else
                                {
                                    pluginTypes.Add(type);
                                }
                            }
                        }
                    }
                }
                catch (ReflectionTypeLoadException ex)
                {
                    var sb = new StringBuilder();
                    foreach (var exSub in ex.LoaderExceptions)
                    {
                        sb.AppendLine(exSub.Message);
                    }
                    // Only type-load failures are caught, and the message names the DLL file. Any
                    // other exception from loading the file reaches the caller.
                    ShowMessage(string.Format(Language.Instance.GetLocalizedString("Common_IncompatiblePlugin"), Path.GetFileName(fileName)));
                }
            }


            return pluginTypes.ToArray();
        }

        // Get all plugins that is currently chosen be the user to use
        private IEnumerable<DataSourcePlugin> GetCurrentPlugins()
        {
            List<DataSourcePlugin> plugins = new List<DataSourcePlugin>();
            // The setting lists the selected plugin ids, each followed by ";"; with a leading ";"
            // every id is matched whole.
            string selected = ";" + Settings.Instance.DataSourcePlugins;

            // Incompatibility messages are raised again here, because the folder is rescanned each
            // time.
            foreach (Type type in this.GetAllPluginTypes())
            {
                object[] attribs = type.GetCustomAttributes(typeof(PluginAttributes), false);
                if (attribs.Length == 1)
                {
                    string id = ((PluginAttributes)attribs[0]).Id;
                    // With a setting of "b;a;", selected is ";b;a;", so ids "a" and "b" match. An
                    // id "a" does not match inside a longer id such as "xa". A null setting
                    // selects nothing.
                    if (Settings.Instance.DataSourcePlugins == null || !selected.Contains(";" + id + ";")) 
                        continue;
                    ConstructorInfo ci = type.GetConstructor(new Type[0]);
                    if (ci == null) 
                        continue;
                    var plugin = (DataSourcePlugin)ci.Invoke(null);
                    plugins.Add(plugin);
                    // Messages from this plugin go out through Message, tagged with its Name.
                    plugin.SetShowMessageHandler((message, log) => ShowMessage(plugin.Name, message));
                }
            }

            // Orders plugins by where their id first appears in selected. With ";b;a;", b is at
            // index 0 and a is at index 2, so b comes first.
            plugins.Sort(
                (p1, p2) => selected.IndexOf(";" + p1.ID + ";", StringComparison.Ordinal) -
                            selected.IndexOf(";" + p2.ID + ";", StringComparison.Ordinal));
            return plugins.ToArray();
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Determines whether a contact provider is configured.
        /// </summary>
        /// <value>
        /// <c>true</c> if a contact provider is configured; otherwise, <c>false</c>.
        /// </value>
        public bool IsContactProviderConfigured
        {
            // True for any non-empty setting, even one that names no installed plugin.
            get { return Settings.Instance.DataSourcePlugins != null && Settings.Instance.DataSourcePlugins.Length > 0; }
        }

        /// <summary>
        /// Loads and initializes the plugins chosen by the user
        /// </summary>
        public void Initialize()
        {
            // Disposes and clears the current plugins first, so calling Initialize again does not
            // leave duplicates or undisposed instances.
            Close();
            dataSourcePlugins.AddRange(GetCurrentPlugins());
            foreach (var plugin in dataSourcePlugins)
            {
                // Plugins are initialized only after all of them are created, one at a time in
                // setting order.
                plugin.Initialize();
            }
        }

        /// <summary>
        /// Disposes and removes all loaded plugins
        /// </summary>
        public void Close()
        {
            // Does nothing when no plugins are loaded, so it can be called more than once.
            if (dataSourcePlugins == null || dataSourcePlugins.Count <= 0) 
                return;
            foreach (var plugin in dataSourcePlugins)
            {
                plugin.Dispose();
            }
            // The list is cleared only after every plugin is disposed.
            dataSourcePlugins.Clear();
        }

        public void Dispose()
        {
            Close();
        }

        #region API calls to addons

        public List<MenuCommand> GetMenuCommands(ContactContainer contactContainer)
        {
            var list = new List<MenuCommand>();
            // A null container gives an empty list rather than an error.
            if (contactContainer == null)
                return list;

            foreach (var plugin in dataSourcePlugins)
            {
                // Duplicates are removed per plugin across all the container's contacts. Equal
                // commands from different plugins are both kept.
                var menucommands = new HashSet<MenuCommand>();
                foreach (var contact in contactContainer.Contacts)
                {
                    var commands = plugin.GetMenuCommands(contact);
                    if (commands != null)
                        menucommands.UnionWith(commands);
                }
                list.AddRange(menucommands);
            }

            return list;
        }

        public List<ContactItem> GetContactItems(ContactContainer contactContainer)
        {
            // Starts from the container's own items, so a plugin item equal to one of them is
            // added only once.
            var set = new HashSet<ContactItem>();
            set.UnionWith(contactContainer.Items);
            foreach (var plugin in dataSourcePlugins)
            {
                foreach (var contact in contactContainer.Contacts)
                {
                    var items = plugin.GetExtraContactItems(contact);
                    if (items != null && items.Length > 0)
                    {
                        set.UnionWith(items);
                    }
                }
            }
            var list = new List<ContactItem>();
            list.AddRange(set);
            // A HashSet has no order, so the result is sorted with ContactItemComparer.
            list.Sort(new ContactItemComparer());
            return list;
        }

        public List<DataSourcePlugin> GetActivePluginsWithSupportsNewContacts()
        {
            // Throws SecurityException when the calling assembly is not this one.
            if (Assembly.GetCallingAssembly() != Assembly.GetExecutingAssembly())
            {
                throw new SecurityException();
            }
            // Returns a new list, so the caller can change it without touching the loaded plugins.
            return (from plugin in dataSourcePlugins where plugin.SupportsNewContacts select plugin).ToList();
        }

        #endregion

        #endregion

        /// <summary>
        /// Subscribers receive manager and plugin messages through the _message delegate.
        /// </summary>
        public event MessageHandler Message
        {
            add
            {
                _message += value;
            }
            remove
            {
                _message -= value;
            }
        }
    }
}
