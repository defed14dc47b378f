// Stands in for the GData client library's Google.GData.Extensions and Google.GData.Contacts
// parts (no longer served): the gd:* and gContact:* elements of a contact entry.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Google.GData.Client;

namespace Google.GData.Extensions
{
    /// <summary>An element typed by its rel attribute (".../g/2005#home", "#work", "#mobile" ...).</summary>
    public abstract class TypedElement
    {
        internal TypedElement(XElement element)
        {
            Attributes = element.Attributes().ToDictionary(a => a.Name.LocalName, a => (object)a.Value);
        }

        public Dictionary<string, object> Attributes { get; private set; }

        public bool Home { get { return Rel == Ns.Gd.NamespaceName + "#home"; } }
        public bool Work { get { return Rel == Ns.Gd.NamespaceName + "#work"; } }
        public bool Primary { get { return Attributes.ContainsKey("primary") && (string)Attributes["primary"] == "true"; } }

        private string Rel { get { return Attributes.ContainsKey("rel") ? (string)Attributes["rel"] : null; } }
    }

    public class PhoneNumber : TypedElement
    {
        internal PhoneNumber(XElement element) : base(element)
        {
            Value = element.Value;
        }

        public string Value { get; private set; }
    }

    public class EMail : TypedElement
    {
        internal EMail(XElement element) : base(element)
        {
            Address = (string)element.Attribute("address");
        }

        public string Address { get; private set; }
    }

    public class StructuredPostalAddress
    {
        internal StructuredPostalAddress(XElement element)
        {
            FormattedAddress = (string)element.Element(Ns.Gd + "formattedAddress");
        }

        /// <summary>The address lines, separated by "\n".</summary>
        public string FormattedAddress { get; private set; }
    }

    public class Organization
    {
        internal Organization(XElement element)
        {
            Name = (string)element.Element(Ns.Gd + "orgName");
            Title = (string)element.Element(Ns.Gd + "orgTitle");
        }

        public string Name { get; private set; }
        public string Title { get; private set; }
    }
}

namespace Google.GData.Contacts
{
    public class GroupMembership
    {
        internal GroupMembership(XElement element)
        {
            HRef = (string)element.Attribute("href");
        }

        /// <summary>The id of the group's entry in the group feed.</summary>
        public string HRef { get; private set; }
    }
}
