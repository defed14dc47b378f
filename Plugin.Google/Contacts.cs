/*
 * Loads a Google account's contact groups and people into the host program's contact model, and
 * offers a menu command that opens a loaded person in Gmail. LoadCachedContacts gets a request
 * from GetContactsRequest and builds the group contacts first, so that each person can then be
 * attached to groups through its membership links. It also maps each person's organization,
 * phones, emails and postal addresses into contact items. ShowLoginDialog supplies credentials
 * when none are available or a login is rejected, and it stores them in two fields that later
 * requests reuse.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms.Design;

using Google;

using RalneRo.API.Classes;
using RalneRo.API.Classes.ContactItems;
using RalneRo.API.Interfaces;
using RalneRo.API.Logging;
using RalneRo.API.Util;
using RalneRo.API.Util.Factories;

using RalneRo.UI.Localization;

using Contact = Google.Contacts.Contact;
using Group = Google.Contacts.Group;


using System.Text.RegularExpressions;

namespace Plugin.Google
{
    [PluginAttributes("google_contacts","Google Contacts","0.9")]
    public class Contacts : DataSourcePlugin
    {
        #region Variables

        /// <summary>
        /// Set only by ShowLoginDialog when the user presses OK, and never cleared here, so every
        /// later request made by this instance uses them.
        /// </summary>
        private string _username;
        private string _password;

        #endregion

        #region Constructors

        public Contacts()
        {
            // Upgrade runs only while CallUpgrade is true; clearing the flag and saving it keeps
            // the upgrade from running again on later constructions.
            if (Properties.Settings.Default.CallUpgrade) {

                Properties.Settings.Default.Upgrade();
                Properties.Settings.Default.CallUpgrade = false;
                Properties.Settings.Default.Save();

            }

            // This base name is the same one the generated Localization class passes to its
            // ResourceManager.
            Language.Instance.LocalizedResourcePath = "Plugin.Google.Localization.Localization";
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns true only when the user presses OK; on cancel it returns false and leaves both
        /// fields unchanged. The username box is prefilled from settings, and the credentials are
        /// saved to settings only when Remember is ticked.
        /// </summary>
        private bool ShowLoginDialog()
        {
            using (LoginDialog dialog = new LoginDialog()) {

                dialog.Username = Properties.Settings.Default.Username;

                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {

                    _username = dialog.Username;
                    _password = dialog.Password;

                    if (dialog.Remember) {

                        Properties.Settings.Default.Username = _username;
                        Properties.Settings.Default.Password = _password;

                        Properties.Settings.Default.Save();

                    }

                    return true;

                }

            }
            return false;
        }

        #endregion

        #region IDataSource Members

        public override bool SupportsNewContacts { get { return true; } }
        public override bool SupportsGroups { get { return false; } }

        /// <summary>
        /// Builds a new set on each call. If the service is unavailable, a message is shown and the
        /// contacts collected before the failure are still returned, so the result can be partial.
        /// </summary>
        public override ISet<IContact> LoadCachedContacts()
        {
            LogManager.GetLogger().Debug("Entering LoadCachedContacts().");

            HashSet<IContact> result = new HashSet<IContact>();
            Dictionary<string, IContact> groupContacts = new Dictionary<string, IContact>();

            try {

                global::Google.Contacts.ContactsRequest request = GetContactsRequest();
                if (request == null) {
                    // No typed or stored credentials and the login dialog was cancelled: an empty
                    // set is returned.
                    return result;
                }

                // Set before the first fetch so that both feeds use SSL.
                request.Settings.UseSSL = true;

                global::Google.GData.Client.Feed<global::Google.Contacts.Group> groups;
                groups = request.GetGroups();

                foreach (Group group in groups.Entries) {

                    // Skip Gmails system groups
                    if (!string.IsNullOrEmpty(group.SystemGroup)) {
                        continue;
                    }

                    // The "group-" and "contact-" prefixes keep group ids and person ids from the
                    // same account distinct.
                    IGroupContact contact = ContactFactory.CreateGroupContact(this, "group-" + group.Id);
                    contact.Name = group.Title;

                    result.Add(contact);

                    // Keyed by the full group Id, which is the value each person's membership HRef
                    // is compared against; a repeated Id would make Add throw.
                    groupContacts.Add(group.Id, contact);

                }

                global::Google.GData.Client.Feed<Contact> contacts;
                contacts = request.GetContacts();

                foreach (Contact entry in contacts.Entries) {
                    IPersonContact contact = ContactFactory.CreatePersonContact(this, "contact-" + entry.Id);

                    contact.Name = entry.Title;

                    // Only the first organization is used; a person with none keeps the default
                    // Title and Company.
                    if (entry.Organizations.Count > 0) {
                        contact.Title = entry.Organizations[0].Title;
                        contact.Company = entry.Organizations[0].Name;
                    }

                    // Keeps the trailing run of lowercase letters and digits, so an Id ending in
                    // "/base/3a7f" gives "3a7f". GetMenuCommands builds the Gmail link from this
                    // value.
                    contact.CustomProperties.Add("contactId", Regex.Match(entry.Id, @"[a-z0-9]+$").Value);

                    /* Groups */
                    foreach (global::Google.GData.Contacts.GroupMembership gmember in entry.GroupMembership) {

                        // A person can be added to the SubContacts of several groups, one for each
                        // matching membership.
                        if (groupContacts.ContainsKey(gmember.HRef)) {
                            ((IGroupContact)groupContacts[gmember.HRef]).SubContacts.Add(contact);
                        }

                    }

                    /* Phone */
                    foreach (global::Google.GData.Extensions.PhoneNumber pnum in entry.Phonenumbers) {

                        // Takes the text after the first '#' of the rel attribute: "x#mobile"
                        // gives "mobile", and any further '#' pieces are ignored. A missing
                        // attribute or one without '#' leaves null, and the number then becomes a
                        // plain Phone.
                        string _relValue = null;

                        if (pnum.Attributes.ContainsKey("rel")) {

                            object tmpAttr = pnum.Attributes["rel"];

                            if (tmpAttr != null) {

                                string[] tmpAttrVal = tmpAttr.ToString().Split('#');

                                if (tmpAttrVal.Length >= 2) {

                                    _relValue = tmpAttrVal[1];

                                }

                            }

                        }

                        // Flags are combined, so a number that is both home and primary gets
                        // Home|Primary; with no flag set it stays None.
                        ContactItem.FlagTypes LabelType = ContactItem.FlagTypes.None;

                        if (pnum.Home) { LabelType |= ContactItem.FlagTypes.Home; }
                        if (pnum.Work) { LabelType |= ContactItem.FlagTypes.Work; }

                        if (pnum.Primary) { LabelType |= ContactItem.FlagTypes.Primary; }

                        // Only an exact lowercase "mobile" makes a PhoneMobile.
                        if (_relValue == "mobile") {

                            contact.Items.Add(new PhoneMobile(pnum.Value, LabelType));

                        } else {

                            contact.Items.Add(new Phone(pnum.Value, LabelType));
                        }

                    }

                    /* Email */
                    foreach (global::Google.GData.Extensions.EMail email in entry.Emails) {

                        ContactItem.FlagTypes LabelType = ContactItem.FlagTypes.None;

                        if (email.Home) { LabelType |= ContactItem.FlagTypes.Home; }
                        if (email.Work) { LabelType |= ContactItem.FlagTypes.Work; }

                        if (email.Primary) { LabelType |= ContactItem.FlagTypes.Primary; }

                        contact.Items.Add(new Email(email.Address, LabelType));

                    }

                    /* Address */
                    foreach (global::Google.GData.Extensions.StructuredPostalAddress address in entry.PostalAddresses) {

                        // Addresses always get None, whatever kind the entry has.
                        ContactItem.FlagTypes LabelType = ContactItem.FlagTypes.None;

                        // Line breaks become CRLF, so "A\nB" is stored as "A\r\nB".
                        contact.Items.Add(new RalneRo.API.Classes.ContactItems.Address(address.FormattedAddress.Replace("\n", "\r\n"), LabelType));

                    }

                    result.Add(contact);

                }

            } catch (global::Google.GData.Client.ServiceUnavailableException) {

                ShowMessage(Language.Instance.GetLocalizedString("Messages_ServiceUnavailable"));

            } catch (global::Google.GData.Client.InvalidCredentialsException) {

                // A failed login opens the dialog and loads again with the typed credentials; this
                // repeats as long as they keep being rejected. A cancelled dialog ends the load.
                if (this.ShowLoginDialog())
                    return LoadCachedContacts();

            }

            return result;
        }

        /// <summary>
        /// Returns null for a null contact or one owned by another plugin, and an empty array when
        /// the contact has no contactId.
        /// </summary>
        public override MenuCommand[] GetMenuCommands(IContact contact)
        {
            if (contact == null)
                return null;

            if (contact.PluginId != this.ID)
                return null;

            var result = new List<MenuCommand>();

            if (contact.CustomProperties.ContainsKey("contactId")) {

                result.Add(new MenuCommand(Language.Instance.GetLocalizedString("Menu_OpenContactInGmail"),
                                           delegate {
                                                // The delegate reads contactId only when the command
                                                // runs, not when the menu is built.
                                                DesktopUtil.Open(
                                                    "https://mail.google.com/mail/#contact/" + contact.CustomProperties["contactId"]);
                                            }));

            }

            return result.ToArray();
        }

        public global::Google.Contacts.ContactsRequest GetContactsRequest()
        {

            // Credentials typed in the login dialog come before the stored ones. Without either,
            // the dialog asks for them, and no request is built if it is cancelled.
            if (_password == null && (string.IsNullOrEmpty(Properties.Settings.Default.Username) ||
                string.IsNullOrEmpty(Properties.Settings.Default.Password)) && !this.ShowLoginDialog()) {

                return null;

            }

            // Typed or stored, the password is kept in protected form and is unprotected only when
            // the request is built.
            string username = _password != null ? _username : Properties.Settings.Default.Username;
            string password = _password ?? Properties.Settings.Default.Password;
            
            // With AutoPaging on, the Entries loops in LoadCachedContacts continue past the first
            // page of results.
            var request = new global::Google.Contacts.ContactsRequest(new global::Google.GData.Client.RequestSettings("RalneRo", username, Common.UnprotectPassword(password)) { AutoPaging = true });

            return request;
        }

        public override void Initialize() { }

        public override void ReloadSettings() { Properties.Settings.Default.Reload(); }

        public override void SaveSettings() { Properties.Settings.Default.Save(); }

        /// <summary>
        /// A new form is created on each call, and this class keeps no reference to it.
        /// </summary>
        public override System.Windows.Forms.Control GetSettingsForm()
        {
            return new SettingsForm();
        }

        public override void Dispose() { }

        #endregion

    }
}
