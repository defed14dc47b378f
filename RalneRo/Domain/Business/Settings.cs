/*
 * Holds the application's named settings in a dictionary loaded from the database through
 * SettingDao. The typed properties read through GetValue, which supplies a default, and write
 * through SetValue, which records the name as changed and raises PropertyChanged. Save writes only
 * the changed names inside one transaction, then calls Reload. Reload replaces the dictionary with
 * the database contents and clears the changed list, so edits that were never saved are lost on
 * either call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using RalneRo.Data.Dao;
using RalneRo.Domain.Model;
using RalneRo.UI.Localization;
using RalneRo.Util;
using NHibernate.Context;

namespace RalneRo.Domain.Business
{
    public class Settings : INotifyPropertyChanged
    {
        /// <summary>
        /// Created on the first read of Instance; the constructor is public, so other instances can
        /// also exist.
        /// </summary>
        private static Settings _instance;

        private readonly SettingDao settingDao = new SettingDao();

        /// <summary>
        /// Name-to-value cache. A value may be DBNull or null, and a default read for a missing
        /// name is also kept here.
        /// </summary>
        private IDictionary<string, object> settings;
        /// <summary>
        /// Names set since the last Reload. Only these are written by Save, and each name appears
        /// at most once.
        /// </summary>
        private List<string> changed = new List<string>();

        public Settings()
        {
            // Construction reads the database at once, so sessions must already be available.
            Reload();
        }

        protected T GetValue<T>(string name, T defaultValue)
        {
            if (!settings.ContainsKey(name))
            {
                // The default is cached but not marked as changed, so Save never writes it.
                settings.Add(name, defaultValue);
            }
            // A stored null or DBNull falls back to the default.
            if (settings[name] == DBNull.Value || settings[name] == null)
            {
                return defaultValue;
            }
            if (typeof(T).IsEnum)
            {
                // Enum values are parsed from their text form, and the parsed value replaces the
                // cached one, so later reads skip parsing.
                settings[name] = Enum.Parse(typeof(T), settings[name].ToString());
                return (T)settings[name];
            }
            // A boxed int? has the runtime type int, so for T = int? the type test fails and
            // ChangeType<T> is used.
            return settings[name].GetType() == typeof(T) ? (T)settings[name] : settings[name].ChangeType<T>();
        }

        protected void SetValue(string name, object value)
        {
            if (!settings.ContainsKey(name))
            {
                settings.Add(name, value);
            }
            else
            {
                settings[name] = value;
            }
            // Setting the same name twice still records it only once.
            if (!changed.Contains(name))
            {
                changed.Add(name);
            }
            // Raised on every set, even when the value is unchanged.
            Notify(name);
        }

        public static Settings Instance
        {
            get { return _instance ?? (_instance = new Settings()); }
        }

        public string PhonePlugin
        {
            get { return GetValue("PhonePlugin", null as string); }
            set { SetValue("PhonePlugin", value); }
        }

        public bool MuteOnCall
        {
            get { return GetValue("MuteOnCall", false); }
            set { SetValue("MuteOnCall", value); }
        }

        public bool CallHotKey
        {
            get { return GetValue("CallHotKey", true); }
            set { SetValue("CallHotKey", value); }
        }

        public bool ShowNotifyDuringCall
        {
            get { return GetValue("ShowNotifyDuringCall", true); }
            set { SetValue("ShowNotifyDuringCall", value); }
        }

        public string DataSourcePlugins
        {
            get { return GetValue("DataSourcePlugins", null as string); }
            set { SetValue("DataSourcePlugins", value); }
        }

        public int? SaveHistoryDays
        {
            get { return GetValue("SaveHistoryDays", null as int?); }
            set { SetValue("SaveHistoryDays", value); }
        }

        public Size HistorySize
        {
            get
            {
                // Width and height are stored as two settings. The defaults 616 and 276 apply when
                // either is missing.
                var width = GetValue("HistorySizeWidth", 616);
                var height = GetValue("HistorySizeHeight", 276);
                return new Size(width, height);
            }
            set
            {
                SetValue("HistorySizeWidth", value.Width);
                SetValue("HistorySizeHeight", value.Height);
                // The two SetValue calls already raise HistorySizeWidth and HistorySizeHeight.
                // This also notifies listeners bound to HistorySize itself.
                Notify("HistorySize");
            }
        }

        public bool HistoryMaximized
        {
            get { return GetValue("HistoryMaximized", false); }
            set { SetValue("HistoryMaximized", value); }
        }

        public bool HistoryTopMost
        {
            get { return GetValue("HistoryTopMost", false); }
            set { SetValue("HistoryTopMost", value); }
        }

        public Hotkey HotkeyShowMain
        {
            // Each hotkey is stored as its Serialize() text, and every read builds a new Hotkey
            // from that text.
            get { return new Hotkey(GetValue("HotkeyShowMain", "1:112:")); }
            set { SetValue("HotkeyShowMain", value.Serialize()); }
        }

        public Hotkey HotkeyQuickCall
        {
            get { return new Hotkey(GetValue("HotkeyQuickCall", "1:114:")); }
            set { SetValue("HotkeyQuickCall", value.Serialize()); }
        }

        public Hotkey HotkeySearch
        {
            get { return new Hotkey(GetValue("HotkeySearch", "1:113:")); }
            set { SetValue("HotkeySearch", value.Serialize()); }
        }

        public Hotkey HotkeyAnswerPhone
        {
            get { return new Hotkey(GetValue("HotkeyAnswerPhone", "1:32:")); }
            set { SetValue("HotkeyAnswerPhone", value.Serialize()); }
        }

        public Hotkey HotkeyHangupPhone
        {
            get { return new Hotkey(GetValue("HotkeyHangupPhone", "")); }
            set { SetValue("HotkeyHangupPhone", value.Serialize()); }
        }

        public bool DefaultCallApp
        {
            get { return GetValue("DefaultCallApp", false); }
            set { SetValue("DefaultCallApp", value); }
        }

        public bool AutoStart
        {
            get { return GetValue("AutoStart", false); }
            set { SetValue("AutoStart", value); }
        }

        public bool FirstRun
        {
            get { return GetValue("FirstRun", true); }
            set { SetValue("FirstRun", value); }
        }

        public int? DefaultCountryCode
        {
            get { return GetValue("DefaultCountryCode", null as int?); }
            set { SetValue("DefaultCountryCode", value); }
        }

        public bool DisplayNewsOnStartup
        {
            get { return GetValue("DisplayNewsOnStartup", true); }
            set { SetValue("DisplayNewsOnStartup", value); }
        }

        public int? CallViewCloseDelay
        {
            get { return GetValue("CallViewCloseDelay", (int?)20); }
            set { SetValue("CallViewCloseDelay", value); }
        }

        public void Reload()
        {
            settings = new Dictionary<string, object>();
            // Replacing both collections drops any unsaved edits.
            changed = new List<string>();
            using (var session = SessionUtil.OpenSession())
            {
                // The session is bound as the current session only while the DAO call runs, then
                // unbound before it is disposed.
                CurrentSessionContext.Bind(session);
                foreach (var setting in settingDao.FindAll())
                {
                    // When names repeat, the first row read is kept.
                    if (!settings.ContainsKey(setting.Name))
                    {
                        settings.Add(setting.Name, setting.Value);
                    }
                }
                CurrentSessionContext.Unbind(session.SessionFactory);
            }
        }

        public void Save()
        {
            using (var session = SessionUtil.OpenSession())
            using (var trans = session.BeginTransaction())
            {
                CurrentSessionContext.Bind(session);
                Setting setting;
                foreach (var s in changed)
                {
                    // Each changed name is written as a new Setting built from its cached value.
                    setting = new Setting {Name = s, Value = settings[s]};
                    settingDao.MakePersistent(setting);
                }
                // All changed settings are committed together in this one transaction.
                trans.Commit();
                CurrentSessionContext.Unbind(session.SessionFactory);
            }
            // Reloading after the commit brings the cache in line with the database and empties
            // the changed list.
            Reload();
        }
        public event PropertyChangedEventHandler PropertyChanged;
        private void Notify(string propName)
        {
            // Raised only when there are subscribers.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
    }

}
