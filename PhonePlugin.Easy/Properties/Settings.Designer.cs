namespace PhonePlugin.Easy.Properties
{
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::RalneRo.API.Util.PluginSettings
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string CountryCodeReplacement
        {
            get
            {
                return ((string)(this["CountryCodeReplacement"]));
            }
            set
            {
                this["CountryCodeReplacement"] = value;
            }
        }
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public decimal PrefixExceptionStart
        {
            get
            {
                return ((decimal)(this["PrefixExceptionStart"]));
            }
            set
            {
                this["PrefixExceptionStart"] = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public decimal PrefixExceptionStop
        {
            get
            {
                return ((decimal)(this["PrefixExceptionStop"]));
            }
            set
            {
                this["PrefixExceptionStop"] = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public string PrefixStripFromIncoming
        {
            get
            {
                return ((string)(this["PrefixStripFromIncoming"]));
            }
            set
            {
                this["PrefixStripFromIncoming"] = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PrefixExtern
        {
            get
            {
                return ((string)(this["PrefixExtern"]));
            }
            set
            {
                this["PrefixExtern"] = value;
            }
        }
    }
}
