using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RalneRo.API.Classes;
using RalneRo.API.Classes.ContactItems;
using RalneRo.API.Interfaces;
using RalneRo.API.Util;
using RalneRo.Domain.Model;

namespace RalneRo.Domain.Business
{
    /// <summary>
    /// Singleton that puts the contacts of the loaded data-source plugins into contact containers:
    /// one for each contact, a group's sub contacts becoming its sub containers. Each plugin's
    /// contacts are kept by their unique id, and what a later load returns replaces or adds to
    /// them: a plugin may return only the contacts changed since its first load.
    /// </summary>
    public class ContactManager
    {
        private static ContactManager _instance;
        private Dictionary<DataSourcePlugin, Dictionary<string, IContact>> _contacts = new Dictionary<DataSourcePlugin, Dictionary<string, IContact>>();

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
            var kept = new Dictionary<DataSourcePlugin, Dictionary<string, IContact>>();
            foreach (var plugin in PluginManager.Instance.DataSourcePlugins)
            {
                Dictionary<string, IContact> known;
                if (!_contacts.TryGetValue(plugin, out known))
                    known = new Dictionary<string, IContact>();
                kept[plugin] = known;
                // Without the caller's synchronization context: Mono's web requests post their
                // completions to it, and a plugin's web-service call made on the UI thread would
                // wait for that blocked thread until it times out.
                var context = SynchronizationContext.Current;
                SynchronizationContext.SetSynchronizationContext(null);
                ISet<IContact> contacts;
                try
                {
                    contacts = plugin.LoadCachedContacts();
                }
                finally
                {
                    SynchronizationContext.SetSynchronizationContext(context);
                }
                if (contacts != null)
                    foreach (var contact in contacts)
                        known[contact.PluginContactId] = contact;
                foreach (var contact in known.Values)
                    containers.Add(CreateContainer(contact));
            }
            _contacts = kept;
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
