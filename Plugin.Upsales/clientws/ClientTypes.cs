/*
 * Defines the messages and data shapes exchanged with the remote client web service. Each
 * operation has a request class and a response class, and the wrapper element of each names the
 * operation. Their fields are written as XML elements: every type sits in the service's namespace,
 * but Form Unqualified writes the child elements without it. Empty classes stand for the faults
 * the service returns. A call fills a request object, the proxy sends it, and the matching
 * response comes back.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace Plugin.Upsales.clientws {
    /// <summary>
    /// This request has no members, so the wrapper element goes out empty and the operation name
    /// alone makes the request.
    /// </summary>
    [MessageContractAttribute(WrapperName="getCustomFieldList", WrapperNamespace="http://wsapi.upsales.com/", IsWrapped=true)]
    public class getCustomFieldListRequest {
    }

    /// <summary>
    /// Naming XmlElement on an array writes each item as a repeated customfield element directly
    /// under the wrapper, with no enclosing list element. For example, three fields arrive as three
    /// sibling customfield elements.
    /// </summary>
    [MessageContractAttribute(WrapperName="getCustomFieldListResponse", WrapperNamespace="http://wsapi.upsales.com/", IsWrapped=true)]
    public class getCustomFieldListResponse {
        [MessageBodyMemberAttribute(Namespace="http://wsapi.upsales.com/", Order=0)]
        [XmlElementAttribute("customfield", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public customField[] customfield;
    }

    [MessageContractAttribute(WrapperName="getCategoryList", WrapperNamespace="http://wsapi.upsales.com/", IsWrapped=true)]
    public class getCategoryListRequest {
    }

    [MessageContractAttribute(WrapperName="getCategoryListResponse", WrapperNamespace="http://wsapi.upsales.com/", IsWrapped=true)]
    public class getCategoryListResponse {
        [MessageBodyMemberAttribute(Namespace="http://wsapi.upsales.com/", Order=0)]
        [XmlElementAttribute("clientcategory", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public clientCategory[] clientcategory;
    }

    /// <summary>
    /// Each filter becomes its own filter element, in array order; a null array sends none.
    /// </summary>
    [MessageContractAttribute(WrapperName="getClientList", WrapperNamespace="http://wsapi.upsales.com/", IsWrapped=true)]
    public class getClientListRequest {
        [MessageBodyMemberAttribute(Namespace="http://wsapi.upsales.com/", Order=0)]
        [XmlElementAttribute("filter", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public clientFilter[] filter;
    }

    [MessageContractAttribute(WrapperName="getClientListResponse", WrapperNamespace="http://wsapi.upsales.com/", IsWrapped=true)]
    public class getClientListResponse {
        [MessageBodyMemberAttribute(Namespace="http://wsapi.upsales.com/", Order=0)]
        [XmlElementAttribute("client", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public client[] client;
    }

    [MessageContractAttribute(WrapperName="getClient", WrapperNamespace="http://wsapi.upsales.com/", IsWrapped=true)]
    public class getClientRequest {
        /// <summary>
        /// A plain int is always written, so an unset id goes out as 0.
        /// </summary>
        [MessageBodyMemberAttribute(Namespace="http://wsapi.upsales.com/", Order=0)]
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int clientId;
    }

    [MessageContractAttribute(WrapperName="getClientResponse", WrapperNamespace="http://wsapi.upsales.com/", IsWrapped=true)]
    public class getClientResponse {
        /// <summary>
        /// The @ escapes the C# keyword, and the element is still named return.
        /// </summary>
        [MessageBodyMemberAttribute(Namespace="http://wsapi.upsales.com/", Order=0)]
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public client @return;
    }

    [MessageContractAttribute(WrapperName="deleteClient", WrapperNamespace="http://wsapi.upsales.com/", IsWrapped=true)]
    public class deleteClientRequest {
        [MessageBodyMemberAttribute(Namespace="http://wsapi.upsales.com/", Order=0)]
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int clientId;
    }

    /// <summary>
    /// The response body is empty, so there is nothing to read back.
    /// </summary>
    [MessageContractAttribute(WrapperName="deleteClientResponse", WrapperNamespace="http://wsapi.upsales.com/", IsWrapped=true)]
    public class deleteClientResponse {
    }

    [MessageContractAttribute(WrapperName="updateClient", WrapperNamespace="http://wsapi.upsales.com/", IsWrapped=true)]
    public class updateClientRequest {
        /// <summary>
        /// Carries the whole client: both integers are always written, and any null string is left
        /// out.
        /// </summary>
        [MessageBodyMemberAttribute(Namespace="http://wsapi.upsales.com/", Order=0)]
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public client client;
    }

    [MessageContractAttribute(WrapperName="updateClientResponse", WrapperNamespace="http://wsapi.upsales.com/", IsWrapped=true)]
    public class updateClientResponse {
    }

    [MessageContractAttribute(WrapperName="newClient", WrapperNamespace="http://wsapi.upsales.com/", IsWrapped=true)]
    public class newClientRequest {
        [MessageBodyMemberAttribute(Namespace="http://wsapi.upsales.com/", Order=0)]
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public client client;
    }

    [MessageContractAttribute(WrapperName="newClientResponse", WrapperNamespace="http://wsapi.upsales.com/", IsWrapped=true)]
    public class newClientResponse {
        /// <summary>
        /// Holds the one integer the service returns for a created client, named return as in
        /// getClientResponse.
        /// </summary>
        [MessageBodyMemberAttribute(Namespace="http://wsapi.upsales.com/", Order=0)]
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int @return;
    }

    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://wsapi.upsales.com/")]
    public class client {
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string name;
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string address;
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string zipCode;
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string state;
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string city;
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string faxNumber;
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string phoneNumber;
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string webPage;
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string dunsNo;
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string note;
        /// <summary>
        /// userId and id are value types with no Specified field, so both are always sent, as 0
        /// when unset; a client built fresh therefore goes out with id 0.
        /// </summary>
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int userId;
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int id;
    }

    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://wsapi.upsales.com/")]
    public class clientFilter {
        [XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public clientattribute attribute;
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
    public class clientCategory {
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
    public class ClientDoesNotExistException {
    }
}
