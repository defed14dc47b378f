#pragma warning disable 1591

namespace Nordalix.Tangelo.Service {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public class MetaDataServiceClient : System.ServiceModel.ClientBase<IMetaDataService>, IMetaDataService {
        
        public event System.EventHandler<GetDatabaseSchemaCompletedEventArgs> GetDatabaseSchemaCompleted;
        
        public event System.EventHandler<GetDataStructureCompletedEventArgs> GetDataStructureCompleted;
        
        public event System.EventHandler<GetTableSchemaCompletedEventArgs> GetTableSchemaCompleted;
        
        private System.ServiceModel.ClientBase<IMetaDataService>.BeginOperationDelegate onBeginGetDatabaseSchemaDelegate;
        
        private System.ServiceModel.ClientBase<IMetaDataService>.EndOperationDelegate onEndGetDatabaseSchemaDelegate;
        
        private System.Threading.SendOrPostCallback onGetDatabaseSchemaCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IMetaDataService>.BeginOperationDelegate onBeginGetDataStructureDelegate;
        
        private System.ServiceModel.ClientBase<IMetaDataService>.EndOperationDelegate onEndGetDataStructureDelegate;
        
        private System.Threading.SendOrPostCallback onGetDataStructureCompletedDelegate;
        
        private System.ServiceModel.ClientBase<IMetaDataService>.BeginOperationDelegate onBeginGetTableSchemaDelegate;
        
        private System.ServiceModel.ClientBase<IMetaDataService>.EndOperationDelegate onEndGetTableSchemaDelegate;
        
        private System.Threading.SendOrPostCallback onGetTableSchemaCompletedDelegate;
        
        public MetaDataServiceClient() {
        }
        
        public MetaDataServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public MetaDataServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MetaDataServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public MetaDataServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public string GetDatabaseSchema() {
            return base.Channel.GetDatabaseSchema();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDatabaseSchema(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDatabaseSchema(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndGetDatabaseSchema(System.IAsyncResult result) {
            return base.Channel.EndGetDatabaseSchema(result);
        }
        
        private System.IAsyncResult OnBeginGetDatabaseSchema(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetDatabaseSchema(callback, asyncState);
        }
        
        private object[] OnEndGetDatabaseSchema(System.IAsyncResult result) {
            string retVal = this.EndGetDatabaseSchema(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetDatabaseSchemaCompleted(object state) {
            if ((this.GetDatabaseSchemaCompleted != null)) {
                System.ServiceModel.ClientBase<IMetaDataService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IMetaDataService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetDatabaseSchemaCompleted(this, new GetDatabaseSchemaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetDatabaseSchemaAsync() {
            this.GetDatabaseSchemaAsync(null);
        }
        
        public void GetDatabaseSchemaAsync(object userState) {
            if ((this.onBeginGetDatabaseSchemaDelegate == null)) {
                this.onBeginGetDatabaseSchemaDelegate = new System.ServiceModel.ClientBase<IMetaDataService>.BeginOperationDelegate(this.OnBeginGetDatabaseSchema);
            }
            if ((this.onEndGetDatabaseSchemaDelegate == null)) {
                this.onEndGetDatabaseSchemaDelegate = new System.ServiceModel.ClientBase<IMetaDataService>.EndOperationDelegate(this.OnEndGetDatabaseSchema);
            }
            if ((this.onGetDatabaseSchemaCompletedDelegate == null)) {
                this.onGetDatabaseSchemaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDatabaseSchemaCompleted);
            }
            base.InvokeAsync(this.onBeginGetDatabaseSchemaDelegate, null, this.onEndGetDatabaseSchemaDelegate, this.onGetDatabaseSchemaCompletedDelegate, userState);
        }
        
        public string GetDataStructure() {
            return base.Channel.GetDataStructure();
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDataStructure(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDataStructure(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndGetDataStructure(System.IAsyncResult result) {
            return base.Channel.EndGetDataStructure(result);
        }
        
        private System.IAsyncResult OnBeginGetDataStructure(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetDataStructure(callback, asyncState);
        }
        
        private object[] OnEndGetDataStructure(System.IAsyncResult result) {
            string retVal = this.EndGetDataStructure(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetDataStructureCompleted(object state) {
            if ((this.GetDataStructureCompleted != null)) {
                System.ServiceModel.ClientBase<IMetaDataService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IMetaDataService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetDataStructureCompleted(this, new GetDataStructureCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetDataStructureAsync() {
            this.GetDataStructureAsync(null);
        }
        
        public void GetDataStructureAsync(object userState) {
            if ((this.onBeginGetDataStructureDelegate == null)) {
                this.onBeginGetDataStructureDelegate = new System.ServiceModel.ClientBase<IMetaDataService>.BeginOperationDelegate(this.OnBeginGetDataStructure);
            }
            if ((this.onEndGetDataStructureDelegate == null)) {
                this.onEndGetDataStructureDelegate = new System.ServiceModel.ClientBase<IMetaDataService>.EndOperationDelegate(this.OnEndGetDataStructure);
            }
            if ((this.onGetDataStructureCompletedDelegate == null)) {
                this.onGetDataStructureCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDataStructureCompleted);
            }
            base.InvokeAsync(this.onBeginGetDataStructureDelegate, null, this.onEndGetDataStructureDelegate, this.onGetDataStructureCompletedDelegate, userState);
        }
        
        public string GetTableSchema(string table) {
            return base.Channel.GetTableSchema(table);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetTableSchema(string table, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetTableSchema(table, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string EndGetTableSchema(System.IAsyncResult result) {
            return base.Channel.EndGetTableSchema(result);
        }
        
        private System.IAsyncResult OnBeginGetTableSchema(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string table = ((string)(inValues[0]));
            return this.BeginGetTableSchema(table, callback, asyncState);
        }
        
        private object[] OnEndGetTableSchema(System.IAsyncResult result) {
            string retVal = this.EndGetTableSchema(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetTableSchemaCompleted(object state) {
            if ((this.GetTableSchemaCompleted != null)) {
                System.ServiceModel.ClientBase<IMetaDataService>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<IMetaDataService>.InvokeAsyncCompletedEventArgs)(state));
                this.GetTableSchemaCompleted(this, new GetTableSchemaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetTableSchemaAsync(string table) {
            this.GetTableSchemaAsync(table, null);
        }
        
        public void GetTableSchemaAsync(string table, object userState) {
            if ((this.onBeginGetTableSchemaDelegate == null)) {
                this.onBeginGetTableSchemaDelegate = new System.ServiceModel.ClientBase<IMetaDataService>.BeginOperationDelegate(this.OnBeginGetTableSchema);
            }
            if ((this.onEndGetTableSchemaDelegate == null)) {
                this.onEndGetTableSchemaDelegate = new System.ServiceModel.ClientBase<IMetaDataService>.EndOperationDelegate(this.OnEndGetTableSchema);
            }
            if ((this.onGetTableSchemaCompletedDelegate == null)) {
                this.onGetTableSchemaCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetTableSchemaCompleted);
            }
            base.InvokeAsync(this.onBeginGetTableSchemaDelegate, new object[] {
                        table}, this.onEndGetTableSchemaDelegate, this.onGetTableSchemaCompletedDelegate, userState);
        }
    }
}

#pragma warning restore 1591
