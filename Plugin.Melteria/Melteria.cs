/*
 * Loads companies and their contact persons from a Melteria database over NHibernate and turns
 * them into address-book contacts for the host program. Initialize builds the session factory
 * through SessionUtil from the stored settings. If that fails, the field stays null and
 * LoadCachedContacts returns null instead of a set. LoadCachedContacts opens one session and reads
 * every Kund row. For each it builds a company contact with phones, mail, web and addresses, and
 * hangs each of its Kontakter under it as a person sub-contact. SettingsForm edits the settings,
 * and SaveSettings and ReloadSettings persist or discard them.
 */
using System;
using System.Text;
using System.Windows.Forms;
using RalneRo.API.Classes;
using RalneRo.API.Classes.ContactItems;
using RalneRo.API.Interfaces;
using RalneRo.API.Logging;
using RalneRo.API.Util.Factories;
using RalneRo.UI.Localization;
using System.Collections.Generic;
using NHibernate;

namespace Plugin.Melteria
{
    ///<summary>
    /// Melteria
    /// Datasource plugin that reads companies and their contacts from a Melteria database.
    ///</summary>
    [PluginAttributes("melteria", "Melteria", "0.9")]
    public class Melteria : DataSourcePlugin
    {
        /// <summary>
        /// Null until Initialize succeeds; LoadCachedContacts opens a new session from it on each
        /// call.
        /// </summary>
        private ISessionFactory _sessionFactory;

        public Melteria()
        {
            // CallUpgrade defaults to true, so the first run after a new settings version copies
            // the earlier user settings forward; saving false at once keeps the upgrade to a
            // single run.
            if (Properties.Settings.Default.CallUpgrade)
            {
                Properties.Settings.Default.Upgrade();
                Properties.Settings.Default.CallUpgrade = false;
                Properties.Settings.Default.Save();
            }

            // Points the shared Language instance at this plugin's resources; SettingsForm looks
            // up its message texts through Language.Instance, so this must run before the form is
            // used.
            Language.Instance.LocalizedResourcePath = "Plugin.Melteria.Localization.Localization";
        }
        
        public override void Initialize()
        {
            try
            {
                // Any failure here, including an empty or unknown DatabaseType, is caught, so the
                // plugin still loads and only contact loading is off.
                _sessionFactory = SessionUtil.CreateSessionFactory();
            }
            catch (Exception e)
            {
                LogManager.GetLogger().Error("Melteria NHibernate initialization failed", e);
                ShowMessage("Det gick inte ansluta till Melteria. Kontrollera dina inställningar.");
            }
        }

        public override void SaveSettings()
        {
            Properties.Settings.Default.Save();
        }

        public override void ReloadSettings()
        {
            // Discards unsaved changes, including those the SettingsForm text boxes write into
            // Settings.Default as the user types.
            Properties.Settings.Default.Reload();
        }

        public override Control GetSettingsForm()
        {
            // A new control on each call; its constructor reads the stored database type to pick
            // the radio button.
            return new SettingsForm();
        }

        public override void Dispose()
        {
            // Null when Initialize failed or never ran, so there is nothing to release.
            if (_sessionFactory != null)
            {
                _sessionFactory.Dispose();
            }
        }

