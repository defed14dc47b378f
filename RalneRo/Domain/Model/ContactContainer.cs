/*
 * Combines several IContact records into one contact view, computing every property afresh on each
 * read by walking Contacts. Name, Image and ContactType take the first suitable value in set
 * enumeration order, while Title, Division and Company join the distinct non-blank values with ",
 * ". Items merges the contacts' items by hash code and ORs the flags of matching items. Contacts
 * and SubContactContainers create an empty HashSet on first read.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using RalneRo.API.Classes;
using RalneRo.API.Classes.ContactItems;
using RalneRo.API.Interfaces;

namespace RalneRo.Domain.Model
{
    /// <summary>
    /// Gives a container that holds Contacts. There are 2 normal types:
    /// - Group
    /// - Duplicates (or multiple contacts that are NOT from the same provider)
    /// 
    /// Group: each ContactContainer has 1 Group Provider, and >= 0 Child Providers. 
    /// The Group provider saves the contact (not the child provider, that may NOT do anything additionally than copying the contact)
    /// 
    /// Duplicate: each ContactContainer has 0 Group Providers, and >= 2 Child Providers. 
    /// Each Child Provider saves the contact.
    /// </summary>
    public class ContactContainer : GenericEntity<int?>
    {
        /// <summary>
        /// Created lazily by the Contacts getter, so the property itself never yields null.
        /// </summary>
        private ISet<IContact> _contacts;

        /// <summary>
        /// group => null
        /// duplicates => internal use
        /// </summary>
        public ISet<IContact> Contacts
        {
            get { return _contacts ?? (_contacts = new HashSet<IContact>()); }
        }

        /// <summary>
        /// name, possible null
        /// </summary>
        public string Name
        {
            // Name wins over Company across all contacts, e.g. contacts {Name "", Company "B"} and
            // {Name "A"} give "A"; with no name or company, the value of the first item of the
            // first contact that has items is returned.
            get
            {
                string name = null;
                string companyName = null;

                foreach (IContact contact in Contacts)
                {
                    if (name == null && !string.IsNullOrEmpty(contact.Name))
                    {
                        name = contact.Name;
                    }
                    if (companyName == null && !string.IsNullOrEmpty(contact.Company))
                    {
                        companyName = contact.Company;
                    }
                }

                if (name != null)
                    return name;
                if (companyName != null)
                    return companyName;

                foreach (IContact contact in Contacts)
                {
                    if (contact.Items.Count > 0)
                    {
                        foreach (ContactItem contactItem in contact.Items)
                        {
                            return contactItem.Value;
                        }
                    }
                }
                
                return null;
            }
        }
        /// <summary>
        /// title, possible null
        /// </summary>
        public string Title
        {
            get
            {
                // Whitespace-only titles are skipped, and duplicates are removed by exact,
                // case-sensitive comparison of the untrimmed strings.
                ISet<string> titles = new HashSet<string>();
                foreach (IContact contact in Contacts)
                {
                    if (!string.IsNullOrEmpty(contact.Title) && contact.Title.Trim().Length > 0)
                    {
                        titles.Add(contact.Title);
                    }
                }

                if (titles.Count > 0)
                {
                    StringBuilder temp = new StringBuilder();
                    foreach (string title in titles)
                    {
                        temp.Append(title + ", ");
                    }
                    // Removes the trailing ", " left by the loop, e.g. {"Dr", "Prof"} builds "Dr,
                    // Prof, " and returns "Dr, Prof"; the order follows set enumeration.
                    temp.Length -= 2;
                    return temp.ToString();
                }
                return null;
            }
        }
        /// <summary>
        /// division, possible null
        /// </summary>
        public string Division
        {
            get
            {
                // Same rule as Title: non-blank distinct values joined with ", ", or null when
                // none.
                ISet<string> divisions = new HashSet<string>();
                foreach (IContact contact in Contacts)
                {
                    if (!string.IsNullOrEmpty(contact.Division) && contact.Division.Trim().Length > 0)
                    {
                        divisions.Add(contact.Division);
                    }
                }

                if (divisions.Count > 0)
                {
                    StringBuilder temp = new StringBuilder();
                    foreach (string division in divisions)
                    {
                        temp.Append(division + ", ");
                    }
                    temp.Length -= 2;
                    return temp.ToString();
                }
                return null;
            }
        }
        /// <summary>
        /// company, possible null
        /// </summary>
        public string Company
        {
            get
            {
                // Same rule as Title, applied to each contact's Company.
                ISet<string> companies = new HashSet<string>();
                foreach (IContact contact in Contacts)
                {
                    if (!string.IsNullOrEmpty(contact.Company) && contact.Company.Trim().Length > 0)
                    {
                        companies.Add(contact.Company);
                    }
                }

                if (companies.Count > 0)
                {
                    StringBuilder temp = new StringBuilder();
                    foreach (string company in companies)
                    {
                        temp.Append(company + ", ");
                    }
                    temp.Length -= 2;
                    return temp.ToString();
                }
                return null;
            }
        }
        /// <summary>
        /// image, possible null
        /// </summary>
        public Image Image
        {
            // First non-null image in enumeration order; images are never combined.
            get
            {
                foreach (IContact contact in Contacts)
                {
                    if (contact.Image != null)
                        return contact.Image;
                }
                return null;
            }
        }
        /// <summary>
        /// single type
        /// </summary>
        public ContactType ContactType
        {
            // Only the first enumerated contact is consulted; an empty set gives the enum's
            // default value.
            get
            {
                foreach (IContact contact in Contacts)
                {
                    return contact.ContactType;
                }
                return default(ContactType);
            }
        }
        /// <summary>
        /// all disctinct items in all provider contacts
        /// </summary>
        public IList<ContactItem> Items
        {
            get
            {
                // find distinct items
                Dictionary<int, ContactItem> items = new Dictionary<int, ContactItem>(); // use hashcode, not hashset: for flags.
                // Keeps the surviving items in first-seen order, while the dictionary only serves
                // the lookups.
                List<ContactItem> newitems = new List<ContactItem>();

                foreach (IContact contact in Contacts)
                {
                    foreach (ContactItem item in contact.Items)
                    {
                        if (items.ContainsKey(item.GetHashCode()))
                        {
                            items[item.GetHashCode()].Flags |= item.Flags;
                        }
                        else
                        {
                            items.Add(item.GetHashCode(), item);
                            newitems.Add(item);
                        }
                    }
                }

                return newitems;
            }
        }

        private ISet<ContactContainer> _subContactContainers;

        /// <summary>
        /// list of subcontacts, if used
        /// </summary>
        public ISet<ContactContainer> SubContactContainers
        {
            // Created empty on first read, like Contacts; nothing in this class fills it.
            get { return _subContactContainers ?? (_subContactContainers = new HashSet<ContactContainer>()); }
        }
    }
}
