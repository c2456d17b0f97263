using System;
using System.ComponentModel;
using System.ServiceModel;

namespace ZALVETIX.Author.Presets.DataModel
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class gestionePresetsPortTypeClient : System.ServiceModel.ClientBase<ZALVETIX.Author.Presets.DataModel.gestionePresetsPortType>, ZALVETIX.Author.Presets.DataModel.gestionePresetsPortType, ZALVETIX.EndpointContainer {
        private System.ServiceModel.ClientBase<gestionePresetsPortType>.BeginOperationDelegate onBeginricercaPresetsDelegate;
        
        private System.ServiceModel.ClientBase<gestionePresetsPortType>.EndOperationDelegate onEndricercaPresetsDelegate;

        private System.Threading.SendOrPostCallback onricercaPresetsCompletedDelegate;

        private System.ServiceModel.ClientBase<gestionePresetsPortType>.BeginOperationDelegate onBeginaggiornaPresetsDelegate;

        private System.ServiceModel.ClientBase<gestionePresetsPortType>.EndOperationDelegate onEndaggiornaPresetsDelegate;

        private System.Threading.SendOrPostCallback onaggiornaPresetsCompletedDelegate;

        private System.ServiceModel.ClientBase<gestionePresetsPortType>.BeginOperationDelegate onBegincancellaPresetsDelegate;

        private System.ServiceModel.ClientBase<gestionePresetsPortType>.EndOperationDelegate onEndcancellaPresetsDelegate;

        private System.Threading.SendOrPostCallback oncancellaPresetsCompletedDelegate;

        private System.ServiceModel.ClientBase<gestionePresetsPortType>.BeginOperationDelegate onBegindettaglioPresetsDelegate;

        private System.ServiceModel.ClientBase<gestionePresetsPortType>.EndOperationDelegate onEnddettaglioPresetsDelegate;

        private System.Threading.SendOrPostCallback ondettaglioPresetsCompletedDelegate;

        private System.ServiceModel.ClientBase<gestionePresetsPortType>.BeginOperationDelegate onBegindettaglioPresetsExportDelegate;

        private System.ServiceModel.ClientBase<gestionePresetsPortType>.EndOperationDelegate onEnddettaglioPresetsExportDelegate;

        private System.Threading.SendOrPostCallback ondettaglioPresetsExportCompletedDelegate;

        public event System.EventHandler<ricercaPresetsCompletedEventArgs> ricercaPresetsCompleted;
        
        public event System.EventHandler<aggiornaPresetsCompletedEventArgs> aggiornaPresetsCompleted;
        
        public event System.EventHandler<cancellaPresetsCompletedEventArgs> cancellaPresetsCompleted;
        
        public event System.EventHandler<dettaglioPresetsCompletedEventArgs> dettaglioPresetsCompleted;
        
        public event System.EventHandler<dettaglioPresetsExportCompletedEventArgs> dettaglioPresetsExportCompleted;

        public gestionePresetsPortTypeClient()
        {
            ZALVETIX.ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }

        public gestionePresetsPortTypeClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
            ZALVETIX.ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public gestionePresetsPortTypeClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
            ZALVETIX.ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public gestionePresetsPortTypeClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
            ZALVETIX.ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        public gestionePresetsPortTypeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
            ZALVETIX.ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }

        public ricercaPresetsResponse ricercaPresets(ricercaPresetsRequest request) {
            return base.Channel.ricercaPresets(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginricercaPresets(ricercaPresetsRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginricercaPresets(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public ricercaPresetsResponse EndricercaPresets(System.IAsyncResult result)
        {
            return base.Channel.EndricercaPresets(result);
        }
        
        private System.IAsyncResult OnBeginricercaPresets(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            ricercaPresetsRequest inValue0;
            inValue0 = ((ricercaPresetsRequest)(inValues[0]));
            return BeginricercaPresets(inValue0, callback, asyncState);
        }
        
        private object[] OnEndricercaPresets(System.IAsyncResult result)
        {
            ricercaPresetsResponse response;
            response = this.EndricercaPresets(result);
            return new object[] {
                        response};
        }
        
        private void OnricercaPresetsCompleted(object state)
        {
            if ((this.ricercaPresetsCompleted != null))
            {
                System.ServiceModel.ClientBase<ZALVETIX.Author.Presets.DataModel.gestionePresetsPortType>.InvokeAsyncCompletedEventArgs e;
                e = ((System.ServiceModel.ClientBase<ZALVETIX.Author.Presets.DataModel.gestionePresetsPortType>.InvokeAsyncCompletedEventArgs)(state));
                this.ricercaPresetsCompleted(this, new ricercaPresetsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ricercaPresetsAsync(ricercaPresetsRequest request)
        {
            this.ricercaPresetsAsync(request, null);
        }
        
        public void ricercaPresetsAsync(ricercaPresetsRequest request, object userState)
        {
            if ((this.onBeginricercaPresetsDelegate == null))
            {
                this.onBeginricercaPresetsDelegate = new System.ServiceModel.ClientBase<ZALVETIX.Author.Presets.DataModel.gestionePresetsPortType>.BeginOperationDelegate(this.OnBeginricercaPresets);
            }
            if ((this.onEndricercaPresetsDelegate == null))
            {
                this.onEndricercaPresetsDelegate = new System.ServiceModel.ClientBase<ZALVETIX.Author.Presets.DataModel.gestionePresetsPortType>.EndOperationDelegate(this.OnEndricercaPresets);
            }
            if ((this.onricercaPresetsCompletedDelegate == null))
            {
                this.onricercaPresetsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnricercaPresetsCompleted);
            }
            base.InvokeAsync(this.onBeginricercaPresetsDelegate, new object[] {
                        request}, this.onEndricercaPresetsDelegate, this.onricercaPresetsCompletedDelegate, userState);
        }
        
        public aggiornaPresetsResponse aggiornaPresets(aggiornaPresetsRequest request) {
            return base.Channel.aggiornaPresets(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginaggiornaPresets(aggiornaPresetsRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginaggiornaPresets(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public aggiornaPresetsResponse EndaggiornaPresets(System.IAsyncResult result)
        {
            return base.Channel.EndaggiornaPresets(result);
        }
        
        private System.IAsyncResult OnBeginaggiornaPresets(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            aggiornaPresetsRequest inValue0;
            inValue0 = ((aggiornaPresetsRequest)(inValues[0]));
            return BeginaggiornaPresets(inValue0, callback, asyncState);
        }
        
        private object[] OnEndaggiornaPresets(System.IAsyncResult result)
        {
            aggiornaPresetsResponse response;
            response = this.EndaggiornaPresets(result);
            return new object[] {
                        response};
        }
        
        private void OnaggiornaPresetsCompleted(object state)
        {
            if ((this.aggiornaPresetsCompleted != null))
            {
                System.ServiceModel.ClientBase<ZALVETIX.Author.Presets.DataModel.gestionePresetsPortType>.InvokeAsyncCompletedEventArgs e;
                e = ((System.ServiceModel.ClientBase<ZALVETIX.Author.Presets.DataModel.gestionePresetsPortType>.InvokeAsyncCompletedEventArgs)(state));
                this.aggiornaPresetsCompleted(this, new aggiornaPresetsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void aggiornaPresetsAsync(aggiornaPresetsRequest request)
        {
            this.aggiornaPresetsAsync(request, null);
        }
        
        public void aggiornaPresetsAsync(aggiornaPresetsRequest request, object userState)
        {
            if ((this.onBeginaggiornaPresetsDelegate == null))
            {
                this.onBeginaggiornaPresetsDelegate = new System.ServiceModel.ClientBase<ZALVETIX.Author.Presets.DataModel.gestionePresetsPortType>.BeginOperationDelegate(this.OnBeginaggiornaPresets);
            }
            if ((this.onEndaggiornaPresetsDelegate == null))
            {
                this.onEndaggiornaPresetsDelegate = new System.ServiceModel.ClientBase<ZALVETIX.Author.Presets.DataModel.gestionePresetsPortType>.EndOperationDelegate(this.OnEndaggiornaPresets);
            }
            if ((this.onaggiornaPresetsCompletedDelegate == null))
            {
                this.onaggiornaPresetsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnaggiornaPresetsCompleted);
            }
            base.InvokeAsync(this.onBeginaggiornaPresetsDelegate, new object[] {
                        request}, this.onEndaggiornaPresetsDelegate, this.onaggiornaPresetsCompletedDelegate, userState);
        }

        public cancellaPresetsResponse cancellaPresets(cancellaPresetsRequest request) {
            return base.Channel.cancellaPresets(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BegincancellaPresets(cancellaPresetsRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BegincancellaPresets(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public cancellaPresetsResponse EndcancellaPresets(System.IAsyncResult result)
        {
            return base.Channel.EndcancellaPresets(result);
        }
        
        private System.IAsyncResult OnBegincancellaPresets(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            cancellaPresetsRequest inValue0;
            inValue0 = ((cancellaPresetsRequest)(inValues[0]));
            return BegincancellaPresets(inValue0, callback, asyncState);
        }
        
        private object[] OnEndcancellaPresets(System.IAsyncResult result)
        {
            cancellaPresetsResponse response;
            response = this.EndcancellaPresets(result);
            return new object[] {
                        response};
        }
        
        private void OncancellaPresetsCompleted(object state)
        {
            if ((this.cancellaPresetsCompleted != null))
            {
                System.ServiceModel.ClientBase<ZALVETIX.Author.Presets.DataModel.gestionePresetsPortType>.InvokeAsyncCompletedEventArgs e;
                e = ((System.ServiceModel.ClientBase<ZALVETIX.Author.Presets.DataModel.gestionePresetsPortType>.InvokeAsyncCompletedEventArgs)(state));
                this.cancellaPresetsCompleted(this, new cancellaPresetsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void cancellaPresetsAsync(cancellaPresetsRequest request)
        {
            this.cancellaPresetsAsync(request, null);
        }
        
        public void cancellaPresetsAsync(cancellaPresetsRequest request, object userState)
        {
            if ((this.onBegincancellaPresetsDelegate == null))
            {
                this.onBegincancellaPresetsDelegate = new System.ServiceModel.ClientBase<ZALVETIX.Author.Presets.DataModel.gestionePresetsPortType>.BeginOperationDelegate(this.OnBegincancellaPresets);
            }
            if ((this.onEndcancellaPresetsDelegate == null))
            {
                this.onEndcancellaPresetsDelegate = new System.ServiceModel.ClientBase<ZALVETIX.Author.Presets.DataModel.gestionePresetsPortType>.EndOperationDelegate(this.OnEndcancellaPresets);
            }
            if ((this.oncancellaPresetsCompletedDelegate == null))
            {
                this.oncancellaPresetsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OncancellaPresetsCompleted);
            }
            base.InvokeAsync(this.onBegincancellaPresetsDelegate, new object[] {
                        request}, this.onEndcancellaPresetsDelegate, this.oncancellaPresetsCompletedDelegate, userState);
        }
        
        public dettaglioPresetsResponse dettaglioPresets(dettaglioPresetsRequest request) {
            return base.Channel.dettaglioPresets(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BegindettaglioPresets(dettaglioPresetsRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BegindettaglioPresets(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public dettaglioPresetsResponse EnddettaglioPresets(System.IAsyncResult result)
        {
            return base.Channel.EnddettaglioPresets(result);
        }
        
        private System.IAsyncResult OnBegindettaglioPresets(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            dettaglioPresetsRequest inValue0;
            inValue0 = ((dettaglioPresetsRequest)(inValues[0]));
            return BegindettaglioPresets(inValue0, callback, asyncState);
        }
        
        private object[] OnEnddettaglioPresets(System.IAsyncResult result)
        {
            dettaglioPresetsResponse response;
            response = this.EnddettaglioPresets(result);
            return new object[] {
                        response};
        }
        
        private void OndettaglioPresetsCompleted(object state)
        {
            if ((this.dettaglioPresetsCompleted != null))
            {
                System.ServiceModel.ClientBase<ZALVETIX.Author.Presets.DataModel.gestionePresetsPortType>.InvokeAsyncCompletedEventArgs e;
                e = ((System.ServiceModel.ClientBase<ZALVETIX.Author.Presets.DataModel.gestionePresetsPortType>.InvokeAsyncCompletedEventArgs)(state));
                this.dettaglioPresetsCompleted(this, new dettaglioPresetsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void dettaglioPresetsAsync(dettaglioPresetsRequest request)
        {
            this.dettaglioPresetsAsync(request, null);
        }
        
        public void dettaglioPresetsAsync(dettaglioPresetsRequest request, object userState)
        {
            if ((this.onBegindettaglioPresetsDelegate == null))
            {
                this.onBegindettaglioPresetsDelegate = new System.ServiceModel.ClientBase<ZALVETIX.Author.Presets.DataModel.gestionePresetsPortType>.BeginOperationDelegate(this.OnBegindettaglioPresets);
            }
            if ((this.onEnddettaglioPresetsDelegate == null))
            {
                this.onEnddettaglioPresetsDelegate = new System.ServiceModel.ClientBase<ZALVETIX.Author.Presets.DataModel.gestionePresetsPortType>.EndOperationDelegate(this.OnEnddettaglioPresets);
            }
            if ((this.ondettaglioPresetsCompletedDelegate == null))
            {
                this.ondettaglioPresetsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OndettaglioPresetsCompleted);
            }
            base.InvokeAsync(this.onBegindettaglioPresetsDelegate, new object[] {
                        request}, this.onEnddettaglioPresetsDelegate, this.ondettaglioPresetsCompletedDelegate, userState);
        }
        
        public dettaglioPresetsExportResponse dettaglioPresetsExport(dettaglioPresetsExportRequest request) {
            return base.Channel.dettaglioPresetsExport(request);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BegindettaglioPresetsExport(dettaglioPresetsExportRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BegindettaglioPresetsExport(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public dettaglioPresetsExportResponse EnddettaglioPresetsExport(System.IAsyncResult result)
        {
            return base.Channel.EnddettaglioPresetsExport(result);
        }
        
        private System.IAsyncResult OnBegindettaglioPresetsExport(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            dettaglioPresetsExportRequest inValue0;
            inValue0 = ((dettaglioPresetsExportRequest)(inValues[0]));
            return BegindettaglioPresetsExport(inValue0, callback, asyncState);
        }
        
        private object[] OnEnddettaglioPresetsExport(System.IAsyncResult result)
        {
            dettaglioPresetsExportResponse response;
            response = this.EnddettaglioPresetsExport(result);
            return new object[] {
                        response};
        }
        
        private void OndettaglioPresetsExportCompleted(object state)
        {
            if ((this.dettaglioPresetsExportCompleted != null))
            {
                System.ServiceModel.ClientBase<ZALVETIX.Author.Presets.DataModel.gestionePresetsPortType>.InvokeAsyncCompletedEventArgs e;
                e = ((System.ServiceModel.ClientBase<ZALVETIX.Author.Presets.DataModel.gestionePresetsPortType>.InvokeAsyncCompletedEventArgs)(state));
                this.dettaglioPresetsExportCompleted(this, new dettaglioPresetsExportCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void dettaglioPresetsExportAsync(dettaglioPresetsExportRequest request)
        {
            this.dettaglioPresetsExportAsync(request, null);
        }
        
        public void dettaglioPresetsExportAsync(dettaglioPresetsExportRequest request, object userState)
        {
            if ((this.onBegindettaglioPresetsExportDelegate == null))
            {
                this.onBegindettaglioPresetsExportDelegate = new System.ServiceModel.ClientBase<ZALVETIX.Author.Presets.DataModel.gestionePresetsPortType>.BeginOperationDelegate(this.OnBegindettaglioPresetsExport);
            }
            if ((this.onEnddettaglioPresetsExportDelegate == null))
            {
                this.onEnddettaglioPresetsExportDelegate = new System.ServiceModel.ClientBase<ZALVETIX.Author.Presets.DataModel.gestionePresetsPortType>.EndOperationDelegate(this.OnEnddettaglioPresetsExport);
            }
            if ((this.ondettaglioPresetsExportCompletedDelegate == null))
            {
                this.ondettaglioPresetsExportCompletedDelegate = new System.Threading.SendOrPostCallback(this.OndettaglioPresetsExportCompleted);
            }
            base.InvokeAsync(this.onBegindettaglioPresetsExportDelegate, new object[] {
                        request}, this.onEnddettaglioPresetsExportDelegate, this.ondettaglioPresetsExportCompletedDelegate, userState);
        }
    
        System.ServiceModel.Description.ServiceEndpoint ZALVETIX.EndpointContainer.Endpoint
        {
            get
            {
                return base.Endpoint;
            }
        }
    }
}
