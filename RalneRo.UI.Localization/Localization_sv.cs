/*
 * Exposes a fixed set of user-interface texts, such as menu entries, settings labels, call-history
 * column headers, update messages and wizard pages, as static string properties backed by one
 * embedded resource set. Every property getter passes its own literal key to a single lazily
 * created ResourceManager together with the optional Culture override. Because nothing is cached
 * here, each read reflects whatever culture is in effect at that moment. Callers read the
 * properties directly and may set Culture first to force a language other than the current
 * thread's UI culture.
 */
namespace RalneRo.UI.Localization {
    using System;
    
    
    /// <summary>
    ///   En strikt typad resursklass för sökning av lokaliserade strängar osv.
    /// </summary>
    // Den här klassen har genererats automatiskt av StronglyTypedResourceBuilder
    // -klass via ett verktyg som t.ex. ResGen eller Visual Studio.
    // För att lägga till eller ta bort ett medlem, redigera .ResX-filen och kör sedan ResGen
    // med /str-alternativet, eller skapa om VS-projektet.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Localization_sv {
        
        /// <summary>
        /// Holds the manager created on the first read of ResourceManager. It stays null until then
        /// and is never reset, so every later lookup reuses the same instance and its per-culture
        /// cache of loaded resource sets.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Null by default. When null, GetString resolves each text against the calling thread's
        /// CurrentUICulture, so two threads can see different languages. Once set, the same culture
        /// applies to every thread that reads these properties, because the field is static.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// The constructor is internal and empty, so code outside this assembly cannot create an
        /// instance. Every member is static, and the attribute only silences the analyzer rule
        /// about a private member that has no callers.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Localization_sv() {
        }
        
        /// <summary>
        ///   Returnerar den cachade ResourceManager-instansen som används av den här klassen.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Creation is deferred to the first access, so no resource probing happens until
                // some text is actually needed.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must equal the namespace-qualified name under which the .resx
                    // data is embedded in this type's assembly. If it does not match, this
                    // constructor still succeeds, but the first GetString call throws
                    // MissingManifestResourceException. Satellite assemblies for specific cultures
                    // are searched for relative to that same assembly.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("RalneRo.UI.Localization.Localization_sv", typeof(Localization_sv).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Åsidosätter den aktuella trådens CurrentUICulture-egenskap för alla
        ///   resurssökningar som använder den här starkt typade resursklassen.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            // Returns the override exactly as last set, including null. It does not report the
            // thread's UI culture when no override exists, so callers cannot use it to find out
            // which language is actually shown.
            get {
                return resourceCulture;
            }
            set {
                // Takes effect on the very next property read, because this class holds no cached
                // texts. For example, setting a culture named sv-SE makes lookups try sv-SE, then
                // sv, then the neutral resources. Setting null restores the per-thread behaviour.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        /// Each text property follows this pattern. The literal key is the entry name in the
        /// resource data and must match it exactly, including case, since the manager's lookup here
        /// is case-sensitive. Renaming a property does not rename its key. If the key is absent
        /// from every culture in the fallback chain, the getter returns null instead of throwing.
        /// </summary>
        public static string About_Build {
            get {
                return ResourceManager.GetString("About_Build", resourceCulture);
            }
        }
        
        /// <summary>
        /// The value is fetched again on every access. Storing it in a field or control at startup
        /// freezes the language at that moment, and a later change of Culture only shows after the
        /// property is read again.
        /// </summary>
        public static string About_Description {
            get {
                return ResourceManager.GetString("About_Description", resourceCulture);
            }
        }
        
        public static string About_MoreInfo {
            get {
                return ResourceManager.GetString("About_MoreInfo", resourceCulture);
            }
        }
        
        public static string About_ShowLicenses {
            get {
                return ResourceManager.GetString("About_ShowLicenses", resourceCulture);
            }
        }
        
        public static string About_Title {
            get {
                return ResourceManager.GetString("About_Title", resourceCulture);
            }
        }
        
        public static string About_Version {
            get {
                return ResourceManager.GetString("About_Version", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Action_ prefix is part of the key string itself, not a grouping known to the
        /// manager. Moving a property to another prefix by renaming it also needs the same rename
        /// in the resource data, or the getter starts returning null.
        /// </summary>
        public static string Action_Address {
            get {
                return ResourceManager.GetString("Action_Address", resourceCulture);
            }
        }
        
        public static string Action_Email {
            get {
                return ResourceManager.GetString("Action_Email", resourceCulture);
            }
        }
        
        public static string Action_Phone {
            get {
                return ResourceManager.GetString("Action_Phone", resourceCulture);
            }
        }
        
        public static string Action_PhoneMobile {
            get {
                return ResourceManager.GetString("Action_PhoneMobile", resourceCulture);
            }
        }
        
        public static string Action_SendSMS {
            get {
                return ResourceManager.GetString("Action_SendSMS", resourceCulture);
            }
        }
        
        public static string Action_Www {
            get {
                return ResourceManager.GetString("Action_Www", resourceCulture);
            }
        }
        
        public static string CallHistory_Call {
            get {
                return ResourceManager.GetString("CallHistory_Call", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each column header text is resolved by its own lookup. A missing entry leaves only that
        /// one header null, while the other headers still load normally.
        /// </summary>
        public static string CallHistory_Column_Company {
            get {
                return ResourceManager.GetString("CallHistory_Column_Company", resourceCulture);
            }
        }
        
        public static string CallHistory_Column_Date {
            get {
                return ResourceManager.GetString("CallHistory_Column_Date", resourceCulture);
            }
        }
        
        public static string CallHistory_Column_Length {
            get {
                return ResourceManager.GetString("CallHistory_Column_Length", resourceCulture);
            }
        }
        
        public static string CallHistory_Column_Name {
            get {
                return ResourceManager.GetString("CallHistory_Column_Name", resourceCulture);
            }
        }
        
        public static string CallHistory_Column_Number {
            get {
                return ResourceManager.GetString("CallHistory_Column_Number", resourceCulture);
            }
        }
        
        public static string CallHistory_Column_Started {
            get {
                return ResourceManager.GetString("CallHistory_Column_Started", resourceCulture);
            }
        }
        
        public static string CallHistory_Column_Type {
            get {
                return ResourceManager.GetString("CallHistory_Column_Type", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like every getter here, this returns the stored text unchanged. Whether the text
        /// contains placeholders is decided by the resource data and by the calling code that
        /// formats it, not by this property.
        /// </summary>
        public static string CallTo_NoPermission {
            get {
                return ResourceManager.GetString("CallTo_NoPermission", resourceCulture);
            }
        }
        
        public static string CallTo_Registered {
            get {
                return ResourceManager.GetString("CallTo_Registered", resourceCulture);
            }
        }
        
        /// <summary>
        /// A culture-specific resource set may leave out any key. The manager then falls back to
        /// the parent culture's value, so a partial translation still yields a text for each key
        /// present in the neutral data.
        /// </summary>
        public static string Common_AddContactTo {
            get {
                return ResourceManager.GetString("Common_AddContactTo", resourceCulture);
            }
        }
        
        public static string Common_Cancel {
            get {
                return ResourceManager.GetString("Common_Cancel", resourceCulture);
            }
        }
        
        public static string Common_Close {
            get {
                return ResourceManager.GetString("Common_Close", resourceCulture);
            }
        }
        
        public static string Common_Confirm {
            get {
                return ResourceManager.GetString("Common_Confirm", resourceCulture);
            }
        }
        
        public static string Common_Delete {
            get {
                return ResourceManager.GetString("Common_Delete", resourceCulture);
            }
        }
        
        public static string Common_Edit {
            get {
                return ResourceManager.GetString("Common_Edit", resourceCulture);
            }
        }
        
        public static string Common_IncompatiblePlugin {
            get {
                return ResourceManager.GetString("Common_IncompatiblePlugin", resourceCulture);
            }
        }
        
        public static string Common_NewContact {
            get {
                return ResourceManager.GetString("Common_NewContact", resourceCulture);
            }
        }
        
        public static string Common_Next {
            get {
                return ResourceManager.GetString("Common_Next", resourceCulture);
            }
        }
        
        public static string Common_OK {
            get {
                return ResourceManager.GetString("Common_OK", resourceCulture);
            }
        }
        
        public static string Common_Options {
            get {
                return ResourceManager.GetString("Common_Options", resourceCulture);
            }
        }
        
        public static string Common_Previous {
            get {
                return ResourceManager.GetString("Common_Previous", resourceCulture);
            }
        }
        
        /// <summary>
        /// The returned string is plain stored text. Any composition with a file name or error
        /// detail happens at the caller, so a change to the wording in the resource data must keep
        /// whatever shape that caller expects.
        /// </summary>
        public static string Common_UnableToSaveFile {
            get {
                return ResourceManager.GetString("Common_UnableToSaveFile", resourceCulture);
            }
        }
        
        public static string Common_UnknownContact {
            get {
                return ResourceManager.GetString("Common_UnknownContact", resourceCulture);
            }
        }
        
        public static string EditContact_FormTitle {
            get {
                return ResourceManager.GetString("EditContact_FormTitle", resourceCulture);
            }
        }
        
        public static string Flag_Home {
            get {
                return ResourceManager.GetString("Flag_Home", resourceCulture);
            }
        }
        
        public static string Flag_Primary {
            get {
                return ResourceManager.GetString("Flag_Primary", resourceCulture);
            }
        }
        
        public static string Flag_Work {
            get {
                return ResourceManager.GetString("Flag_Work", resourceCulture);
            }
        }
        
        /// <summary>
        /// The History_ getters read from the same static manager as all the others. Their resource
        /// set is loaded once per culture and then served from the manager's cache on later reads.
        /// </summary>
        public static string History_All {
            get {
                return ResourceManager.GetString("History_All", resourceCulture);
            }
        }
        
        public static string History_AlwaysOnTop {
            get {
                return ResourceManager.GetString("History_AlwaysOnTop", resourceCulture);
            }
        }
        
        public static string History_CopyNumber {
            get {
                return ResourceManager.GetString("History_CopyNumber", resourceCulture);
            }
        }
        
        public static string History_ExportToFile {
            get {
                return ResourceManager.GetString("History_ExportToFile", resourceCulture);
            }
        }
        
        public static string History_Incoming {
            get {
                return ResourceManager.GetString("History_Incoming", resourceCulture);
            }
        }
        
        public static string History_Missed {
            get {
                return ResourceManager.GetString("History_Missed", resourceCulture);
            }
        }
        
        public static string History_OpenExportedFile {
            get {
                return ResourceManager.GetString("History_OpenExportedFile", resourceCulture);
            }
        }
        
        public static string History_Outgoing {
            get {
                return ResourceManager.GetString("History_Outgoing", resourceCulture);
            }
        }
        
        public static string History_PickedUpByGroup {
            get {
                return ResourceManager.GetString("History_PickedUpByGroup", resourceCulture);
            }
        }
        
        public static string History_RemoveFromList {
            get {
                return ResourceManager.GetString("History_RemoveFromList", resourceCulture);
            }
        }
        
        /// <summary>
        /// A single key serves this text. Two controls that both read it at different times can
        /// still show different languages if Culture or the thread's UI culture changed in between.
        /// </summary>
        public static string Main_Search {
            get {
                return ResourceManager.GetString("Main_Search", resourceCulture);
            }
        }
        
        /// <summary>
        /// The MainMenu_ entries are independent keys. Reading one never loads or validates the
        /// others, so a typo in one key only surfaces when that particular property is read.
        /// </summary>
        public static string MainMenu_About {
            get {
                return ResourceManager.GetString("MainMenu_About", resourceCulture);
            }
        }
        
        public static string MainMenu_Exit {
            get {
                return ResourceManager.GetString("MainMenu_Exit", resourceCulture);
            }
        }
        
        public static string MainMenu_Help {
            get {
                return ResourceManager.GetString("MainMenu_Help", resourceCulture);
            }
        }
        
        public static string MainMenu_History {
            get {
                return ResourceManager.GetString("MainMenu_History", resourceCulture);
            }
        }
        
        public static string MainMenu_Manual {
            get {
                return ResourceManager.GetString("MainMenu_Manual", resourceCulture);
            }
        }
        
        public static string MainMenu_Open {
            get {
                return ResourceManager.GetString("MainMenu_Open", resourceCulture);
            }
        }
        
        public static string MainMenu_SearchForUpdates {
            get {
                return ResourceManager.GetString("MainMenu_SearchForUpdates", resourceCulture);
            }
        }
        
        public static string MainMenu_Settings {
            get {
                return ResourceManager.GetString("MainMenu_Settings", resourceCulture);
            }
        }
        
        public static string MainMenu_Support {
            get {
                return ResourceManager.GetString("MainMenu_Support", resourceCulture);
            }
        }
        
        public static string MainMenu_WhatsNew {
            get {
                return ResourceManager.GetString("MainMenu_WhatsNew", resourceCulture);
            }
        }
        
        public static string Manager_GoBack {
            get {
                return ResourceManager.GetString("Manager_GoBack", resourceCulture);
            }
        }
        
        public static string Manager_OpenMenu {
            get {
                return ResourceManager.GetString("Manager_OpenMenu", resourceCulture);
            }
        }
        
        public static string NewContact_DataSource {
            get {
                return ResourceManager.GetString("NewContact_DataSource", resourceCulture);
            }
        }
        
        public static string NewContact_FormTitle {
            get {
                return ResourceManager.GetString("NewContact_FormTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key is the bare word Settings, separate from MainMenu_Settings and from every
        /// Settings_ key. Lookup matches whole names only, so it never returns one of the prefixed
        /// entries.
        /// </summary>
        public static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        public static string Settings_AutoCloseDelay {
            get {
                return ResourceManager.GetString("Settings_AutoCloseDelay", resourceCulture);
            }
        }
        
        /// <summary>
        /// This entry is kept apart from Settings_AutoCloseDelay. The two are fetched by separate
        /// lookups, and each can fall back through the culture chain on its own.
        /// </summary>
        public static string Settings_AutoCloseDelaySeconds {
            get {
                return ResourceManager.GetString("Settings_AutoCloseDelaySeconds", resourceCulture);
            }
        }
        
        public static string Settings_DataSources {
            get {
                return ResourceManager.GetString("Settings_DataSources", resourceCulture);
            }
        }
        
        public static string Settings_DefaultCallApp {
            get {
                return ResourceManager.GetString("Settings_DefaultCallApp", resourceCulture);
            }
        }
        
        public static string Settings_DefaultCallAppWarning {
            get {
                return ResourceManager.GetString("Settings_DefaultCallAppWarning", resourceCulture);
            }
        }
        
        public static string Settings_General {
            get {
                return ResourceManager.GetString("Settings_General", resourceCulture);
            }
        }
        
        public static string Settings_GetStartedWizard {
            get {
                return ResourceManager.GetString("Settings_GetStartedWizard", resourceCulture);
            }
        }
        
        public static string Settings_HotkeyAnswerPhone {
            get {
                return ResourceManager.GetString("Settings_HotkeyAnswerPhone", resourceCulture);
            }
        }
        
        public static string Settings_HotkeyHangupPhone {
            get {
                return ResourceManager.GetString("Settings_HotkeyHangupPhone", resourceCulture);
            }
        }
        
        public static string Settings_HotkeyQuickCall {
            get {
                return ResourceManager.GetString("Settings_HotkeyQuickCall", resourceCulture);
            }
        }
        
        public static string Settings_Hotkeys {
            get {
                return ResourceManager.GetString("Settings_Hotkeys", resourceCulture);
            }
        }
        
        public static string Settings_HotkeySearch {
            get {
                return ResourceManager.GetString("Settings_HotkeySearch", resourceCulture);
            }
        }
        
        public static string Settings_HotkeyShowMain {
            get {
                return ResourceManager.GetString("Settings_HotkeyShowMain", resourceCulture);
            }
        }
        
        public static string Settings_LaunchAtStartup {
            get {
                return ResourceManager.GetString("Settings_LaunchAtStartup", resourceCulture);
            }
        }
        
        public static string Settings_MuteOnCall {
            get {
                return ResourceManager.GetString("Settings_MuteOnCall", resourceCulture);
            }
        }
        
        public static string Settings_PhoneIntegration {
            get {
                return ResourceManager.GetString("Settings_PhoneIntegration", resourceCulture);
            }
        }
        
        public static string Settings_PhoneSwitch {
            get {
                return ResourceManager.GetString("Settings_PhoneSwitch", resourceCulture);
            }
        }
        
        public static string Settings_PhoneType {
            get {
                return ResourceManager.GetString("Settings_PhoneType", resourceCulture);
            }
        }
        
        /// <summary>
        /// Part1 and Part2 are two separate entries fetched by two separate reads. A caller that
        /// shows them together gets one consistent language only if the culture does not change
        /// between the two reads.
        /// </summary>
        public static string Settings_SaveHistoryForPart1 {
            get {
                return ResourceManager.GetString("Settings_SaveHistoryForPart1", resourceCulture);
            }
        }
        
        public static string Settings_SaveHistoryForPart2 {
            get {
                return ResourceManager.GetString("Settings_SaveHistoryForPart2", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is spelled ToolTop, both here and in the entry it must match. Changing the
        /// spelling on only one side makes this getter return null.
        /// </summary>
        public static string Settings_SaveHistoryToolTop {
            get {
                return ResourceManager.GetString("Settings_SaveHistoryToolTop", resourceCulture);
            }
        }
        
        public static string Settings_SearchForUpdatesAtStartup {
            get {
                return ResourceManager.GetString("Settings_SearchForUpdatesAtStartup", resourceCulture);
            }
        }
        
        public static string Settings_ShowIntroductionAtStartup {
            get {
                return ResourceManager.GetString("Settings_ShowIntroductionAtStartup", resourceCulture);
            }
        }
        
        public static string Settings_ShowNotificationsDuringCall {
            get {
                return ResourceManager.GetString("Settings_ShowNotificationsDuringCall", resourceCulture);
            }
        }
        
        public static string Settings_YourCountryCode {
            get {
                return ResourceManager.GetString("Settings_YourCountryCode", resourceCulture);
            }
        }
        
        /// <summary>
        /// String and String1 are ordinary keys like the others and are fetched by their literal
        /// names. Nothing in this class treats them differently from any other entry.
        /// </summary>
        public static string String {
            get {
                return ResourceManager.GetString("String", resourceCulture);
            }
        }
        
        public static string String1 {
            get {
                return ResourceManager.GetString("String1", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Update_ texts are resolved at the moment of reading, like all the others. A message
        /// built from them reflects the culture current when the property is read, not when the
        /// message is finally displayed.
        /// </summary>
        public static string Update_Info {
            get {
                return ResourceManager.GetString("Update_Info", resourceCulture);
            }
        }
        
        public static string Update_NoUpdateAvailable {
            get {
                return ResourceManager.GetString("Update_NoUpdateAvailable", resourceCulture);
            }
        }
        
        public static string Update_ThereIsAnUpdateAvailable {
            get {
                return ResourceManager.GetString("Update_ThereIsAnUpdateAvailable", resourceCulture);
            }
        }
        
        public static string Update_UnableToSearchForUpdates {
            get {
                return ResourceManager.GetString("Update_UnableToSearchForUpdates", resourceCulture);
            }
        }
        
        public static string Update_Update {
            get {
                return ResourceManager.GetString("Update_Update", resourceCulture);
            }
        }
        
        /// <summary>
        /// A WhatsNew_ key missing from a specific culture falls back to the neutral value. Only a
        /// key absent everywhere produces null.
        /// </summary>
        public static string WhatsNew_ShowAtStartup {
            get {
                return ResourceManager.GetString("WhatsNew_ShowAtStartup", resourceCulture);
            }
        }
        
        public static string WhatsNew_Title {
            get {
                return ResourceManager.GetString("WhatsNew_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Wizard_ entries are resolved one by one as each is read. A text whose property is
        /// never read is never looked up at all.
        /// </summary>
        public static string Wizard_DataSourcesInfo {
            get {
                return ResourceManager.GetString("Wizard_DataSourcesInfo", resourceCulture);
            }
        }
        
        public static string Wizard_ShowAtNextStartup {
            get {
                return ResourceManager.GetString("Wizard_ShowAtNextStartup", resourceCulture);
            }
        }
        
        public static string Wizard_StartInfo {
            get {
                return ResourceManager.GetString("Wizard_StartInfo", resourceCulture);
            }
        }
        
        public static string Wizard_StartTitle {
            get {
                return ResourceManager.GetString("Wizard_StartTitle", resourceCulture);
            }
        }
        
        public static string Wizard_Title {
            get {
                return ResourceManager.GetString("Wizard_Title", resourceCulture);
            }
        }
        
        /// <summary>
        /// The last property uses the same lookup as the first. Adding a text means adding an entry
        /// to the resource data and a matching getter whose literal key equals the entry name
        /// exactly.
        /// </summary>
        public static string Wizard_TrayIconInfo {
            get {
                return ResourceManager.GetString("Wizard_TrayIconInfo", resourceCulture);
            }
        }
    }
}
