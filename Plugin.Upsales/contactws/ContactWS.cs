using System;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Xml.Serialization;

namespace Plugin.Upsales.contactws {
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(Namespace="http://wsapi.upsales.com/", ConfigurationName="contactws.ContactService")]
    public interface ContactService {
        
        [OperationContractAttribute(Action="http://wsapi.upsales.com/ContactService/getCustomFieldListRequest", ReplyAction="http://wsapi.upsales.com/ContactService/getCustomFieldListResponse")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: MessageParameterAttribute(Name="customfield")]
        getCustomFieldListResponse getCustomFieldList(getCustomFieldListRequest request);
        
        [OperationContractAttribute(Action="http://wsapi.upsales.com/ContactService/updateContactRequest", ReplyAction="http://wsapi.upsales.com/ContactService/updateContactResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AccessException), Action="http://wsapi.upsales.com/ContactService/updateContact/Fault/AccessException", Name="AccessException")]
        [System.ServiceModel.FaultContractAttribute(typeof(ContactDoesNotExistException), Action="http://wsapi.upsales.com/ContactService/updateContact/Fault/ContactDoesNotExistExc" +
            "eption", Name="ContactDoesNotExistException")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        updateContactResponse updateContact(updateContactRequest request);
        
        [OperationContractAttribute(Action="http://wsapi.upsales.com/ContactService/deleteContactRequest", ReplyAction="http://wsapi.upsales.com/ContactService/deleteContactResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AccessException), Action="http://wsapi.upsales.com/ContactService/deleteContact/Fault/AccessException", Name="AccessException")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        deleteContactResponse deleteContact(deleteContactRequest request);
        
        [OperationContractAttribute(Action="http://wsapi.upsales.com/ContactService/getContactCategoryListRequest", ReplyAction="http://wsapi.upsales.com/ContactService/getContactCategoryListResponse")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: MessageParameterAttribute(Name="contactcategory")]
        getContactCategoryListResponse getContactCategoryList(getContactCategoryListRequest request);
        
        [OperationContractAttribute(Action="http://wsapi.upsales.com/ContactService/getContactRequest", ReplyAction="http://wsapi.upsales.com/ContactService/getContactResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AccessException), Action="http://wsapi.upsales.com/ContactService/getContact/Fault/AccessException", Name="AccessException")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: MessageParameterAttribute(Name="return")]
        getContactResponse getContact(getContactRequest request);
        
        [OperationContractAttribute(Action="http://wsapi.upsales.com/ContactService/newContactRequest", ReplyAction="http://wsapi.upsales.com/ContactService/newContactResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(NoClientException), Action="http://wsapi.upsales.com/ContactService/newContact/Fault/NoClientException", Name="NoClientException")]
        [System.ServiceModel.FaultContractAttribute(typeof(AccessException), Action="http://wsapi.upsales.com/ContactService/newContact/Fault/AccessException", Name="AccessException")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: MessageParameterAttribute(Name="return")]
        newContactResponse newContact(newContactRequest request);
        
        [OperationContractAttribute(Action="http://wsapi.upsales.com/ContactService/getContactListRequest", ReplyAction="http://wsapi.upsales.com/ContactService/getContactListResponse")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: MessageParameterAttribute(Name="contact")]
        getContactListResponse getContactList(getContactListRequest request);
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.18060")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://wsapi.upsales.com/")]
    public enum comparisonType {
        
        /// <remarks/>
        Equals,
        
        /// <remarks/>
        NotEquals,
        
        /// <remarks/>
        Like,
        
        /// <remarks/>
        LessThan,
        
        /// <remarks/>
        LessThanEquals,
        
        /// <remarks/>
        GreaterThan,
        
        /// <remarks/>
        GreaterThanEquals,
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.18060")]
    [SerializableAttribute()]
    [XmlTypeAttribute(TypeName="contact-attribute", Namespace="http://wsapi.upsales.com/")]
    public enum contactattribute {
        
        /// <remarks/>
        Client,
        
        /// <remarks/>
        Name,
        
        /// <remarks/>
        Email,
        
        /// <remarks/>
        Active,
        
        /// <remarks/>
        RelatedProject,
        
        /// <remarks/>
        RelatedClient,
        
        /// <remarks/>
        RelatedClientAccountManager,
        
        /// <remarks/>
        CustomFieldById,
        
        /// <remarks/>
        CustomFieldByAlias,
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.18060")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://wsapi.upsales.com/")]
    public enum datatype {
        
        /// <remarks/>
        CheckBox,
        
        /// <remarks/>
        ComboBox,
        
        /// <remarks/>
        String,
        
        /// <remarks/>
        Text,
        
        /// <remarks/>
        Currency,
        
        /// <remarks/>
        Integer,
        
        /// <remarks/>
        Date,
        
        /// <remarks/>
        Time,
        
        /// <remarks/>
        Percent,
        
        /// <remarks/>
        Email,
        
        /// <remarks/>
        Link,
        
        /// <remarks/>
        Discount,
    }
}
