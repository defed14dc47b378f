/*
 * Holds the Visma plugin's user-scoped settings: two path strings, empty by default, and the
 * CallUpgrade flag. Each is stored under its property name through the base indexer and reached
 * through the one synchronized Default instance.
 */
using System.Configuration;

namespace Plugin.VismaSPCS.Properties
{
    internal sealed class Settings : RalneRo.API.Util.PluginSettings
    {
        private static readonly Settings defaultInstance = (Settings) Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Reads as true until False is stored and saved.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool CallUpgrade
        {
            get { return (bool) this["CallUpgrade"]; }
            set { this["CallUpgrade"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string PathSystem
        {
            get { return (string) this["PathSystem"]; }
            set { this["PathSystem"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string PathFtg
        {
            get { return (string) this["PathFtg"]; }
            set { this["PathFtg"] = value; }
        }
    }
}
