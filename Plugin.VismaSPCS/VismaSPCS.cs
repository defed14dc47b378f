/*
 * Reads customer, supplier and contact-person records through the native Adk library and turns
 * them into company and person contacts for the host program, and wires the plugin's stored
 * settings into the host. The constructor upgrades stored settings once and loads Adk.dll into the
 * process, which must happen before any Api call. LoadCachedContacts opens the company data with
 * the two stored paths and walks three record sets in a fixed order. Customers and suppliers come
 * first and are indexed by their raw id, so that each contact person read afterwards can be
 * attached under the matching company. Every data handle is deleted after its pass, and the
 * session is closed before the set is returned.
 */
using RalneRo.API.Classes;
using RalneRo.API.Classes.ContactItems;
using RalneRo.API.Interfaces;
using RalneRo.API.Util;
using RalneRo.API.Util.Factories;
using BriroTro.Licensing.Winforms;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using AdkNetWrapper;
using Microsoft.Win32;

namespace Plugin.VismaSPCS
{
    /// <summary>
    /// Main class for the SPCS Visma files
    /// </summary>
    [PluginAttributes("vismaspcs", "Visma SPCS", "0.9")]
    public class VismaSPCS : DataSourcePlugin
    {
        /// <summary>
        /// Loads the given native library into the process.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr LoadLibrary(string lpFileName);

