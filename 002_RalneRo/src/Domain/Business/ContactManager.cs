using System.Collections.Generic;
using System.Linq;
using RalneRo.API.Classes.ContactItems;
using RalneRo.API.Interfaces;
using RalneRo.API.Util;
using RalneRo.Domain.Model;

namespace RalneRo.Domain.Business
{
    /// <summary>
    /// Singleton that puts the contacts of the loaded data-source plugins into contact containers:
    /// one for each contact, a group's sub contacts becoming its sub containers. The plugins cache
    /// their contacts, so the containers are built anew on each call.
    /// </summary>
    public class ContactManager
    {
        private static ContactManager _instance;

        private ContactManager()
        {
        }

        public static ContactManager Instance
        {
            get { return _instance ?? (_instance = new ContactManager()); }
        }

        public IList<ContactContainer> GetContactContainers()
        {
            var containers = new List<ContactContainer>();
            foreach (var plugin in PluginManager.Instance.DataSourcePlugins)
            {
                var contacts = plugin.LoadCachedContacts();
                if (contacts == null)
                    continue;
                foreach (var contact in contacts)
                    containers.Add(CreateContainer(contact));
            }
            return containers;
        }

        private static ContactContainer CreateContainer(IContact contact)
        {
            var container = new ContactContainer();
            container.Contacts.Add(contact);
            var group = contact as IGroupContact;
            if (group != null)
                foreach (var subContact in group.SubContacts)
                    container.SubContactContainers.Add(CreateContainer(subContact));
            return container;
        }

        /// <summary>
        /// The containers (sub containers included) holding a phone item equal to the number; the
        /// first matching item's value becomes the formatted number.
        /// </summary>
        public ISet<ContactContainer> GetContactsFromNumber(string number, ref string formattedNumber)
        {
            var found = new HashSet<ContactContainer>();
            var seen = new HashSet<IContact>();
            var pending = new Queue<ContactContainer>(GetContactContainers());
            while (pending.Count > 0)
            {
                var container = pending.Dequeue();
                foreach (var sub in container.SubContactContainers)
                    pending.Enqueue(sub);
                // A contact listed both on its own and in a group is matched once.
                if (!seen.Add(container.Contacts.First()))
                    continue;
                foreach (var item in container.Items)
                {
                    if (item is Phone && PhoneNumberUtil.EqualPhoneNumbers(item.Value, number))
                    {
                        found.Add(container);
                        if (formattedNumber == null)
                            formattedNumber = item.Value;
                        break;
                    }
                }
            }
            return found;
        }
    }
}
