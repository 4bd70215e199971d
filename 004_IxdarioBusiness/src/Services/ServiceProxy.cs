namespace Ixdario.Business.Services {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "2.0.50727.42")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ServiceSoap", Namespace="http://schemas.ixdario.com/service/")]
    public class ServiceProxy : System.Web.Services.Protocols.SoapHttpClientProtocol, IAsyncServiceProxy, IServiceProxy, System.IDisposable {
        private System.Threading.SendOrPostCallback InvokeOperationCompleted;
        private bool useDefaultCredentialsSetExplicitly;
        
        [System.ComponentModel.Bindable(true)]
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public event InvokeCompletedEventHandler InvokeCompleted;
        
        public ServiceProxy() {
        }
        
        public ServiceProxy(System.ComponentModel.IContainer container) : this() {
            if ((container != null)) {
                container.Add(this);
            }
        }
        
        public ServiceProxy(string url) : this() {
            this.Url = url;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://schemas.ixdario.com/service/Invoke", RequestNamespace="http://schemas.ixdario.com/service/", ResponseNamespace="http://schemas.ixdario.com/service/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public object Invoke(Ixdario.Business.Services.Methods.ServiceMethod method) {
            object[] results = this.Invoke("Invoke", new object[] {
                        method});
            return results[0];
        }

        public void InvokeAsync(Ixdario.Business.Services.Methods.ServiceMethod method) {
            this.InvokeAsync(method, null);
        }
        
        public void InvokeAsync(Ixdario.Business.Services.Methods.ServiceMethod method, object userState) {
            if ((this.InvokeOperationCompleted == null)) {
                this.InvokeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnInvokeOperationCompleted);
            }
            this.InvokeAsync("Invoke", new object[] {
                        method}, this.InvokeOperationCompleted, userState);
        }
        
        private void OnInvokeOperationCompleted(object arg) {
            if ((this.InvokeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.InvokeCompleted(this, new InvokeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }

}
