/*
 * Holds the Solvenex plugin's user-scoped settings, each stored under its property name through
 * the base indexer. All code shares the one Default instance. Saljstod joins ServerPath with
 * "\Saljstod.mdb" to find its Access file and, after one Upgrade, saves CallUpgrade as false.
 */
using System.Configuration;

namespace Plugin.Solvenex.Properties
{
    internal sealed class Settings : RalneRo.API.Util.PluginSettings
    {
        /// <summary>
        /// Synchronized wraps the instance so access from several threads is locked. The cast is
        /// needed because it returns the base settings type.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings) Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// True by default, so a fresh install with no saved value runs Upgrade once.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("True")]
        public bool CallUpgrade
        {
            get { return (bool) this["CallUpgrade"]; }
            set { this["CallUpgrade"] = value; }
        }

        /// <summary>
        /// With the empty default, the database path becomes just "\Saljstod.mdb".
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string ServerPath
        {
            get { return (string) this["ServerPath"]; }
            set { this["ServerPath"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string AccessDB
        {
            get { return (string) this["AccessDB"]; }
            set { this["AccessDB"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string SqlDatabase
        {
            get { return (string) this["SqlDatabase"]; }
            set { this["SqlDatabase"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public string SqlHost
        {
            get { return (string) this["SqlHost"]; }
            set { this["SqlHost"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool UseSql
        {
            get { return (bool) this["UseSql"]; }
            set { this["UseSql"] = value; }
        }
    }
}
