using System;
using System.Collections.Generic;
using System.Linq;
using RalneRo.API.Util;
using RalneRo.Domain.Business;

namespace RalneRo.Domain.Model
{
    /// <summary>
    /// A phone call. Its contact containers are looked up lazily from the normalised number.
    /// </summary>
    public class Call : GenericEntity<int>
    {
        ///<summary>
        /// Event that occurs if the status of the call has been changed
        ///</summary>
        public event EventHandler StatusChanged;

        private string _number;
        private ISet<ContactContainer> _contactContainers;
        private string _formattedNumber;
        /// <summary>
        /// A new call starts as Calling. This initial value does not raise StatusChanged.
        /// </summary>
        private CallStatus _callStatus = CallStatus.Calling;

        /// <summary>
        /// Loads the contact containers from the given number
        /// </summary>
        private void LoadContactContainers()
        {
            // The lookup may set the display number through the ref argument. If it leaves it
            // null, the normalised number is used. Containers assigned through the setter are kept.
            var contactContainers = ContactManager.Instance.GetContactsFromNumber(Number, ref _formattedNumber);
            if (_contactContainers == null)
                _contactContainers = contactContainers;
            if (_formattedNumber == null)
                _formattedNumber = Number;
        }

        /// <summary>
        /// The name of the main contact containers
        /// </summary>
        public string Name
        {
            get
            {
                if (MainContactContainer == null)
                    return null;
                return MainContactContainer.Name;
            }
        }

        /// <summary>
        /// Gets the company name of the main contact container, if the container is a contact
        /// </summary>
        public string CompanyName
        {
            get
            {
                if (MainContactContainer != null && MainContactContainer.ContactType == API.Classes.ContactType.Person)
                    return MainContactContainer.Company;
                return null;
            }
        }

        /// <summary>
        /// Gets the first contact container
        /// </summary>
        public ContactContainer MainContactContainer
        {
            get
            {
                // Returns the first container in the set's enumeration order. Which container that
                // is depends on the set's ordering.
                if (ContactContainers.Count > 0)
                {
                    var enumerator = ContactContainers.GetEnumerator();
                    enumerator.MoveNext();
                    return enumerator.Current;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the contactContainers
        /// </summary>
        /// <value>
        /// The contactContainers
        /// </value>
        public ISet<ContactContainer> ContactContainers
        {
            get
            {
                // Loaded on first read, so Number must be set before then. Assigning a set
                // replaces it without any lookup.
                if (_contactContainers == null)
                    LoadContactContainers();
                return _contactContainers;
            }
            set { _contactContainers = value; }
        }

        /// <summary>
        /// Gets or sets the number
        /// </summary>
        /// <value>
        /// The number
        /// </value>
        public string Number
        {
            get { return _number; }
            set
            {
                // The "00" test must come first, because such numbers also start with "0".
                // Examples: "0044 20" becomes "+44 20". With a default country code of 49,
                // "030123" becomes "+4930123". A null value throws.
                if (value.StartsWith("00"))
                    _number = "+" + value.Substring(2).Trim();
                else if (value.StartsWith("0") && PhoneUtil.DefaultCountryCode.HasValue)
                    _number = string.Format("+{0}{1}", Settings.Instance.DefaultCountryCode,
                                            value.Substring(1)).Trim();
                else _number = value.Trim();
            }
        }

        /// <summary>
        /// Gets the formated number
        /// </summary>
        /// <value>
        /// The formated number
        /// </value>
        public string FormattedNumber
        {
            get
            {
                // Loading the contacts also fills the formatted number.
                if (_formattedNumber == null)
                    LoadContactContainers();
                // Numbers in the default country are turned back to national form: with code 49,
                // "+4930123" becomes "030123". The result is stored, so this conversion happens
                // only once.
                if (_formattedNumber != null && PhoneUtil.DefaultCountryCode != null && _formattedNumber.StartsWith(string.Format("+{0}", PhoneUtil.DefaultCountryCode)))
                    _formattedNumber = string.Format("0{0}", _formattedNumber.Substring(PhoneUtil.DefaultCountryCode.ToString().Length + 1).Trim());
                return _formattedNumber;
            }
        }

        /// <summary>
        ///  Gets/sets the id associated with this call, used for checking status of asynchronous call.
        /// </summary>
        public string CallId { get; set; }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public CallType Type { get; set; }

        /// <summary>
        /// Gets or sets the call status.
        /// </summary>
        /// <value>
        /// The call status.
        /// </value>
        public CallStatus CallStatus
        {
            get { return _callStatus; }
            set
            {
                _callStatus = value;
                // Raised on every assignment, even when the status does not change.
                if (StatusChanged != null)
                    StatusChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Gets or sets the started.
        /// </summary>
        /// <value>The started.</value>
        public DateTime Started { get; set; }

        /// <summary>
        /// Gets or sets the finished.
        /// </summary>
        /// <value>The finished.</value>
        public DateTime Finished { get; set; }

        /// <summary>
        /// Gets the length.
        /// </summary>
        /// <value>The length.</value>
        public String Length
        {
            get
            {
                var diff = Finished - Started;

                // Null when Finished is not after Started, which includes a Finished that was
                // never set. A call of 65 seconds gives "00:01:05".
                return diff.TotalSeconds <= 0 ? null : diff.ToString();
            }
        }

        /// <summary>
        /// Gets the items.
        /// </summary>
        /// <value>The items.</value>
        public IList<API.Classes.ContactItems.ContactItem> Items
        {
            get
            {
                // Items from all containers are merged by hash code and keep the order in which
                // they first appear. A later duplicate's Flags are OR-ed into the item seen first,
                // which changes that shared item.
                Dictionary<int, API.Classes.ContactItems.ContactItem> set =
                    new Dictionary<int, API.Classes.ContactItems.ContactItem>();
                List<API.Classes.ContactItems.ContactItem> list =
                    new List<API.Classes.ContactItems.ContactItem>();
                foreach (var cc in ContactContainers)
                {
                    foreach (var item in cc.Items)
                    {
                        if (!set.ContainsKey(item.GetHashCode()))
                        {
                            set.Add(item.GetHashCode(), item);
                            list.Add(item);
                        }
                        else
                            set[item.GetHashCode()].Flags |= item.Flags;
                    }
                }
                return list;
            }
        }

        /// <summary>
        /// Gets the sub contact containers.
        /// </summary>
        /// <value>The sub contact containers.</value>
        public ISet<ContactContainer> SubContactContainers
        {
            get
            {
                // A new set is built on each read, holding the union of every container's
                // sub-containers.
                HashSet<ContactContainer> set =
                    new HashSet<ContactContainer>();
                foreach (var cc in ContactContainers)
                {
                    set.UnionWith(cc.SubContactContainers);
                }
                return set;
            }
        }
    }
}