        public override ISet<IContact> LoadCachedContacts()
        {
            // No factory means the connection could not be set up; callers get null, not an empty
            // set.
            if (_sessionFactory == null)
            {
                return null;
            }

            var cache = new HashSet<IContact>();
            var session = _sessionFactory.OpenSession();
            try
            {
                // Get customers
                var customers = session.CreateCriteria<Model.Kund>().List<Model.Kund>();
                foreach (var customer in customers)
                {
                    // Ids carry a prefix per kind, so a company and a person that share RecId 7
                    // become "k-7" and "p-7" and do not collide.
                    var customerContact = ContactFactory.CreateCompanyContact(this, "k-" + customer.RecId.ToString());
                    customerContact.Name = customer.Namn;
                    // The model setters trim every column, so a value of only spaces arrives here
                    // empty and is skipped like a missing one.
                    if (!String.IsNullOrEmpty(customer.Tel))
                    {
                        customerContact.Items.Add(new Phone(customer.Tel, ContactItem.FlagTypes.Work | ContactItem.FlagTypes.Preferred));
                    }
                    if (!String.IsNullOrEmpty(customer.Mobil))
                    {
                        customerContact.Items.Add(new PhoneMobile(customer.Mobil, ContactItem.FlagTypes.Work));
                    }
                    if (!String.IsNullOrEmpty(customer.Email))
                    {
                        customerContact.Items.Add(new Email(customer.Email, ContactItem.FlagTypes.Work | ContactItem.FlagTypes.Preferred));
                    }
                    if (!String.IsNullOrEmpty(customer.Web))
                    {
                        customerContact.Items.Add(new Www(customer.Web, ContactItem.FlagTypes.None));
                    }
                    // The postal address is built only when its first line exists; the optional
                    // second and third lines, the postal code line and the country follow, one per
                    // line.
                    if (!String.IsNullOrEmpty(customer.Postadress))
                    {
                        var address = new StringBuilder();
                        address.AppendLine(customer.Postadress);
                        if (!String.IsNullOrEmpty(customer.Postadress2))
                        {
                            address.AppendLine(customer.Postadress2);
                        }
                        if (!String.IsNullOrEmpty(customer.Postadress3))
                        {
                            address.AppendLine(customer.Postadress3);
                        }
                        // Postal code and town share one line, e.g. "123 45" and "Town" give "123
                        // 45 Town"; with only one of them the stray space is trimmed, and with
                        // neither an empty line is still appended.
                        address.AppendLine(String.Format("{0} {1}", customer.Postnr, customer.Postort).Trim());
                        if (!String.IsNullOrEmpty(customer.Land))
                        {
                            address.AppendLine(customer.Land);
                        }
                        customerContact.Items.Add(new Address(address.ToString(), ContactItem.FlagTypes.None));
                    }
                    // The second address is built the same way from the B-prefixed columns and
                    // added as a separate Address item.
                    if (!String.IsNullOrEmpty(customer.BAdress))
                    {
                        var address = new StringBuilder();
                        address.AppendLine(customer.BAdress);
                        if (!String.IsNullOrEmpty(customer.BAdress2))
                        {
                            address.AppendLine(customer.BAdress2);
                        }
                        if (!String.IsNullOrEmpty(customer.BAdress3))
                        {
                            address.AppendLine(customer.BAdress3);
                        }
                        address.AppendLine(String.Format("{0} {1}", customer.BPostnr, customer.BOrt).Trim());
                        // Both address blocks take their country from the same Land column.
                        if (!String.IsNullOrEmpty(customer.Land))
                        {
                            address.AppendLine(customer.Land);
                        }
                        customerContact.Items.Add(new Address(address.ToString(), ContactItem.FlagTypes.None));
                    }
                    // Only companies go into the set itself; persons are reachable only through
                    // the SubContacts of their company.
                    cache.Add(customerContact);

                    // Get contacts
                    foreach (var person in customer.Kontakter)
                    {
                        // Kontakter is read here while the session is still open, before the
                        // finally block closes it.
                        var contact = ContactFactory.CreatePersonContact(this, "p-" + person.RecId.ToString());
                        contact.Name = person.Namn;
                        // The company name comes from the owning Kund, not from the person row.
                        contact.Company = customer.Namn;
                        contact.Title = person.Beff_Namn;
                        if (!String.IsNullOrEmpty(person.TelArbete))
                        {
                            contact.Items.Add(new Phone(person.TelArbete, ContactItem.FlagTypes.Work | ContactItem.FlagTypes.Preferred));
                        }
                        if (!String.IsNullOrEmpty(person.TelHem))
                        {
                            contact.Items.Add(new Phone(person.TelHem, ContactItem.FlagTypes.Home));
                        }
                        if (!String.IsNullOrEmpty(person.Mobil))
                        {
                            contact.Items.Add(new PhoneMobile(person.Mobil, ContactItem.FlagTypes.None));
                        }
                        if (!String.IsNullOrEmpty(person.Email))
                        {
                            contact.Items.Add(new Email(person.Email, ContactItem.FlagTypes.None));
                        }
                        // A person address needs a street; without Gata the postal code, town and
                        // country are dropped even when present.
                        if (!String.IsNullOrEmpty(person.Gata))
                        {
                            var addressSb = new StringBuilder();
                            addressSb.AppendLine(person.Gata);
                            addressSb.AppendLine(String.Format("{0} {1}", person.Postnr, person.Ort).Trim());
                            if (!String.IsNullOrEmpty(person.Land))
                            {
                                addressSb.AppendLine(person.Land);
                            }
                            contact.Items.Add(new Address(addressSb.ToString(), ContactItem.FlagTypes.None));
                        }
                        customerContact.SubContacts.Add(contact);
                    }
                }
            }
            finally
            {
                // Closed also when a query or the trimming of a null column throws.
                session.Close();
                session.Dispose();
            }

            return cache;
        }
    }
}
