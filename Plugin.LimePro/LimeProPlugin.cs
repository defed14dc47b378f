/*
 * Exposes a Lime Pro CRM database as a contact source for the host application. Initialize points
 * the basicData and basicMeta service endpoints in the running program's exe.config at the
 * configured SystemUrl. LoadCachedContacts queries company and person records. It turns companies
 * into group contacts keyed "client-{id}" and persons into person contacts keyed "contact-{id}",
 * and nests each person under the company whose id matches its company reference. GetMenuCommands
 * then uses the contactid or clientid property stored during loading to open the record in the
 * Lime client through a limecrm: link.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using System.Configuration;
using System.Reflection;
using System.Xml.Linq;
using RalneRo.API.Util.Factories;
using Nordalix.DataAccess;
using RalneRo.API.Classes.ContactItems;
using RalneRo.API.Classes;
using RalneRo.API.Interfaces;
using RalneRo.API.Util;
using Plugin.LimePro.Model;
using Plugin.LimePro.Utils;
using NLog;


namespace Plugin.LimePro
{
    [PluginAttributes("limepro", "Lime Pro", "0.9")]
    public class LimeProPlugin : DataSourcePlugin
    {
        private Logger logger = LogManager.GetCurrentClassLogger();

        #region Public Functions

        /// <summary>
        /// Perform any necessary actions needed when you load your plugin
        /// </summary>
        public override void Initialize()
        {
            // The config file name comes from the entry assembly: an entry assembly named Host
            // gives Host.exe.config, which is loaded and later saved relative to the current
            // working directory.
            var currentAssemblyName = Assembly.GetEntryAssembly().GetName();

            // Set only when at least one matching endpoint address differs, so the file is
            // rewritten only when something changed.
            bool updateNeeded = false; // exe.config file needs update

            var configuration = new XElementUtil(XElement.Load(string.Format("{0}.exe.config", currentAssemblyName.Name)));
            // The XPath //endpoint matches endpoint elements at any depth, whichever section holds
            // them.
            List<XElement> endPoints = configuration.GetElements("//endpoint");

            logger.Trace("Settings.Default.SystemUrl={0}", Plugin.LimePro.Properties.Settings.Default.SystemUrl);

            foreach (var e in endPoints)
            {
                // Errors are caught per endpoint, so one bad element is logged and the loop goes
                // on with the rest.
                try
                {
                    var nameAttribute = e.Attribute("name");

                    // Only endpoints named basicData or basicMeta are redirected; every other
                    // endpoint keeps its address.
                    if (nameAttribute != null && (nameAttribute.Value == "basicData" ||
                        nameAttribute.Value == "basicMeta"))
                    {
                        logger.Trace("e.Attribute(\"name\")= {0}", nameAttribute.Value);
                        var endPoint = e.Attribute("address");
                        // An endpoint without an address attribute is left alone; no attribute is
                        // added.
                        if (endPoint != null)
                            if (endPoint.Value != Plugin.LimePro.Properties.Settings.Default.SystemUrl)
                            {
                                logger.Trace("e.Attribute(\"address\")= {0}", endPoint.Value);
                                updateNeeded = true;

                                var address = e.Attribute("address");
                                if (address != null)
                                    address.SetValue(String.Format("{0}",
                                                                   Plugin.LimePro.Properties.Settings.Default.
                                                                       SystemUrl));
                            }
                    }
                }
                catch (Exception exception)
                {
                    logger.ErrorException("Error: ", exception);
                }
            }

            if (updateNeeded)
            {
                logger.Trace("Endpoint has been changed, saving {0}.exe.config", currentAssemblyName.Name);
                // Writes the modified XML back over the same file it was loaded from.
                configuration.Save(string.Format("{0}.exe.config", currentAssemblyName.Name));
                logger.Trace("Refresh section: clients");
                // Refreshing system.serviceModel makes later reads through ConfigurationManager
                // see the saved addresses instead of the values cached when the program started.
                ConfigurationManager.RefreshSection("system.serviceModel");
            }
        }

        /// <summary>
        /// Save any user or system defined settings
        /// </summary>
        public override void SaveSettings()
        {
            Plugin.LimePro.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Restore any user or system defined settings
        /// </summary>
        public override void ReloadSettings()
        {
            Plugin.LimePro.Properties.Settings.Default.Reload();
        }

        /// <summary>
        /// Perform all actions needed to clean up your plugin before unloading
        /// </summary>
        public override void Dispose()
        {
        }

        /// <summary>
        /// Returns the settings form for this plugin
        /// </summary>
        /// <returns>The forms</returns>

        public override Control GetSettingsForm()
        {
            // A new form instance is created on every call.
            SettingForm form = new SettingForm();
            return form;
        }

        /// <summary>
        /// Load contacts from source
        /// </summary>
        /// <returns>A enumerable set of contacts</returns>
        public override ISet<IContact> LoadCachedContacts()
        {
            // Only data is returned; the two dictionaries exist for lookups during this call.
            HashSet<IContact> data = new HashSet<IContact>();
            Dictionary<string, IContact> contactList = new Dictionary<string, IContact>();
            Dictionary<string, IContact> clientList = new Dictionary<string, IContact>();

            try
            {
                List<Contact> contacts = new List<Contact>();
                List<Client> clients = new List<Client>();

                // Both queries run before any contact objects are built, so a query failure leaves
                // data empty.
                LoadContacts(contacts);
                LoadClients(clients);
                // Clients must be built before contacts, because CreateContactData looks up each
                // person's company in clientList, which is filled here.
                CreateClientData(clients, clientList, data);
                CreateContactData(contacts, clientList, contactList, data);
            }
            catch (Exception exception)
            {
                // Any failure is logged and swallowed. Whatever was already added to data is still
                // returned, so a partial set is possible.
                logger.ErrorException("Error: ", exception);
            }

            return data;
        }

        private void CreateContactData(IEnumerable<Contact> contacts, IDictionary<string, IContact> clientList, IDictionary<string, IContact> contactList, HashSet<IContact> data)
        {
            foreach (var contact in contacts)
            {
                // The id "contact-{Id}" matches the key used for contactList below; person 17
                // becomes contact-17.
                IPersonContact tmpContact = ContactFactory.CreatePersonContact(this, string.Format("contact-{0}", contact.Id));
                tmpContact.Name = contact.Name;
                tmpContact.Title = contact.Title;
                tmpContact.Company = contact.Company;

                // An int always formats to non-empty text, so these three properties are always
                // added. ParId is not set by LoadContacts, so it is stored as 0.
                if (!string.IsNullOrEmpty(contact.ClientIdRel.ToString(CultureInfo.InvariantCulture)))
                    tmpContact.CustomProperties.Add("ClientIdRel", contact.ClientIdRel.ToString(CultureInfo.InvariantCulture));
                if (!string.IsNullOrEmpty(contact.Id.ToString(CultureInfo.InvariantCulture)))
                    tmpContact.CustomProperties.Add("contactid", contact.Id.ToString(CultureInfo.InvariantCulture));
                if (!string.IsNullOrEmpty(contact.ParId.ToString(CultureInfo.InvariantCulture)))
                    tmpContact.CustomProperties.Add("ParId", contact.ParId.ToString(CultureInfo.InvariantCulture));

                #region adding Custome fields

                // Null or empty values are stored as empty strings, so these keys are always
                // present. Notes is not filled by LoadContacts and so comes out empty.
                tmpContact.CustomProperties.Add("Name", string.IsNullOrEmpty(contact.Name) ? "" : contact.Name);
                tmpContact.CustomProperties.Add("Email", string.IsNullOrEmpty(contact.Email) ? "" : contact.Email);
                tmpContact.CustomProperties.Add("Title", string.IsNullOrEmpty(contact.Title) ? "" : contact.Title);
                tmpContact.CustomProperties.Add("Notes", string.IsNullOrEmpty(contact.Notes) ? "" : contact.Notes);
                tmpContact.CustomProperties.Add("PhoneNumber", string.IsNullOrEmpty(contact.PhoneNumber) ? "" : contact.PhoneNumber);
                tmpContact.CustomProperties.Add("MobileNumber", string.IsNullOrEmpty(contact.CellPhoneNumber) ? "" : contact.CellPhoneNumber);

                #endregion                

                // Landline and mobile each become a Phone item with no flags, but only when
                // present.
                if (!string.IsNullOrEmpty(contact.PhoneNumber))
                    tmpContact.Items.Add(new Phone(contact.PhoneNumber, ContactItem.FlagTypes.None));

                if (!string.IsNullOrEmpty(contact.CellPhoneNumber))
                    tmpContact.Items.Add(new Phone(contact.CellPhoneNumber, ContactItem.FlagTypes.None));

                IContact tmpClientContact;

                // With ClientIdRel 42 the lookup finds the group contact built for company 42. A
                // person whose company field was empty keeps ClientIdRel 0 and looks up client-0.
                clientList.TryGetValue("client-" + contact.ClientIdRel.ToString(CultureInfo.InvariantCulture), out tmpClientContact);

                // The cast holds because every value in clientList was created by
                // CreateCompanyContact in CreateClientData.
                if (tmpClientContact != null)
                    ((IGroupContact)tmpClientContact).SubContacts.Add(tmpContact);

                // A repeated person id makes Add throw, which ends the whole load in
                // LoadCachedContacts' catch.
                contactList.Add("contact-" + contact.Id.ToString(CultureInfo.InvariantCulture), tmpContact);
                data.Add(tmpContact);
            }
        }

        private void CreateClientData(IEnumerable<Client> clients, IDictionary<string, IContact> clientList, HashSet<IContact> data)
        {
            foreach (Client client in clients)
            {
                // The id "client-{Id}" matches the clientList key added below, which persons find
                // through their ClientIdRel.
                IGroupContact tmpContact = ContactFactory.CreateCompanyContact(this, string.Format("client-{0}", client.Id));
                tmpContact.Name = client.Name;
                // The www value is stored twice, under both Url and WebPage.
                if (!string.IsNullOrEmpty(client.WebPage))
                    tmpContact.CustomProperties.Add("Url", client.WebPage);

                #region adding Custome fields

                if (!string.IsNullOrEmpty(client.Address))
                    tmpContact.CustomProperties.Add("Address", client.Address);

                if (!string.IsNullOrEmpty(client.ZipCode))
                    tmpContact.CustomProperties.Add("ZipCode", client.ZipCode);

                if (!string.IsNullOrEmpty(client.FaxNumber))
                    tmpContact.CustomProperties.Add("FaxNumber", client.FaxNumber);

                if (!string.IsNullOrEmpty(client.WebPage))
                    tmpContact.CustomProperties.Add("WebPage", client.WebPage);

                #endregion

                // clientid is always added, and GetMenuCommands relies on it when building the
                // company link.
                if (!string.IsNullOrEmpty(client.Id.ToString(CultureInfo.InvariantCulture)))
                    tmpContact.CustomProperties.Add("clientid", client.Id.ToString(CultureInfo.InvariantCulture));

                if (!string.IsNullOrEmpty(client.PhoneNumber))
                    tmpContact.Items.Add(new Phone(client.PhoneNumber, ContactItem.FlagTypes.None));

                // A repeated company id makes Add throw, ending the load in LoadCachedContacts'
                // catch.
                clientList.Add("client-" + client.Id.ToString(CultureInfo.InvariantCulture), tmpContact);
                data.Add(tmpContact);
            }
        }

        private void LoadClients(List<Client> clients)
        {
            // Only the listed fields are requested. Address, ZipCode and City are taken from the
            // postal fields.
            Query query = new Query(TableLabel.Company.ToString());
            query.Fields.Add("name");
            query.Fields.Add("postaladdress1");
            query.Fields.Add("postalzipcode");
            query.Fields.Add("postalcity");
            query.Fields.Add("visitingaddress1");
            query.Fields.Add("visitingzipcode");
            query.Fields.Add("visitingcity");
            query.Fields.Add("telefax");
            query.Fields.Add("phone");
            query.Fields.Add("www");
            Records companies = query.Execute();

            clients.AddRange(from company in companies
                             select new Client
                             {
                                 // Id is the record's own id. The other properties use each
                                 // field's Text.
                                 Id = company.Id,
                                 Name = company.Fields["name"].Text,
                                 Address = company.Fields["postaladdress1"].Text,
                                 ZipCode = company.Fields["postalzipcode"].Text,
                                 City = company.Fields["postalcity"].Text,
                                 FaxNumber = company.Fields["telefax"].Text,
                                 PhoneNumber = company.Fields["phone"].Text,
                                 WebPage = company.Fields["www"].Text
                             });
        }

        private void LoadContacts(List<Contact> contacts)
        {
            Query query = new Query(TableLabel.Person.ToString());
            query.Fields.Add("name");
            query.Fields.Add("phone");
            query.Fields.Add("mobilephone");
            query.Fields.Add("company");
            query.Fields.Add("email");
            query.Fields.Add("position");
            Records persons = query.Execute();

            foreach (Record person in persons)
            {
                var contact = new Contact
                {
                    Id = person.Id,
                    Name = person.Fields["name"].Text,
                    Email = person.Fields["email"].Text,
                    CellPhoneNumber = person.Fields["mobilephone"].Text,
                    PhoneNumber = person.Fields["phone"].Text,
                    Title = person.Fields["position"].Text,
                    Company = person.Fields["company"].Text
                };
                // Company takes the field's Text, while its Value is parsed as the related company
                // id. An empty Value leaves ClientIdRel at 0, and a non-numeric one makes
                // int.Parse throw, which LoadCachedContacts catches.
                if (!string.IsNullOrEmpty(person.Fields["company"].Value))
                {
                    contact.ClientIdRel = int.Parse(person.Fields["company"].Value);
                }
                contacts.Add(contact);
            }
        }

        /// <summary>
        /// Returns the menu commands for the specified contact, or null.
        /// </summary>
        /// <param name="contact">The contact to return menu commands for.</param>
        public override MenuCommand[] GetMenuCommands(IContact contact)
        {
            // A null contact gets no commands and returns null rather than an empty array.
            if (null == contact)
            {
                return null;
            }

            // Contacts owned by other data source plugins get no commands from this one.
            if (contact.PluginId != this.ID)
            {
                return null;
            }

            var data = new List<MenuCommand>();

            // Only person contacts carry contactid, so its presence decides between the person and
            // the company command.
            if (contact.CustomProperties.ContainsKey("contactid"))
            {
                data.Add(new MenuCommand("Öppna kontakt i Lime Pro", () =>
                {
                    // Builds a link such as limecrm:person.db.srv?17 from the Databas and Server
                    // settings. Settings and the contact property are read when the command runs,
                    // not when it is built.
                    DesktopUtil.Open(string.Format("limecrm:{0}.{1}.{2}?{3}", "person",
Plugin.LimePro.Properties.Settings.Default.Databas,
Plugin.LimePro.Properties.Settings.Default.Server,
contact.CustomProperties["contactid"]));
                }
                                ));
            }
            else
            {
                // Company contacts always have clientid, added by CreateClientData.
                data.Add(new MenuCommand("Öppna företag i Lime Pro", () =>
                {
                    DesktopUtil.Open(string.Format("limecrm:{0}.{1}.{2}?{3}", "company",
Plugin.LimePro.Properties.Settings.Default.Databas,
Plugin.LimePro.Properties.Settings.Default.Server,
contact.CustomProperties["clientid"]));
                }
                               ));
            }
            // A contact of this plugin always gets exactly one command.
            return data.ToArray();
        }
        #endregion
    }
}
