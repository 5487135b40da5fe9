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
    [System.Web.Services.WebServiceBindingAttribute(Name="UpdateServiceSoap", Namespace="http://localhost/")]
    public partial class UpdateService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback UpdateLicenseOperationCompleted;
        
        /// <remarks/>
        public UpdateService() {
            this.Url = "http://soa.licensing.example/licensingStd/updateservice.asmx";
            if (!String.IsNullOrEmpty(CSettingsFactory.Settings["SoaPrirenorUrl"]))
            {
                this.Url = CSettingsFactory.Settings["SoaPrirenorUrl"] + "/licensingStd/updateservice.asmx";
            }
            
        }
        
        /// <remarks/>
        public event UpdateLicenseCompletedEventHandler UpdateLicenseCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://localhost/UpdateLicense", RequestNamespace="http://localhost/", ResponseNamespace="http://localhost/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public CResponse UpdateLicense(string serialNumber, string computerName, string computerId) {
            object[] results = this.Invoke("UpdateLicense", new object[] {
                        serialNumber,
                        computerName,
                        computerId});
            return ((CResponse)(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginUpdateLicense(string serialNumber, string computerName, string computerId, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("UpdateLicense", new object[] {
                        serialNumber,
                        computerName,
                        computerId}, callback, asyncState);
        }
        
        /// <remarks/>
        public CResponse EndUpdateLicense(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((CResponse)(results[0]));
        }
        
        /// <remarks/>
        public void UpdateLicenseAsync(string serialNumber, string computerName, string computerId) {
            this.UpdateLicenseAsync(serialNumber, computerName, computerId, null);
        }
        
        /// <remarks/>
        public void UpdateLicenseAsync(string serialNumber, string computerName, string computerId, object userState) {
            if ((this.UpdateLicenseOperationCompleted == null)) {
                this.UpdateLicenseOperationCompleted = new System.Threading.SendOrPostCallback(this.OnUpdateLicenseOperationCompleted);
            }
            this.InvokeAsync("UpdateLicense", new object[] {
                        serialNumber,
                        computerName,
                        computerId}, this.UpdateLicenseOperationCompleted, userState);
        }
        
        private void OnUpdateLicenseOperationCompleted(object arg) {
            if ((this.UpdateLicenseCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.UpdateLicenseCompleted(this, new UpdateLicenseCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
    public partial class UpdateLicenseCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal UpdateLicenseCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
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
