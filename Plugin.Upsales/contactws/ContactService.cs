using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;
using System.Xml.Serialization;

namespace Plugin.Upsales.contactws {
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(WrapperName="getContactList", WrapperNamespace="http://wsapi.upsales.com/", IsWrapped=true)]
    public class getContactListRequest {
        
        public getContactListRequest() {
        }
        
        public getContactListRequest(contactFilter[] filter) {
            this.filter = filter;
        }
        
        [MessageBodyMemberAttribute(Namespace="http://wsapi.upsales.com/", Order=0)]
        [XmlElementAttribute("filter", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public contactFilter[] filter;
    }
    
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    [DebuggerStepThroughAttribute()]
    [MessageContractAttribute(WrapperName="getContactListResponse", WrapperNamespace="http://wsapi.upsales.com/", IsWrapped=true)]
    public class getContactListResponse {
        
        public getContactListResponse() {
        }
        
        public getContactListResponse(contact[] contact) {
            this.contact = contact;
        }
        
        [MessageBodyMemberAttribute(Namespace="http://wsapi.upsales.com/", Order=0)]
        [XmlElementAttribute("contact", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public contact[] contact;
    }
    
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DebuggerStepThroughAttribute()]
    public class ContactServiceClient : System.ServiceModel.ClientBase<ContactService>, ContactService {
        
        public ContactServiceClient() {
        }
        
        public ContactServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ContactServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ContactServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ContactServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        getCustomFieldListResponse ContactService.getCustomFieldList(getCustomFieldListRequest request) {
            return base.Channel.getCustomFieldList(request);
        }
        
        public customField[] getCustomFieldList() {
            getCustomFieldListRequest inValue = new getCustomFieldListRequest();
            getCustomFieldListResponse retVal = ((ContactService)(this)).getCustomFieldList(inValue);
            return retVal.customfield;
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        updateContactResponse ContactService.updateContact(updateContactRequest request) {
            return base.Channel.updateContact(request);
        }
        
        public void updateContact(contact contact) {
            updateContactRequest inValue = new updateContactRequest();
            inValue.contact = contact;
            ((ContactService)(this)).updateContact(inValue);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        deleteContactResponse ContactService.deleteContact(deleteContactRequest request) {
            return base.Channel.deleteContact(request);
        }
        
        public void deleteContact(int contactId) {
            deleteContactRequest inValue = new deleteContactRequest();
            inValue.contactId = contactId;
            ((ContactService)(this)).deleteContact(inValue);
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        getContactCategoryListResponse ContactService.getContactCategoryList(getContactCategoryListRequest request) {
            return base.Channel.getContactCategoryList(request);
        }
        
        public contactCategory[] getContactCategoryList() {
            getContactCategoryListRequest inValue = new getContactCategoryListRequest();
            getContactCategoryListResponse retVal = ((ContactService)(this)).getContactCategoryList(inValue);
            return retVal.contactcategory;
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        getContactResponse ContactService.getContact(getContactRequest request) {
            return base.Channel.getContact(request);
        }
        
        public contact getContact(int contactId) {
            getContactRequest inValue = new getContactRequest();
            inValue.contactId = contactId;
            getContactResponse retVal = ((ContactService)(this)).getContact(inValue);
            return retVal.@return;
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        newContactResponse ContactService.newContact(newContactRequest request) {
            return base.Channel.newContact(request);
        }
        
        public int newContact(contact contact) {
            newContactRequest inValue = new newContactRequest();
            inValue.contact = contact;
            newContactResponse retVal = ((ContactService)(this)).newContact(inValue);
            return retVal.@return;
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        getContactListResponse ContactService.getContactList(getContactListRequest request) {
            return base.Channel.getContactList(request);
        }
        
        public contact[] getContactList(contactFilter[] filter) {
            getContactListRequest inValue = new getContactListRequest();
            inValue.filter = filter;
            getContactListResponse retVal = ((ContactService)(this)).getContactList(inValue);
            return retVal.contact;
        }
    }
}
