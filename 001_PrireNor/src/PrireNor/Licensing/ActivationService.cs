namespace PrireNor.Licensing {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    using Prirenor.Settings;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ActivationServiceSoap", Namespace="http://localhost/")]
    public partial class ActivationService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback VerifyKeyOperationCompleted;
        
        private System.Threading.SendOrPostCallback ActivateKeyOperationCompleted;
        
        private System.Threading.SendOrPostCallback GetLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback CanTransferLicenseOperationCompleted;
        
        private System.Threading.SendOrPostCallback TransferLicenseOperationCompleted;
        
        /// <remarks/>
        public ActivationService() {
            this.Url = "http://soa.licensing.example/licensingStd/activationservice.asmx";
            if (!String.IsNullOrEmpty(CSettingsFactory.Settings["SoaPrirenorUrl"]))
            {
                this.Url = CSettingsFactory.Settings["SoaPrirenorUrl"] + "/licensingStd/activationservice.asmx";
            }
            
        }
        
        /// <remarks/>
        public event VerifyKeyCompletedEventHandler VerifyKeyCompleted;
        
        /// <remarks/>
        public event ActivateKeyCompletedEventHandler ActivateKeyCompleted;
        
        /// <remarks/>
        public event GetLicenseCompletedEventHandler GetLicenseCompleted;
        
        /// <remarks/>
        public event CanTransferLicenseCompletedEventHandler CanTransferLicenseCompleted;
        
        /// <remarks/>
        public event TransferLicenseCompletedEventHandler TransferLicenseCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/VerifyKey", RequestNamespace="http://localhost/", ResponseNamespace="http://localhost/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CResponse VerifyKey(string key) {
            object[] results = this.Invoke("VerifyKey", new object[] {
                        key});
            return ((CResponse)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginVerifyKey(string key, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("VerifyKey", new object[] {
                        key}, callback, asyncState);
        }
        
        /// <remarks/>
        public CResponse EndVerifyKey(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CResponse)(results[0]));
        }
        
        /// <remarks/>
        public void VerifyKeyAsync(string key) {
            this.VerifyKeyAsync(key, null);
        }
        
        /// <remarks/>
        public void VerifyKeyAsync(string key, object userState) {
            if ((this.VerifyKeyOperationCompleted == null)) {
                this.VerifyKeyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnVerifyKeyOperationCompleted);
            }
            this.InvokeAsync("VerifyKey", new object[] {
                        key}, this.VerifyKeyOperationCompleted, userState);
        }
        
        private void OnVerifyKeyOperationCompleted(object arg) {
            if ((this.VerifyKeyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.VerifyKeyCompleted(this, new VerifyKeyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/ActivateKey", RequestNamespace="http://localhost/", ResponseNamespace="http://localhost/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CResponse ActivateKey(string key, string computerName, string computerId, string edition) {
            object[] results = this.Invoke("ActivateKey", new object[] {
                        key,
                        computerName,
                        computerId,
                        edition});
            return ((CResponse)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginActivateKey(string key, string computerName, string computerId, string edition, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("ActivateKey", new object[] {
                        key,
                        computerName,
                        computerId,
                        edition}, callback, asyncState);
        }
        
        /// <remarks/>
        public CResponse EndActivateKey(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CResponse)(results[0]));
        }
        
        /// <remarks/>
        public void ActivateKeyAsync(string key, string computerName, string computerId, string edition) {
            this.ActivateKeyAsync(key, computerName, computerId, edition, null);
        }
        
        /// <remarks/>
        public void ActivateKeyAsync(string key, string computerName, string computerId, string edition, object userState) {
            if ((this.ActivateKeyOperationCompleted == null)) {
                this.ActivateKeyOperationCompleted = new System.Threading.SendOrPostCallback(this.OnActivateKeyOperationCompleted);
            }
            this.InvokeAsync("ActivateKey", new object[] {
                        key,
                        computerName,
                        computerId,
                        edition}, this.ActivateKeyOperationCompleted, userState);
        }
        
        private void OnActivateKeyOperationCompleted(object arg) {
            if ((this.ActivateKeyCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ActivateKeyCompleted(this, new ActivateKeyCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/GetLicense", RequestNamespace="http://localhost/", ResponseNamespace="http://localhost/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CResponse GetLicense(string computerName, string computerId) {
            object[] results = this.Invoke("GetLicense", new object[] {
                        computerName,
                        computerId});
            return ((CResponse)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginGetLicense(string computerName, string computerId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("GetLicense", new object[] {
                        computerName,
                        computerId}, callback, asyncState);
        }
        
        /// <remarks/>
        public CResponse EndGetLicense(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CResponse)(results[0]));
        }
        
        /// <remarks/>
        public void GetLicenseAsync(string computerName, string computerId) {
            this.GetLicenseAsync(computerName, computerId, null);
        }
        
        /// <remarks/>
        public void GetLicenseAsync(string computerName, string computerId, object userState) {
            if ((this.GetLicenseOperationCompleted == null)) {
                this.GetLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGetLicenseOperationCompleted);
            }
            this.InvokeAsync("GetLicense", new object[] {
                        computerName,
                        computerId}, this.GetLicenseOperationCompleted, userState);
        }
        
        private void OnGetLicenseOperationCompleted(object arg) {
            if ((this.GetLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.GetLicenseCompleted(this, new GetLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/CanTransferLicense", RequestNamespace="http://localhost/", ResponseNamespace="http://localhost/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CResponse CanTransferLicense(string sourceComputerName, string sourceComputerId, string targetComputerName, string targetComputerId) {
            object[] results = this.Invoke("CanTransferLicense", new object[] {
                        sourceComputerName,
                        sourceComputerId,
                        targetComputerName,
                        targetComputerId});
            return ((CResponse)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginCanTransferLicense(string sourceComputerName, string sourceComputerId, string targetComputerName, string targetComputerId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("CanTransferLicense", new object[] {
                        sourceComputerName,
                        sourceComputerId,
                        targetComputerName,
                        targetComputerId}, callback, asyncState);
        }
        
        /// <remarks/>
        public CResponse EndCanTransferLicense(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CResponse)(results[0]));
        }
        
        /// <remarks/>
        public void CanTransferLicenseAsync(string sourceComputerName, string sourceComputerId, string targetComputerName, string targetComputerId) {
            this.CanTransferLicenseAsync(sourceComputerName, sourceComputerId, targetComputerName, targetComputerId, null);
        }
        
        /// <remarks/>
        public void CanTransferLicenseAsync(string sourceComputerName, string sourceComputerId, string targetComputerName, string targetComputerId, object userState) {
            if ((this.CanTransferLicenseOperationCompleted == null)) {
                this.CanTransferLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnCanTransferLicenseOperationCompleted);
            }
            this.InvokeAsync("CanTransferLicense", new object[] {
                        sourceComputerName,
                        sourceComputerId,
                        targetComputerName,
                        targetComputerId}, this.CanTransferLicenseOperationCompleted, userState);
        }
        
        private void OnCanTransferLicenseOperationCompleted(object arg) {
            if ((this.CanTransferLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.CanTransferLicenseCompleted(this, new CanTransferLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/TransferLicense", RequestNamespace="http://localhost/", ResponseNamespace="http://localhost/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CResponse TransferLicense(string sourceComputerName, string sourceComputerId, string targetComputerName, string targetComputerId) {
            object[] results = this.Invoke("TransferLicense", new object[] {
                        sourceComputerName,
                        sourceComputerId,
                        targetComputerName,
                        targetComputerId});
            return ((CResponse)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginTransferLicense(string sourceComputerName, string sourceComputerId, string targetComputerName, string targetComputerId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("TransferLicense", new object[] {
                        sourceComputerName,
                        sourceComputerId,
                        targetComputerName,
                        targetComputerId}, callback, asyncState);
        }
        
        /// <remarks/>
        public CResponse EndTransferLicense(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CResponse)(results[0]));
        }
        
        /// <remarks/>
        public void TransferLicenseAsync(string sourceComputerName, string sourceComputerId, string targetComputerName, string targetComputerId) {
            this.TransferLicenseAsync(sourceComputerName, sourceComputerId, targetComputerName, targetComputerId, null);
        }
        
        /// <remarks/>
        public void TransferLicenseAsync(string sourceComputerName, string sourceComputerId, string targetComputerName, string targetComputerId, object userState) {
            if ((this.TransferLicenseOperationCompleted == null)) {
                this.TransferLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTransferLicenseOperationCompleted);
            }
            this.InvokeAsync("TransferLicense", new object[] {
                        sourceComputerName,
                        sourceComputerId,
                        targetComputerName,
                        targetComputerId}, this.TransferLicenseOperationCompleted, userState);
        }
        
        private void OnTransferLicenseOperationCompleted(object arg) {
            if ((this.TransferLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.TransferLicenseCompleted(this, new TransferLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class VerifyKeyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal VerifyKeyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public CResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((CResponse)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class ActivateKeyCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal ActivateKeyCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public CResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((CResponse)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class GetLicenseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal GetLicenseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public CResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((CResponse)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CanTransferLicenseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal CanTransferLicenseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public CResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((CResponse)(this.results[0]));
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class TransferLicenseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal TransferLicenseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        /// <remarks/>
        public CResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((CResponse)(this.results[0]));
            }
        }
    }
}
