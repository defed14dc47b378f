using System;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Xml.Serialization;

namespace Plugin.Upsales.clientws {
    /// <remarks/>
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.18033")]
    [SerializableAttribute()]
    [XmlTypeAttribute(TypeName="client-attribute", Namespace="http://wsapi.upsales.com/")]
    public enum clientattribute {
        
        /// <remarks/>
        Name,
        
        /// <remarks/>
        RegistrationDate,
        
        /// <remarks/>
        LastModificationTime,
        
        /// <remarks/>
        AccountManager,
        
        /// <remarks/>
        Parent,
        
        /// <remarks/>
        RelatedClient,
        
        /// <remarks/>
        RelatedContact,
        
        /// <remarks/>
        RelatedCategory,
        
        /// <remarks/>
        RelatedProject,
        
        /// <remarks/>
        RelatedUser,
        
        /// <remarks/>
        MultipleAccountManager,
        
        /// <remarks/>
        CustomFieldById,
        
        /// <remarks/>
        CustomFieldByAlias,
        
        /// <remarks/>
        WithOpenActivities,
        
        /// <remarks/>
        WithOpportunities,
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.18033")]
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
    
    /// <remarks/>
    [GeneratedCodeAttribute("System.Xml", "4.0.30319.18033")]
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
    
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(Namespace="http://wsapi.upsales.com/", ConfigurationName="clientws.ClientService")]
    public interface ClientService {
        
        [OperationContractAttribute(Action="http://wsapi.upsales.com/ClientService/getCustomFieldListRequest", ReplyAction="http://wsapi.upsales.com/ClientService/getCustomFieldListResponse")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: MessageParameterAttribute(Name="customfield")]
        getCustomFieldListResponse getCustomFieldList(getCustomFieldListRequest request);
        
        [OperationContractAttribute(Action="http://wsapi.upsales.com/ClientService/getCategoryListRequest", ReplyAction="http://wsapi.upsales.com/ClientService/getCategoryListResponse")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: MessageParameterAttribute(Name="clientcategory")]
        getCategoryListResponse getCategoryList(getCategoryListRequest request);
        
        [OperationContractAttribute(Action="http://wsapi.upsales.com/ClientService/getClientListRequest", ReplyAction="http://wsapi.upsales.com/ClientService/getClientListResponse")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: MessageParameterAttribute(Name="client")]
        getClientListResponse getClientList(getClientListRequest request);
        
        [OperationContractAttribute(Action="http://wsapi.upsales.com/ClientService/getClientRequest", ReplyAction="http://wsapi.upsales.com/ClientService/getClientResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AccessException), Action="http://wsapi.upsales.com/ClientService/getClient/Fault/AccessException", Name="AccessException")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: MessageParameterAttribute(Name="return")]
        getClientResponse getClient(getClientRequest request);
        
        [OperationContractAttribute(Action="http://wsapi.upsales.com/ClientService/deleteClientRequest", ReplyAction="http://wsapi.upsales.com/ClientService/deleteClientResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AccessException), Action="http://wsapi.upsales.com/ClientService/deleteClient/Fault/AccessException", Name="AccessException")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        deleteClientResponse deleteClient(deleteClientRequest request);
        
        [OperationContractAttribute(Action="http://wsapi.upsales.com/ClientService/updateClientRequest", ReplyAction="http://wsapi.upsales.com/ClientService/updateClientResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AccessException), Action="http://wsapi.upsales.com/ClientService/updateClient/Fault/AccessException", Name="AccessException")]
        [System.ServiceModel.FaultContractAttribute(typeof(ClientDoesNotExistException), Action="http://wsapi.upsales.com/ClientService/updateClient/Fault/ClientDoesNotExistException", Name="ClientDoesNotExistException")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        updateClientResponse updateClient(updateClientRequest request);
        
        [OperationContractAttribute(Action="http://wsapi.upsales.com/ClientService/newClientRequest", ReplyAction="http://wsapi.upsales.com/ClientService/newClientResponse")]
        [XmlSerializerFormatAttribute(SupportFaults=true)]
        [return: MessageParameterAttribute(Name="return")]
        newClientResponse newClient(newClientRequest request);
    }
}
