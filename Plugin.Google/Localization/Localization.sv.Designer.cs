namespace Plugin.Google.Localization {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class Localization_sv {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Localization_sv() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Plugin.Google.Localization.Localization_sv", typeof(Localization_sv).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string Common_Cancel {
            get {
                return ResourceManager.GetString("Common_Cancel", resourceCulture);
            }
        }
        
        internal static string Common_Password {
            get {
                return ResourceManager.GetString("Common_Password", resourceCulture);
            }
        }
        
        internal static string Common_Username {
            get {
                return ResourceManager.GetString("Common_Username", resourceCulture);
            }
        }
        
        internal static string ContactForm_Add {
            get {
                return ResourceManager.GetString("ContactForm_Add", resourceCulture);
            }
        }
        
        internal static string ContactForm_Address {
            get {
                return ResourceManager.GetString("ContactForm_Address", resourceCulture);
            }
        }
        
        internal static string ContactForm_Company {
            get {
                return ResourceManager.GetString("ContactForm_Company", resourceCulture);
            }
        }
        
        internal static string ContactForm_Email {
            get {
                return ResourceManager.GetString("ContactForm_Email", resourceCulture);
            }
        }
        
        internal static string ContactForm_Name {
            get {
                return ResourceManager.GetString("ContactForm_Name", resourceCulture);
            }
        }
        
        internal static string ContactForm_Phone {
            get {
                return ResourceManager.GetString("ContactForm_Phone", resourceCulture);
            }
        }
        
        internal static string ContactForm_Title {
            get {
                return ResourceManager.GetString("ContactForm_Title", resourceCulture);
            }
        }
        
        internal static string LoginDialog_OK {
            get {
                return ResourceManager.GetString("LoginDialog_OK", resourceCulture);
            }
        }
        
        internal static string LoginDialog_Remember {
            get {
                return ResourceManager.GetString("LoginDialog_Remember", resourceCulture);
            }
        }
        
        internal static string LoginDialog_Title {
            get {
                return ResourceManager.GetString("LoginDialog_Title", resourceCulture);
            }
        }
        
        internal static string Menu_OpenContactInGmail {
            get {
                return ResourceManager.GetString("Menu_OpenContactInGmail", resourceCulture);
            }
        }
        
        internal static string Messages_ServiceUnavailable {
            get {
                return ResourceManager.GetString("Messages_ServiceUnavailable", resourceCulture);
            }
        }
        
        internal static string SettingsForm_AuthGroupTitle {
            get {
                return ResourceManager.GetString("SettingsForm_AuthGroupTitle", resourceCulture);
            }
        }
        
        internal static string SettingsForm_AuthInfo {
            get {
                return ResourceManager.GetString("SettingsForm_AuthInfo", resourceCulture);
            }
        }
    }
}
