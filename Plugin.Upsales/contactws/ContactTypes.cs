/*
 * Follows the same contract pattern as the client proxy, for contacts. There are request and
 * response wrappers per operation, plain data classes written as unqualified child elements in the
 * service's namespace, and empty classes that name the faults. Create, read, update and delete
 * each take or return one contact or its id. Listing covers categories and custom fields.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace Plugin.Upsales.contactws {
    /// <summary>
    /// This is redeclared in this namespace: it matches the client proxy's request in XML but is a
    /// distinct .NET type.
    /// </summary>
    [MessageContractAttribute(WrapperName="getCustomFieldList", WrapperNamespace="http://wsapi.upsales.com/", IsWrapped=true)]
    public class getCustomFieldListRequest {
    }

    [MessageContractAttribute(WrapperName="getCustomFieldListResponse", WrapperNamespace="http://wsapi.upsales.com/", IsWrapped=true)]
    public class getCustomFieldListResponse {
        [MessageBodyMemberAttribute(Namespace="http://wsapi.upsales.com/", Order=0)]
        [XmlElementAttribute("customfield", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public customField[] customfield;
    }

    [MessageContractAttribute(WrapperName="updateContact", WrapperNamespace="http://wsapi.upsales.com/", IsWrapped=true)]
    public class updateContactRequest {
        /// <summary>
        /// The whole contact goes out. Null strings are omitted, but id, active and client are
        /// value types and are always written.
        /// </summary>
        [MessageBodyMemberAttribute(Namespace="http://wsapi.upsales.com/", Order=0)]
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public contact contact;
    }

    /// <summary>
    /// The response is empty, so there is nothing to read back.
    /// </summary>
    [MessageContractAttribute(WrapperName="updateContactResponse", WrapperNamespace="http://wsapi.upsales.com/", IsWrapped=true)]
    public class updateContactResponse {
    }

    [MessageContractAttribute(WrapperName="deleteContact", WrapperNamespace="http://wsapi.upsales.com/", IsWrapped=true)]
    public class deleteContactRequest {
        [MessageBodyMemberAttribute(Namespace="http://wsapi.upsales.com/", Order=0)]
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int contactId;
    }

    [MessageContractAttribute(WrapperName="deleteContactResponse", WrapperNamespace="http://wsapi.upsales.com/", IsWrapped=true)]
    public class deleteContactResponse {
    }

    [MessageContractAttribute(WrapperName="getContactCategoryList", WrapperNamespace="http://wsapi.upsales.com/", IsWrapped=true)]
    public class getContactCategoryListRequest {
    }

    [MessageContractAttribute(WrapperName="getContactCategoryListResponse", WrapperNamespace="http://wsapi.upsales.com/", IsWrapped=true)]
    public class getContactCategoryListResponse {
        /// <summary>
        /// Each category is a repeated contactcategory element directly under the wrapper, with no
        /// enclosing list element.
        /// </summary>
        [MessageBodyMemberAttribute(Namespace="http://wsapi.upsales.com/", Order=0)]
        [XmlElementAttribute("contactcategory", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public contactCategory[] contactcategory;
    }

    [MessageContractAttribute(WrapperName="getContact", WrapperNamespace="http://wsapi.upsales.com/", IsWrapped=true)]
    public class getContactRequest {
        [MessageBodyMemberAttribute(Namespace="http://wsapi.upsales.com/", Order=0)]
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int contactId;
    }

    [MessageContractAttribute(WrapperName="getContactResponse", WrapperNamespace="http://wsapi.upsales.com/", IsWrapped=true)]
    public class getContactResponse {
        /// <summary>
        /// The @ escapes the keyword, and the element name stays return.
        /// </summary>
        [MessageBodyMemberAttribute(Namespace="http://wsapi.upsales.com/", Order=0)]
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public contact @return;
    }

    /// <summary>
    /// Same body as updateContactRequest, so only the wrapper name makes this a create.
    /// </summary>
    [MessageContractAttribute(WrapperName="newContact", WrapperNamespace="http://wsapi.upsales.com/", IsWrapped=true)]
    public class newContactRequest {
        [MessageBodyMemberAttribute(Namespace="http://wsapi.upsales.com/", Order=0)]
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public contact contact;
    }

    [MessageContractAttribute(WrapperName="newContactResponse", WrapperNamespace="http://wsapi.upsales.com/", IsWrapped=true)]
    public class newContactResponse {
        /// <summary>
        /// Holds the single integer the service returns for a new contact.
        /// </summary>
        [MessageBodyMemberAttribute(Namespace="http://wsapi.upsales.com/", Order=0)]
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int @return;
    }

    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://wsapi.upsales.com/")]
    public class contact {
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int id;
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string name;
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string email;
        /// <summary>
        /// A bool is written as true or false and defaults to false, so a contact built without
        /// setting it goes out with active false.
        /// </summary>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public bool active;
        /// <summary>
        /// This is an integer, not a client object; it is always sent, as 0 when unset.
        /// </summary>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int client;
    }

    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://wsapi.upsales.com/")]
    public class contactFilter {
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public contactattribute attribute;
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public comparisonType comparisonType;
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string value;
    }

    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://wsapi.upsales.com/")]
    public class customField {
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int id;
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string alias;
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public datatype datatype;
    }

    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://wsapi.upsales.com/")]
    public class contactCategory {
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int id;
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string name;
    }

    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://wsapi.upsales.com/")]
    [DataContractAttribute(Namespace="http://wsapi.upsales.com/")] // Mono's client reads fault details with the DataContractSerializer
    public class AccessException {
    }

    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://wsapi.upsales.com/")]
    [DataContractAttribute(Namespace="http://wsapi.upsales.com/")] // Mono's client reads fault details with the DataContractSerializer
    public class ContactDoesNotExistException {
    }

    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://wsapi.upsales.com/")]
    [DataContractAttribute(Namespace="http://wsapi.upsales.com/")] // Mono's client reads fault details with the DataContractSerializer
    public class NoClientException {
    }
}
