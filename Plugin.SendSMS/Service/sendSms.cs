#pragma warning disable 1591

namespace Plugin.SendSMS.Service {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="sendSmsSoap", Namespace="http://web.smscom.se/sendsms/")]
    public class sendSms : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback smsOperationCompleted;
        
        private System.Threading.SendOrPostCallback flashSmsOperationCompleted;
        
        private System.Threading.SendOrPostCallback smsAtOperationCompleted;
        
        private System.Threading.SendOrPostCallback statusOperationCompleted;
        
        private System.Threading.SendOrPostCallback beskrivningOperationCompleted;
        
        private System.Threading.SendOrPostCallback tidpunktOperationCompleted;
        
        private System.Threading.SendOrPostCallback balansOperationCompleted;
        
        /// <remarks/>
        public sendSms() {
            this.Url = global::Plugin.SendSMS.Properties.Settings.Default.ServiceUrl;
        }
        
        /// <remarks/>
        public event smsCompletedEventHandler smsCompleted;
        
        /// <remarks/>
        public event flashSmsCompletedEventHandler flashSmsCompleted;
        
        /// <remarks/>
        public event smsAtCompletedEventHandler smsAtCompleted;
        
        /// <remarks/>
        public event statusCompletedEventHandler statusCompleted;
        
        /// <remarks/>
        public event beskrivningCompletedEventHandler beskrivningCompleted;
        
        /// <remarks/>
        public event tidpunktCompletedEventHandler tidpunktCompleted;
        
        /// <remarks/>
        public event balansCompletedEventHandler balansCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://web.smscom.se/sendsms/sms", RequestNamespace="http://web.smscom.se/sendsms/", ResponseNamespace="http://web.smscom.se/sendsms/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string sms(string konto, string passwd, string till, string from, string meddelande, string prio) {
            object[] results = this.Invoke("sms", new object[] {
                        konto,
                        passwd,
                        till,
                        from,
                        meddelande,
                        prio});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult Beginsms(string konto, string passwd, string till, string from, string meddelande, string prio, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("sms", new object[] {
                        konto,
                        passwd,
                        till,
                        from,
                        meddelande,
                        prio}, callback, asyncState);
        }
        
        /// <remarks/>
        public string Endsms(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void smsAsync(string konto, string passwd, string till, string from, string meddelande, string prio) {
            this.smsAsync(konto, passwd, till, from, meddelande, prio, null);
        }
        
        /// <remarks/>
        public void smsAsync(string konto, string passwd, string till, string from, string meddelande, string prio, object userState) {
            if ((this.smsOperationCompleted == null)) {
                this.smsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsmsOperationCompleted);
            }
            this.InvokeAsync("sms", new object[] {
                        konto,
                        passwd,
                        till,
                        from,
                        meddelande,
                        prio}, this.smsOperationCompleted, userState);
        }
        
        private void OnsmsOperationCompleted(object arg) {
            if ((this.smsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.smsCompleted(this, new smsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://web.smscom.se/sendsms/flashSms", RequestNamespace="http://web.smscom.se/sendsms/", ResponseNamespace="http://web.smscom.se/sendsms/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string flashSms(string konto, string passwd, string till, string from, string meddelande, string prio) {
            object[] results = this.Invoke("flashSms", new object[] {
                        konto,
                        passwd,
                        till,
                        from,
                        meddelande,
                        prio});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginflashSms(string konto, string passwd, string till, string from, string meddelande, string prio, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("flashSms", new object[] {
                        konto,
                        passwd,
                        till,
                        from,
                        meddelande,
                        prio}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndflashSms(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void flashSmsAsync(string konto, string passwd, string till, string from, string meddelande, string prio) {
            this.flashSmsAsync(konto, passwd, till, from, meddelande, prio, null);
        }
        
        /// <remarks/>
        public void flashSmsAsync(string konto, string passwd, string till, string from, string meddelande, string prio, object userState) {
            if ((this.flashSmsOperationCompleted == null)) {
                this.flashSmsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnflashSmsOperationCompleted);
            }
            this.InvokeAsync("flashSms", new object[] {
                        konto,
                        passwd,
                        till,
                        from,
                        meddelande,
                        prio}, this.flashSmsOperationCompleted, userState);
        }
        
        private void OnflashSmsOperationCompleted(object arg) {
            if ((this.flashSmsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.flashSmsCompleted(this, new flashSmsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://web.smscom.se/sendsms/smsAt", RequestNamespace="http://web.smscom.se/sendsms/", ResponseNamespace="http://web.smscom.se/sendsms/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string smsAt(string konto, string passwd, string till, string from, string meddelande, string prio, string sendAt) {
            object[] results = this.Invoke("smsAt", new object[] {
                        konto,
                        passwd,
                        till,
                        from,
                        meddelande,
                        prio,
                        sendAt});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginsmsAt(string konto, string passwd, string till, string from, string meddelande, string prio, string sendAt, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("smsAt", new object[] {
                        konto,
                        passwd,
                        till,
                        from,
                        meddelande,
                        prio,
                        sendAt}, callback, asyncState);
        }
        
        /// <remarks/>
        public string EndsmsAt(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void smsAtAsync(string konto, string passwd, string till, string from, string meddelande, string prio, string sendAt) {
            this.smsAtAsync(konto, passwd, till, from, meddelande, prio, sendAt, null);
        }
        
        /// <remarks/>
        public void smsAtAsync(string konto, string passwd, string till, string from, string meddelande, string prio, string sendAt, object userState) {
            if ((this.smsAtOperationCompleted == null)) {
                this.smsAtOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsmsAtOperationCompleted);
            }
            this.InvokeAsync("smsAt", new object[] {
                        konto,
                        passwd,
                        till,
                        from,
                        meddelande,
                        prio,
                        sendAt}, this.smsAtOperationCompleted, userState);
        }
        
        private void OnsmsAtOperationCompleted(object arg) {
            if ((this.smsAtCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.smsAtCompleted(this, new smsAtCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://web.smscom.se/sendsms/status", RequestNamespace="http://web.smscom.se/sendsms/", ResponseNamespace="http://web.smscom.se/sendsms/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string status(string id) {
            object[] results = this.Invoke("status", new object[] {
                        id});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult Beginstatus(string id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("status", new object[] {
                        id}, callback, asyncState);
        }
        
        /// <remarks/>
        public string Endstatus(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void statusAsync(string id) {
            this.statusAsync(id, null);
        }
        
        /// <remarks/>
        public void statusAsync(string id, object userState) {
            if ((this.statusOperationCompleted == null)) {
                this.statusOperationCompleted = new System.Threading.SendOrPostCallback(this.OnstatusOperationCompleted);
            }
            this.InvokeAsync("status", new object[] {
                        id}, this.statusOperationCompleted, userState);
        }
        
        private void OnstatusOperationCompleted(object arg) {
            if ((this.statusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.statusCompleted(this, new statusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://web.smscom.se/sendsms/beskrivning", RequestNamespace="http://web.smscom.se/sendsms/", ResponseNamespace="http://web.smscom.se/sendsms/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string beskrivning(string id) {
            object[] results = this.Invoke("beskrivning", new object[] {
                        id});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult Beginbeskrivning(string id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("beskrivning", new object[] {
                        id}, callback, asyncState);
        }
        
        /// <remarks/>
        public string Endbeskrivning(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void beskrivningAsync(string id) {
            this.beskrivningAsync(id, null);
        }
        
        /// <remarks/>
        public void beskrivningAsync(string id, object userState) {
            if ((this.beskrivningOperationCompleted == null)) {
                this.beskrivningOperationCompleted = new System.Threading.SendOrPostCallback(this.OnbeskrivningOperationCompleted);
            }
            this.InvokeAsync("beskrivning", new object[] {
                        id}, this.beskrivningOperationCompleted, userState);
        }
        
        private void OnbeskrivningOperationCompleted(object arg) {
            if ((this.beskrivningCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.beskrivningCompleted(this, new beskrivningCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://web.smscom.se/sendsms/tidpunkt", RequestNamespace="http://web.smscom.se/sendsms/", ResponseNamespace="http://web.smscom.se/sendsms/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string tidpunkt(string id) {
            object[] results = this.Invoke("tidpunkt", new object[] {
                        id});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult Begintidpunkt(string id, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("tidpunkt", new object[] {
                        id}, callback, asyncState);
        }
        
        /// <remarks/>
        public string Endtidpunkt(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void tidpunktAsync(string id) {
            this.tidpunktAsync(id, null);
        }
        
        /// <remarks/>
        public void tidpunktAsync(string id, object userState) {
            if ((this.tidpunktOperationCompleted == null)) {
                this.tidpunktOperationCompleted = new System.Threading.SendOrPostCallback(this.OntidpunktOperationCompleted);
            }
            this.InvokeAsync("tidpunkt", new object[] {
                        id}, this.tidpunktOperationCompleted, userState);
        }
        
        private void OntidpunktOperationCompleted(object arg) {
            if ((this.tidpunktCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.tidpunktCompleted(this, new tidpunktCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://web.smscom.se/sendsms/balans", RequestNamespace="http://web.smscom.se/sendsms/", ResponseNamespace="http://web.smscom.se/sendsms/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string balans(string konto, string passwd) {
            object[] results = this.Invoke("balans", new object[] {
                        konto,
                        passwd});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult Beginbalans(string konto, string passwd, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("balans", new object[] {
                        konto,
                        passwd}, callback, asyncState);
        }
        
        /// <remarks/>
        public string Endbalans(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void balansAsync(string konto, string passwd) {
            this.balansAsync(konto, passwd, null);
        }
        
        /// <remarks/>
        public void balansAsync(string konto, string passwd, object userState) {
            if ((this.balansOperationCompleted == null)) {
                this.balansOperationCompleted = new System.Threading.SendOrPostCallback(this.OnbalansOperationCompleted);
            }
            this.InvokeAsync("balans", new object[] {
                        konto,
                        passwd}, this.balansOperationCompleted, userState);
        }
        
        private void OnbalansOperationCompleted(object arg) {
            if ((this.balansCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.balansCompleted(this, new balansCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
}

#pragma warning restore 1591
