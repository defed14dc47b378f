/*
 * A Windows Forms extender component that gives controls, tool strip items and grid columns a
 * language key and sets their text from embedded .resources tables. Setting the resource path
 * searches assemblies for a default table and a culture table, builds ResourceManagers from them,
 * then re-texts every registered component. A lookup tries the culture table first, then the
 * default table, and finally returns the key itself. A TextChanged handler puts the localized text
 * back whenever something else changes a registered control or item. Instance holds one lazily
 * created Language per calling assembly.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Globalization;

namespace RalneRo.UI.Localization
{
    [Obfuscation(ApplyToMembers = true, Feature = "renaming")]
    [Designer(typeof(Language.LanguageDesigner))]
    [ProvideProperty("LanguageKey", typeof(object))]
    public class Language : Component, IExtenderProvider
    {
        private readonly Assembly _fixedAssembly;
        /// <summary>
        /// Keyed by the assembly that reads Instance, so two libraries using Instance each get
        /// their own Language and resource tables.
        /// </summary>
        private static Dictionary<Assembly, Language> _instances;
        
        /// <summary>
        /// Each extended component mapped to its language key; UpdateComponents and
        /// ControlTextChanged both read their keys from here.
        /// </summary>
        private readonly Dictionary<object, string> _keys = new Dictionary<object, string>();
        private string _localizedResourcePath;
        private ResourceManager _resourceManagerDefault;
        private ResourceManager _resourceManager;
        /// <summary>
        /// Reset to the invariant culture every time the path is set; only the PreviewCulture
        /// setter, at design time, changes it otherwise.
        /// </summary>
        private CultureInfo _previewCulture;

        public Language()
        {
        }

        public Language(string localizationResourcePath) { LocalizedResourcePath = localizationResourcePath; }
        /// <summary>
        /// With an assembly given, SetLocalizedResourcePath searches only that assembly instead of
        /// every loaded one.
        /// </summary>
        public Language(string localizationResourcePath, Assembly assembly)
        {
            _fixedAssembly = assembly;
            LocalizedResourcePath = localizationResourcePath;
        }
        
        public static Language Instance
        {
            get
            {
                if (_instances == null)
                {
                    _instances = new Dictionary<Assembly, Language>();
                }
                // GetCallingAssembly is called at each use here, so all three calls resolve to the
                // caller of this getter.
                if (!_instances.ContainsKey(Assembly.GetCallingAssembly()))
                {
                    _instances.Add(Assembly.GetCallingAssembly(), new Language());
                }
                return _instances[Assembly.GetCallingAssembly()];
            }
        }

        public string LocalizedResourcePath
        {
            get { return _localizedResourcePath; }
            set
            {
                _localizedResourcePath = value;
                _previewCulture = CultureInfo.InvariantCulture;
                // Tables are resolved for the current UI culture, not the preview culture. A null
                // path returns early there, leaving the existing managers as they were before
                // UpdateComponents runs.
                SetLocalizedResourcePath(CultureInfo.CurrentUICulture);
                UpdateComponents();
            }
        }

        void UpdateComponents()
        {
            // Grid columns get HeaderText while controls and items get Text; any other registered
            // object is left unchanged.
            foreach (var component in _keys.Keys)
            {
                // -- Controls
                if (component is Control)
                    (component as Control).Text = GetLocalizedString(_keys[component]);
                // -- ToolStripItem
                if (component is ToolStripItem)
                    (component as ToolStripItem).Text = GetLocalizedString(_keys[component]);
                // -- DataGridViewColumn
                if (component is DataGridViewColumn)
                    (component as DataGridViewColumn).HeaderText = GetLocalizedString(_keys[component]);
            }
        }

        /// <summary>
        /// Example: path "App.Strings" with culture de-DE matches "App.Strings.resources" as
        /// default, "App.Strings_de-DE.resources" as specific and "App.Strings_de.resources" as
        /// neutral.
        /// </summary>
        void SetLocalizedResourcePath(CultureInfo cultureInfo)
        {
            if (_localizedResourcePath == null)
                return;

            var assemblies = new List<Assembly>();
            Assembly assembly = null;
            
            if (_fixedAssembly == null)
                assemblies.AddRange(AppDomain.CurrentDomain.GetAssemblies());
            else
                assemblies.Add(_fixedAssembly);
            string resourceManagerFound = null;
            string resourceManagerFoundDefault = null;
            string resourceManagerFoundNeutral = null;
            foreach (var a in assemblies)
            {
                // An assembly whose resource names cannot be read is skipped by the empty catch,
                // and the search moves on.
                try
                {
                    foreach (var s in a.GetManifestResourceNames())
                    {
                        if (_localizedResourcePath + ".resources" == s)
                        {
                            assembly = a;
                            resourceManagerFoundDefault = _localizedResourcePath;
                        }
                        else if (_localizedResourcePath + "_" + cultureInfo + ".resources" == s)
                        {
                            assembly = a;
                            resourceManagerFound = _localizedResourcePath + "_" + cultureInfo;
                        }
                        else if (!cultureInfo.IsNeutralCulture)
                        {
                            var cultureParts = cultureInfo.ToString().Split(new[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
                            if (cultureParts.Length >= 2 && _localizedResourcePath + "_" + cultureParts[0] + ".resources" == s)
                            {
                                assembly = a;
                                resourceManagerFoundNeutral = _localizedResourcePath + "_" + cultureParts[0];
                            }
                        }
                    }
                }
                catch
                {
                }
                // The search stops after the first assembly with any match, so every table used
                // comes from that one assembly.
                if (assembly != null) break;
            }
            // One culture manager is built, preferring specific over neutral. The default manager
            // is built whenever the default table exists, and a previous default is not cleared
            // here.
            _resourceManager = null;
            if (resourceManagerFound != null)
                _resourceManager = new ResourceManager(resourceManagerFound, assembly);
            else if (resourceManagerFoundNeutral != null)
                _resourceManager = new ResourceManager(resourceManagerFoundNeutral, assembly);
            if (resourceManagerFoundDefault != null)
                _resourceManagerDefault = new ResourceManager(resourceManagerFoundDefault, assembly);
        }
        #region IExtenderProvider Members

        /// <summary>
        /// Writes each candidate's type name to the console, then accepts exactly the three kinds
        /// UpdateComponents knows how to re-text.
        /// </summary>
        public bool CanExtend(object extendee)
        {
            System.Console.WriteLine(extendee.GetType().ToString());
            if(extendee is Control)
                return true;

            if (extendee is ToolStripItem)
                return true;

            if (extendee is DataGridViewColumn)
                return true;

            return false;
        }

        /// <summary>
        /// Unregistered components report an empty key, which equals the declared default, so the
        /// designer does not serialize a value for them.
        /// </summary>
        [System.ComponentModel.DefaultValue("")]
        public string GetLanguageKey(object component)
        {
            string v;
            _keys.TryGetValue(component, out v);
            if (v != null) return v;
            return "";
        }
        public void SetLanguageKey(object component, string value)
        {
            // A null or empty key removes the component from localization and detaches its
            // handler, but its current text stays as it is.
            if (string.IsNullOrEmpty(value))
            {
                if (_keys.ContainsKey(component))
                    _keys.Remove(component);
                if (component is Control)
                    (component as Control).TextChanged -= ControlTextChanged;
                else if (component is ToolStripItem)
                    (component as ToolStripItem).TextChanged -= ControlTextChanged;
                return;
            }
            // Setting the same component again replaces its key instead of adding a duplicate
            // entry.
            if (_keys.ContainsKey(component))
                _keys[component] = value;
            else
                _keys.Add(component, value);

            if(component is Control)
            {
                var c = (component as Control);

                // Detaching first keeps repeated calls from subscribing the handler twice. At
                // design time no handler is attached, so the designer can still edit the text.
                if (!DesignMode)
                    c.TextChanged -= ControlTextChanged;
                c.Text = GetLocalizedString(value);
                if (!DesignMode)
                    c.TextChanged += ControlTextChanged;
            } else if(component is ToolStripItem)
            {
                var c = (component as ToolStripItem);

                if (!DesignMode)
                    c.TextChanged -= ControlTextChanged;
                c.Text = GetLocalizedString(value);
                if (!DesignMode)
                    c.TextChanged += ControlTextChanged;
            }
        }

        /// <summary>
        /// Any outside change to the text is overwritten with the localized string for the sender's
        /// stored key. SetLanguageKey detaches this handler when it removes a key, so senders that
        /// reach it have a key.
        /// </summary>
        void ControlTextChanged(object sender, System.EventArgs e)
        {
            if (sender is Control)
                (sender as Control).Text = GetLocalizedString(_keys[sender]);
            else if (sender is ToolStripItem)
                (sender as ToolStripItem).Text = GetLocalizedString(_keys[sender]);
        }

        #endregion IExtenderProvider Members

        /// <summary>
        /// Example: if neither table contains "Save", the call returns "Save" unchanged, so an
        /// untranslated key still shows readable text.
        /// </summary>
        public string GetLocalizedString(string languageKey)
        {
            string localizedText = null;
            if (_resourceManager != null)
                localizedText = _resourceManager.GetString(languageKey);

            if (localizedText == null && _resourceManagerDefault != null)
                localizedText = _resourceManagerDefault.GetString(languageKey);

            return localizedText ?? languageKey;
        }

        [DesignOnly(true)]
        public CultureInfo PreviewCulture
        {
            get { return _previewCulture; }
            set
            {
                // Outside design mode an assignment is ignored, so at run time the culture always
                // comes from CurrentUICulture.
                if (!DesignMode) return;
                _previewCulture = value;
                SetLocalizedResourcePath(_previewCulture);
                UpdateComponents();
            }
        }
        /// <summary>
        /// Has no members, so it adds nothing to the ComponentDesigner behaviour it inherits.
        /// </summary>
        public class LanguageDesigner : ComponentDesigner
        {
        }
    }
}
