using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;
using System.Threading;
using System.Xml.Serialization;

namespace Nordalix.Tangelo.Service
{
    [GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [DebuggerStepThroughAttribute()]
    public class DataServiceClient : System.ServiceModel.ClientBase<IDataService>, IDataService
    {

        private BeginOperationDelegate onBeginExecuteProcedureDelegate;

        private EndOperationDelegate onEndExecuteProcedureDelegate;

        private System.Threading.SendOrPostCallback onExecuteProcedureCompletedDelegate;

        private BeginOperationDelegate onBeginGetXmlQueryDataDelegate;

        private EndOperationDelegate onEndGetXmlQueryDataDelegate;

        private System.Threading.SendOrPostCallback onGetXmlQueryDataCompletedDelegate;

        private BeginOperationDelegate onBeginUpdateDataDelegate;

        private EndOperationDelegate onEndUpdateDataDelegate;

        private System.Threading.SendOrPostCallback onUpdateDataCompletedDelegate;

        public event System.EventHandler<ExecuteProcedureCompletedEventArgs> ExecuteProcedureCompleted;

        public event System.EventHandler<GetXmlQueryDataCompletedEventArgs> GetXmlQueryDataCompleted;

        public event System.EventHandler<UpdateDataCompletedEventArgs> UpdateDataCompleted;

        public DataServiceClient() { }

        public DataServiceClient(string endpointConfigurationName) :
                base(endpointConfigurationName) { }

        public DataServiceClient(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress) { }

        public DataServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress) { }

        public DataServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress) { }

        public string ExecuteProcedure(ref string procedureXml, bool async)
        {
            return this.Channel.ExecuteProcedure(ref procedureXml, async);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginExecuteProcedure(ref string procedureXml, bool async, System.AsyncCallback callback, object asyncState)
        {
            return this.Channel.BeginExecuteProcedure(ref procedureXml, async, callback, asyncState);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public string EndExecuteProcedure(ref string procedureXml, System.IAsyncResult result)
        {
            return this.Channel.EndExecuteProcedure(ref procedureXml, result);
        }

        private System.IAsyncResult OnBeginExecuteProcedure(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string procedureXml = ((string)(inValues[0]));
            bool async = ((bool)(inValues[1]));
            return this.BeginExecuteProcedure(ref procedureXml, async, callback, asyncState);
        }

        private object[] OnEndExecuteProcedure(System.IAsyncResult result)
        {
            string procedureXml = this.GetDefaultValueForInitialization<string>();
            string retVal = this.EndExecuteProcedure(ref procedureXml, result);
            return new object[] {
                    procedureXml,
                    retVal};
        }

        private void OnExecuteProcedureCompleted(object state)
        {
            if ((this.ExecuteProcedureCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ExecuteProcedureCompleted(this, new ExecuteProcedureCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void ExecuteProcedureAsync(string procedureXml, bool async)
        {
            this.ExecuteProcedureAsync(procedureXml, async, null);
        }

        public void ExecuteProcedureAsync(string procedureXml, bool async, object userState)
        {
            if ((this.onBeginExecuteProcedureDelegate == null))
            {
                this.onBeginExecuteProcedureDelegate = new BeginOperationDelegate(this.OnBeginExecuteProcedure);
            }
            if ((this.onEndExecuteProcedureDelegate == null))
            {
                this.onEndExecuteProcedureDelegate = new EndOperationDelegate(this.OnEndExecuteProcedure);
            }
            if ((this.onExecuteProcedureCompletedDelegate == null))
            {
                this.onExecuteProcedureCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnExecuteProcedureCompleted);
            }
            this.InvokeAsync(this.onBeginExecuteProcedureDelegate, new object[] {
                        procedureXml,
                        async}, this.onEndExecuteProcedureDelegate, this.onExecuteProcedureCompletedDelegate, userState);
        }

        public string GetXmlQueryData(string query)
        {
            return this.Channel.GetXmlQueryData(query);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetXmlQueryData(string query, System.AsyncCallback callback, object asyncState)
        {
            return this.Channel.BeginGetXmlQueryData(query, callback, asyncState);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public string EndGetXmlQueryData(System.IAsyncResult result)
        {
            return this.Channel.EndGetXmlQueryData(result);
        }

        private System.IAsyncResult OnBeginGetXmlQueryData(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string query = ((string)(inValues[0]));
            return this.BeginGetXmlQueryData(query, callback, asyncState);
        }

        private object[] OnEndGetXmlQueryData(System.IAsyncResult result)
        {
            string retVal = this.EndGetXmlQueryData(result);
            return new object[] {
                    retVal};
        }

        private void OnGetXmlQueryDataCompleted(object state)
        {
            if ((this.GetXmlQueryDataCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetXmlQueryDataCompleted(this, new GetXmlQueryDataCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void GetXmlQueryDataAsync(string query)
        {
            this.GetXmlQueryDataAsync(query, null);
        }

        public void GetXmlQueryDataAsync(string query, object userState)
        {
            if ((this.onBeginGetXmlQueryDataDelegate == null))
            {
                this.onBeginGetXmlQueryDataDelegate = new BeginOperationDelegate(this.OnBeginGetXmlQueryData);
            }
            if ((this.onEndGetXmlQueryDataDelegate == null))
            {
                this.onEndGetXmlQueryDataDelegate = new EndOperationDelegate(this.OnEndGetXmlQueryData);
            }
            if ((this.onGetXmlQueryDataCompletedDelegate == null))
            {
                this.onGetXmlQueryDataCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetXmlQueryDataCompleted);
            }
            this.InvokeAsync(this.onBeginGetXmlQueryDataDelegate, new object[] {
                        query}, this.onEndGetXmlQueryDataDelegate, this.onGetXmlQueryDataCompletedDelegate, userState);
        }

        public string UpdateData(string data)
        {
            return this.Channel.UpdateData(data);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginUpdateData(string data, System.AsyncCallback callback, object asyncState)
        {
            return this.Channel.BeginUpdateData(data, callback, asyncState);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public string EndUpdateData(System.IAsyncResult result)
        {
            return this.Channel.EndUpdateData(result);
        }

        private System.IAsyncResult OnBeginUpdateData(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string data = ((string)(inValues[0]));
            return this.BeginUpdateData(data, callback, asyncState);
        }

        private object[] OnEndUpdateData(System.IAsyncResult result)
        {
            string retVal = this.EndUpdateData(result);
            return new object[] {
                    retVal};
        }

        private void OnUpdateDataCompleted(object state)
        {
            if ((this.UpdateDataCompleted != null))
            {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.UpdateDataCompleted(this, new UpdateDataCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void UpdateDataAsync(string data)
        {
            this.UpdateDataAsync(data, null);
        }

        public void UpdateDataAsync(string data, object userState)
        {
            if ((this.onBeginUpdateDataDelegate == null))
            {
                this.onBeginUpdateDataDelegate = new BeginOperationDelegate(this.OnBeginUpdateData);
            }
            if ((this.onEndUpdateDataDelegate == null))
            {
                this.onEndUpdateDataDelegate = new EndOperationDelegate(this.OnEndUpdateData);
            }
            if ((this.onUpdateDataCompletedDelegate == null))
            {
                this.onUpdateDataCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnUpdateDataCompleted);
            }
            this.InvokeAsync(this.onBeginUpdateDataDelegate, new object[] {
                        data}, this.onEndUpdateDataDelegate, this.onUpdateDataCompletedDelegate, userState);
        }
    }
}