        /// <summary>
        /// The constructor for the plugin.
        /// </summary>
        public VismaSPCS()
        {
            // Settings.Upgrade copies user settings saved by an earlier version of the assembly.
            // Clearing the flag and saving right away makes this happen only on the first start
            // after the flag is set.
            if (Properties.Settings.Default.CallUpgrade)
            {
                Properties.Settings.Default.Upgrade();
                Properties.Settings.Default.CallUpgrade = false;
                Properties.Settings.Default.Save();
            }
            // The registry value AdkDll names a folder, and "\\Adk.dll" is appended to it. Loading
            // the library by full path puts it in the process, so later calls into AdkNetWrapper
            // that name the DLL find the module already loaded. A using block accepts a null key
            // and skips Dispose, so the else branch is reached without an exception.
            using (var c = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\App Paths\\SpcsAdm.exe", false))
            if (c != null)
                LoadLibrary(c.GetValue("AdkDll") + "\\Adk.dll");
            else
                ShowMessage("Det gick inte ladda Adk.dll, kunde inte hitta filen.");
        }

        /// <summary>
        /// Loads the cached contacts from the plugin, if there are no cached contacts there should be no contacts loaded.
        /// </summary>
        /// <returns></returns>
        public override ISet<IContact> LoadCachedContacts()
        {
            // This one set collects customers, suppliers and persons alike. It is returned empty
            // when the company data cannot be opened.
            var contacts = new HashSet<IContact>();

            // Both paths come from the plugin settings and are passed by ref to AdkOpen, so
            // changes made through the settings form take effect on the next load.
            var systemPath = Properties.Settings.Default.PathSystem;
            var ftgPath = Properties.Settings.Default.PathFtg;

            Api.ADKERROR error;

            error = Api.AdkOpen(ref systemPath, ref ftgPath);
            // A nonzero lRc from AdkOpen aborts the whole load before any record handle is
            // created.
            if (error.lRc != 0)
            {
                // AdkGetErrorText fills a preallocated buffer, and the 200 passed with it matches
                // the 200 spaces given here. The session is closed before the message is shown.
                var message = new string(' ', 200);
                Api.AdkGetErrorText(ref error, 0, ref message, 200);
                Api.AdkClose();
                ShowMessage(message);
                return contacts;
            }

            // Customers and suppliers are indexed by the id string exactly as AdkGetStr returned
            // it. The person pass later looks up its customer and supplier fields with
            // TryGetValue, so both passes must run before it.
            var customers = new Dictionary<string, IContact>();
            var suppliers = new Dictionary<string, IContact>();

            int data;

            #region Customers
            {
                string id, name, tele, faxFre, email, nameAd, nameDe, deliveryAd, zip, city, land;

                // Each record type gets its own data handle from AdkCreateData. The handle is
                // positioned with AdkFirst and must be released with AdkDelete.
                data = Api.AdkCreateData(0);
                error = Api.AdkSetSortOrder(data, Api.ADK_SORT_ORDER.ADK_SORT_PRIMARY);
                error = Api.AdkFirst(data);
                // When AdkFirst returns 78, the loop body is skipped entirely, so no contact is
                // built from an empty position. Otherwise the do-while reads the current record,
                // then advances, and stops once AdkNext returns 79.
                if (error.lRc != 78)
                {
                    do
                    {
                        // Every field is read into a string of spaces whose length equals the
                        // count passed to AdkGetStr. The buffers are rebuilt for each record so
                        // every call gets a buffer of that full length.
                        id = new string(' ', 16);
                        name = new string(' ', 50);
                        tele = new string(' ', 20);
                        faxFre = new string(' ', 20);
                        email = new string(' ', 70);
                        nameAd = new string(' ', 35);
                        nameDe = new string(' ', 35);
                        deliveryAd = new string(' ', 35);
                        zip = new string(' ', 12);
                        city = new string(' ', 24);
                        land = new string(' ', 24);

                        // The second argument selects the field within the record. Each call
                        // overwrites error, and the loop does not inspect it.
                        error = Api.AdkGetStr(data, 0, ref id, 16);
                        error = Api.AdkGetStr(data, 1, ref name, 50);
                        error = Api.AdkGetStr(data, 9, ref tele, 20);
                        error = Api.AdkGetStr(data, 10, ref faxFre, 20);
                        error = Api.AdkGetStr(data, 62, ref email, 70);
                        error = Api.AdkGetStr(data, 3, ref nameAd, 35);
                        error = Api.AdkGetStr(data, 4, ref nameDe, 35);
                        error = Api.AdkGetStr(data, 5, ref deliveryAd, 35);
                        error = Api.AdkGetStr(data, 6, ref zip, 12);
                        error = Api.AdkGetStr(data, 7, ref city, 24);
                        error = Api.AdkGetStr(data, 8, ref land, 24);

                        // The prefix keeps ids from the three sources apart: a customer and a
                        // supplier that both have id "100" become "customer100" and "supplier100".
                        var contact = ContactFactory.CreateCompanyContact(this, "customer" + id);
                        contact.Name = name;

                        if (!String.IsNullOrEmpty(tele))
                            contact.Items.Add(new Phone(tele, ContactItem.FlagTypes.Telephone));
                        if (!String.IsNullOrEmpty(faxFre))
                            contact.Items.Add(new Phone(faxFre, ContactItem.FlagTypes.Private));
                        if (!String.IsNullOrEmpty(email))
                            contact.Items.Add(new Email(email, ContactItem.FlagTypes.None));

                        // The postal address is built only when its first line is set. For zip
                        // "123 45" and city "Town", the combined line reads "123 45 Town"; without a
                        // zip the city stands on its own line.
                        if (!String.IsNullOrEmpty(nameAd))
                        {
                            var address = new StringBuilder();
                            address.AppendLine(nameAd);
                            if (!String.IsNullOrEmpty(nameDe))
                                address.AppendLine(nameDe);
                            if (!String.IsNullOrEmpty(zip))
                                address.AppendLine(String.Format("{0} {1}", zip, city));
                            if (String.IsNullOrEmpty(zip) && !String.IsNullOrEmpty(city))
                                address.AppendLine(city);
                            if (!String.IsNullOrEmpty(land))
                                address.AppendLine(land);

                            contact.Items.Add(new Address(address.ToString(), ContactItem.FlagTypes.Private));
                        }
                        // The delivery address reuses the same zip, city and country as the postal
                        // address, because only one set of those fields is read per record. Only
                        // its first line differs.
                        if (!String.IsNullOrEmpty(deliveryAd))
                        {
                            var address = new StringBuilder();
                            address.AppendLine(deliveryAd);
                            if (!String.IsNullOrEmpty(zip))
                                address.AppendLine(String.Format("{0} {1}", zip, city));
                            if (String.IsNullOrEmpty(zip) && !String.IsNullOrEmpty(city))
                                address.AppendLine(city);
                            if (!String.IsNullOrEmpty(land))
                                address.AppendLine(land);

                            contact.Items.Add(new Address(address.ToString(), ContactItem.FlagTypes.Private));
                        }

                        // Dictionary.Add throws ArgumentException if the same id string appears
                        // twice in this pass.
                        customers.Add(id, contact);
                        contacts.Add(contact);
                    } while (Api.AdkNext(data).lRc != 79);
                }
                // The handle is deleted whether or not any record was found.
                error = Api.AdkDelete(data);
            }

            #endregion

            #region Supplier
            {
                string id, name, tele, faxFre, email, nameAd, nameDe, deliveryAd, zip, city, land;

                // Suppliers use a separate handle and the secondary sort order. Apart from that,
                // the pass mirrors the customer pass field for field, except that email is read
                // from field 43 instead of 62.
                data = Api.AdkCreateData(12);
                error = Api.AdkSetSortOrder(data, Api.ADK_SORT_ORDER.ADK_SORT_SECONDARY);
                error = Api.AdkFirst(data);
                if (error.lRc != 78)
                {
                    do
                    {
                        id = new string(' ', 16);
                        name = new string(' ', 50);
                        tele = new string(' ', 20);
                        faxFre = new string(' ', 20);
                        email = new string(' ', 70);
                        nameAd = new string(' ', 35);
                        nameDe = new string(' ', 35);
                        deliveryAd = new string(' ', 35);
                        zip = new string(' ', 12);
                        city = new string(' ', 24);
                        land = new string(' ', 24);

                        error = Api.AdkGetStr(data, 0, ref id, 16);
                        error = Api.AdkGetStr(data, 1, ref name, 50);
                        error = Api.AdkGetStr(data, 9, ref tele, 20);
                        error = Api.AdkGetStr(data, 10, ref faxFre, 20);
                        error = Api.AdkGetStr(data, 43, ref email, 70);
                        error = Api.AdkGetStr(data, 3, ref nameAd, 35);
                        error = Api.AdkGetStr(data, 4, ref nameDe, 35);
                        error = Api.AdkGetStr(data, 5, ref deliveryAd, 35);
                        error = Api.AdkGetStr(data, 6, ref zip, 12);
                        error = Api.AdkGetStr(data, 7, ref city, 24);
                        error = Api.AdkGetStr(data, 8, ref land, 24);

                        var contact = ContactFactory.CreateCompanyContact(this, "supplier" + id);
                        contact.Name = name;

                        if (!String.IsNullOrEmpty(tele))
                            contact.Items.Add(new Phone(tele, ContactItem.FlagTypes.Telephone));
                        if (!String.IsNullOrEmpty(faxFre))
                            contact.Items.Add(new Phone(faxFre, ContactItem.FlagTypes.Private));
                        if (!String.IsNullOrEmpty(email))
                            contact.Items.Add(new Email(email, ContactItem.FlagTypes.None));

                        if (!String.IsNullOrEmpty(nameAd))
                        {
                            var address = new StringBuilder();
                            address.AppendLine(nameAd);
                            if (!String.IsNullOrEmpty(nameDe))
                                address.AppendLine(nameDe);
                            if (!String.IsNullOrEmpty(zip))
                                address.AppendLine(String.Format("{0} {1}", zip, city));
                            if (String.IsNullOrEmpty(zip) && !String.IsNullOrEmpty(city))
                                address.AppendLine(city);
                            if (!String.IsNullOrEmpty(land))
                                address.AppendLine(land);

                            contact.Items.Add(new Address(address.ToString(), ContactItem.FlagTypes.Private));
                        }
                        if (!String.IsNullOrEmpty(deliveryAd))
                        {
                            var address = new StringBuilder();
                            address.AppendLine(deliveryAd);
                            if (!String.IsNullOrEmpty(zip))
                                address.AppendLine(String.Format("{0} {1}", zip, city));
                            if (String.IsNullOrEmpty(zip) && !String.IsNullOrEmpty(city))
                                address.AppendLine(city);
                            if (!String.IsNullOrEmpty(land))
                                address.AppendLine(land);

                            contact.Items.Add(new Address(address.ToString(), ContactItem.FlagTypes.Private));
                        }

                        // Filling this index is what lets a contact person be attached under the
                        // supplier it names.
                        suppliers.Add(id, contact);
                        contacts.Add(contact);
                    } while (Api.AdkNext(data).lRc != 79);
                }
                error = Api.AdkDelete(data);
            }

            #endregion

            int dataKontakt;
            int dataOrg;

            #region Person

            {
                // dataKontakt is walked record by record. dataOrg is never iterated and serves
                // only as a lookup, positioned with AdkFind for each person.
                dataKontakt = Api.AdkCreateData(69);
                dataOrg = Api.AdkCreateData(70);
                error = Api.AdkSetSortOrder(dataKontakt, Api.ADK_SORT_ORDER.ADK_SORT_FIFTH);
                error = Api.AdkFirst(dataKontakt);
                if (error.lRc != 78)
                {
                    do
                    {
                        // The person id and the title id are read as doubles rather than strings,
                        // through AdkGetDouble.
                        double id = 0;
                        var name = new string(' ', 50);
                        var tele = new string(' ', 20);
                        var empl = new string(' ', 20);
                        var mobile = new string(' ', 20);
                        var email = new string(' ', 70);
                        double titleId = 0;
                        var company = new string(' ', 50);
                        var companyTitle = new string(' ', 50);
                        var customerId = new string(' ', 16);
                        var supplierId = new string(' ', 16);
                        var nameAd = new string(' ', 35);
                        var nameDe = new string(' ', 35);
                        var deliveryAd = new string(' ', 35);
                        var zip = new string(' ', 12);
                        var city = new string(' ', 24);
                        var country = new string(' ', 24);

                        error = Api.AdkGetDouble(dataKontakt, 0, ref id);
                        error = Api.AdkGetStr(dataKontakt, 2, ref name, 50);
                        error = Api.AdkGetStr(dataKontakt, 6, ref tele, 20);
                        error = Api.AdkGetStr(dataKontakt, 7, ref empl, 20);
                        error = Api.AdkGetStr(dataKontakt, 8, ref mobile, 20);
                        error = Api.AdkGetStr(dataKontakt, 9, ref email, 70);
                        error = Api.AdkGetDouble(dataKontakt, 5, ref titleId);
                        error = Api.AdkGetStr(dataKontakt, 10, ref company, 50);
                        error = Api.AdkGetStr(dataKontakt, 3, ref customerId, 16);
                        error = Api.AdkGetStr(dataKontakt, 4, ref supplierId, 16);
                        error = Api.AdkGetStr(dataKontakt, 11, ref nameAd, 35);
                        error = Api.AdkGetStr(dataKontakt, 12, ref nameDe, 35);
                        error = Api.AdkGetStr(dataKontakt, 13, ref deliveryAd, 35);
                        error = Api.AdkGetStr(dataKontakt, 14, ref zip, 12);
                        error = Api.AdkGetStr(dataKontakt, 15, ref city, 24);
                        error = Api.AdkGetStr(dataKontakt, 17, ref country, 24);

                        // The person's title id is written into field 0 of dataOrg, and AdkFind
                        // searches for it. Field 1 of the found record supplies the title, but
                        // only when AdkFind does not return 115.
                        error = Api.AdkSetDouble(dataOrg, 0, titleId);
                        error = Api.AdkFind(dataOrg);
                        if (error.lRc != 115)
                        {
                            error = Api.AdkGetStr(dataOrg, 1, ref companyTitle, 50);
                        }

                        // The double id is turned into text by string concatenation, so a stored
                        // 12 gives "contact12".
                        var contact = ContactFactory.CreatePersonContact(this, "contact" + id);
                        contact.Name = name;
                        // Company and title are set only when their strings are non-empty;
                        // otherwise the factory's defaults stay in place.
                        if (!String.IsNullOrEmpty(company))
                            contact.Company = company;
                        if (!String.IsNullOrEmpty(companyTitle))
                            contact.Title = companyTitle;

                        if (!String.IsNullOrEmpty(tele))
                            contact.Items.Add(new Phone(tele, ContactItem.FlagTypes.Telephone));
                        if (!String.IsNullOrEmpty(empl))
                            contact.Items.Add(new Phone(empl, ContactItem.FlagTypes.Private));
                        if (!String.IsNullOrEmpty(mobile))
                            contact.Items.Add(new PhoneMobile(mobile, ContactItem.FlagTypes.None));
                        if (!String.IsNullOrEmpty(email))
                            contact.Items.Add(new Email(email, ContactItem.FlagTypes.Private));

                        if (!String.IsNullOrEmpty(nameAd))
                        {
                            var address = new StringBuilder();
                            address.AppendLine(nameAd);
                            if (!String.IsNullOrEmpty(nameDe))
                                address.AppendLine(nameDe);
                            if (!String.IsNullOrEmpty(zip))
                                address.AppendLine(String.Format("{0} {1}", zip, city));
                            if (String.IsNullOrEmpty(zip) && !String.IsNullOrEmpty(city))
                                address.AppendLine(city);
                            if (!String.IsNullOrEmpty(country))
                                address.AppendLine(country);

                            contact.Items.Add(new Address(address.ToString(), ContactItem.FlagTypes.Private));
                        }
                        // Field 13 starts a second address, laid out like the delivery address of
                        // customers and suppliers. The country comes from field 17.
                        if (!String.IsNullOrEmpty(deliveryAd))
                        {
                            var address = new StringBuilder();
                            address.AppendLine(deliveryAd);
                            if (!String.IsNullOrEmpty(zip))
                                address.AppendLine(String.Format("{0} {1}", zip, city));
                            if (String.IsNullOrEmpty(zip) && !String.IsNullOrEmpty(city))
                                address.AppendLine(city);
                            if (!String.IsNullOrEmpty(country))
                                address.AppendLine(country);

                            contact.Items.Add(new Address(address.ToString(), ContactItem.FlagTypes.Private));
                        }

                        // TryGetValue sets com to null when the key is absent, and the second
                        // lookup overwrites com, so each null check tests only its own lookup. A
                        // person that names both a customer and a supplier is added under both.
                        // The cast assumes company contacts from CreateCompanyContact implement
                        // IGroupContact. The person is also added to the top-level set in either
                        // case.
                        IContact com;
                        customers.TryGetValue(customerId, out com);

                        if (com != null)
                            ((IGroupContact)com).SubContacts.Add(contact);

                        suppliers.TryGetValue(supplierId, out com);

                        if (com != null)
                            ((IGroupContact)com).SubContacts.Add(contact);

                        contacts.Add(contact);
                    } while (Api.AdkNext(dataKontakt).lRc != 79);
                }
                // Both person handles are deleted before AdkClose ends the session that all three
                // passes shared.
                error = Api.AdkDelete(dataKontakt);
                error = Api.AdkDelete(dataOrg);
            }

            #endregion

            Api.AdkClose();
            return contacts;
        }

        /// <summary>
        /// Is used once and only once is RalneRo has launched, it´s used to initialize the data for the plugin. 
        /// Such as setting the license application key.
        /// </summary>
        /// <returns></returns>
        public override void Initialize()
        {
            // The license key is derived from the assembly's own GUID string, and this is done
            // once, at host start, before any other plugin work.
            Licensing.SetApplicationKey(Common.AssemblyGuidString());
        }

        /// <summary>
        /// Called when the plugin is supposed to save the settings
        /// </summary>
        /// <returns></returns>
        public override void SaveSettings()
        {
            // Persists the current settings, including PathSystem and PathFtg, which the next
            // LoadCachedContacts reads.
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Called when the plugin is supposed to revert the settings to old values
        /// </summary>
        /// <returns></returns>
        public override void ReloadSettings()
        {
            // Discards unsaved changes by reloading the last saved values, so paths edited but not
            // saved revert.
            Properties.Settings.Default.Reload();
        }

        /// <summary>
        /// Return the setting form for the plugin, if there shouldn´t be one return null.
        /// </summary>
        /// <returns></returns>
        public override Control GetSettingsForm()
        {
            // A new form instance is created on every call; it edits the same Settings.Default
            // that SaveSettings and ReloadSettings act on.
            return new SettingsForm();
        }

        /// <summary>
        /// Dispose the objects the plugin is using, don´t forget to close file and db connections.
        /// </summary>
        public override void Dispose()
        {
        }
    }

}
