namespace ZALVETIX.WS.Ger
{
    using System;
    using System.ServiceModel;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class gestioneGerarchiaPortTypeClient : System.ServiceModel.ClientBase<gestioneGerarchiaPortType>, gestioneGerarchiaPortType, EndpointContainer
    {
        private System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.BeginOperationDelegate onBegincrea_Elementi_GerarchiaDelegate;
        
        private System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.EndOperationDelegate onEndcrea_Elementi_GerarchiaDelegate;
        
        private System.Threading.SendOrPostCallback oncrea_Elementi_GerarchiaCompletedDelegate;
        
        private System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.BeginOperationDelegate onBeginelimina_Elementi_GerarchiaDelegate;
        
        private System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.EndOperationDelegate onEndelimina_Elementi_GerarchiaDelegate;
        
        private System.Threading.SendOrPostCallback onelimina_Elementi_GerarchiaCompletedDelegate;
        
        private System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.BeginOperationDelegate onBeginlista_GerarchiaDelegate;
        
        private System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.EndOperationDelegate onEndlista_GerarchiaDelegate;
        
        private System.Threading.SendOrPostCallback onlista_GerarchiaCompletedDelegate;
        
        private System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.BeginOperationDelegate onBegincrea_Abbinamenti_GerarchiaDelegate;
        
        private System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.EndOperationDelegate onEndcrea_Abbinamenti_GerarchiaDelegate;
        
        private System.Threading.SendOrPostCallback oncrea_Abbinamenti_GerarchiaCompletedDelegate;
        
        private System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.BeginOperationDelegate onBeginelimina_Abbinamenti_GerarchiaDelegate;
        
        private System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.EndOperationDelegate onEndelimina_Abbinamenti_GerarchiaDelegate;
        
        private System.Threading.SendOrPostCallback onelimina_Abbinamenti_GerarchiaCompletedDelegate;
        
        private System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.BeginOperationDelegate onBeginlista_RootDelegate;
        
        private System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.EndOperationDelegate onEndlista_RootDelegate;
        
        private System.Threading.SendOrPostCallback onlista_RootCompletedDelegate;
        
        private System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.BeginOperationDelegate onBeginrootsDelegate;
        
        private System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.EndOperationDelegate onEndrootsDelegate;
        
        private System.Threading.SendOrPostCallback onrootsCompletedDelegate;
        
        private System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.BeginOperationDelegate onBeginlista_Gerarchia_flatDelegate;
        
        private System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.EndOperationDelegate onEndlista_Gerarchia_flatDelegate;
        
        private System.Threading.SendOrPostCallback onlista_Gerarchia_flatCompletedDelegate;
        
        private System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.BeginOperationDelegate onBegincrea_GerarchiaDelegate;
        
        private System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.EndOperationDelegate onEndcrea_GerarchiaDelegate;
        
        private System.Threading.SendOrPostCallback oncrea_GerarchiaCompletedDelegate;
        
        private System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.BeginOperationDelegate onBeginaggiusta_Posizioni_GerarchiaDelegate;
        
        private System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.EndOperationDelegate onEndaggiusta_Posizioni_GerarchiaDelegate;
        
        private System.Threading.SendOrPostCallback onaggiusta_Posizioni_GerarchiaCompletedDelegate;
        
        private System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.BeginOperationDelegate onBeginlista_Percorsi_GerarchiaDelegate;
        
        private System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.EndOperationDelegate onEndlista_Percorsi_GerarchiaDelegate;
        
        private System.Threading.SendOrPostCallback onlista_Percorsi_GerarchiaCompletedDelegate;
        
        private System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.BeginOperationDelegate onBegindettaglio_Elemento_GerachiaDelegate;
        
        private System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.EndOperationDelegate onEnddettaglio_Elemento_GerachiaDelegate;
        
        private System.Threading.SendOrPostCallback ondettaglio_Elemento_GerachiaCompletedDelegate;

        /// <remarks/>
        public event System.EventHandler<crea_Elementi_GerarchiaCompletedEventArgs> crea_Elementi_GerarchiaCompleted;
        /// <remarks/>
        public event System.EventHandler<elimina_Elementi_GerarchiaCompletedEventArgs> elimina_Elementi_GerarchiaCompleted;
        /// <remarks/>
        public event System.EventHandler<lista_GerarchiaCompletedEventArgs> lista_GerarchiaCompleted;
        /// <remarks/>
        public event System.EventHandler<crea_Abbinamenti_GerarchiaCompletedEventArgs> crea_Abbinamenti_GerarchiaCompleted;
        /// <remarks/>
        public event System.EventHandler<elimina_Abbinamenti_GerarchiaCompletedEventArgs> elimina_Abbinamenti_GerarchiaCompleted;
        /// <remarks/>
        public event System.EventHandler<lista_RootCompletedEventArgs> lista_RootCompleted;
        /// <remarks/>
        public event System.EventHandler<rootsCompletedEventArgs> rootsCompleted;
        /// <remarks/>
        public event System.EventHandler<lista_Gerarchia_flatCompletedEventArgs> lista_Gerarchia_flatCompleted;
        /// <remarks/>
        public event System.EventHandler<crea_GerarchiaCompletedEventArgs> crea_GerarchiaCompleted;
        /// <remarks/>
        public event System.EventHandler<aggiusta_Posizioni_GerarchiaCompletedEventArgs> aggiusta_Posizioni_GerarchiaCompleted;
        /// <remarks/>
        public event System.EventHandler<lista_Percorsi_GerarchiaCompletedEventArgs> lista_Percorsi_GerarchiaCompleted;
        /// <remarks/>
        public event System.EventHandler<dettaglio_Elemento_GerachiaCompletedEventArgs> dettaglio_Elemento_GerachiaCompleted;

        /// <remarks/>
        public gestioneGerarchiaPortTypeClient()
        {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        /// <remarks/>
        public gestioneGerarchiaPortTypeClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        /// <remarks/>
        public gestioneGerarchiaPortTypeClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }

        /// <remarks/>
        public gestioneGerarchiaPortTypeClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        /// <remarks/>
        public gestioneGerarchiaPortTypeClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
            ZALRANEXClientEndpointBehavior.SetZalranexBehavior(this.Endpoint);
        }
        
        /// <remarks/>
        public crea_Elementi_GerarchiaResponse crea_Elementi_Gerarchia(crea_Elementi_GerarchiaRequest request)
        {
            return base.Channel.crea_Elementi_Gerarchia(request);
        }

        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult Begincrea_Elementi_Gerarchia(crea_Elementi_GerarchiaRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.Begincrea_Elementi_Gerarchia(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public crea_Elementi_GerarchiaResponse Endcrea_Elementi_Gerarchia(System.IAsyncResult result)
        {
            return base.Channel.Endcrea_Elementi_Gerarchia(result);
        }
        
        private System.IAsyncResult OnBegincrea_Elementi_Gerarchia(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            crea_Elementi_GerarchiaRequest request = ((crea_Elementi_GerarchiaRequest)(inValues[0]));
            return this.Begincrea_Elementi_Gerarchia(request, callback, asyncState);
        }
        
        private object[] OnEndcrea_Elementi_Gerarchia(System.IAsyncResult result)
        {
            crea_Elementi_GerarchiaResponse retVal = this.Endcrea_Elementi_Gerarchia(result);
            return new object[] {
                    retVal};
        }
        
        private void Oncrea_Elementi_GerarchiaCompleted(object state)
        {
            if ((this.crea_Elementi_GerarchiaCompleted != null))
            {
                System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.InvokeAsyncCompletedEventArgs)(state));
                this.crea_Elementi_GerarchiaCompleted(this, new crea_Elementi_GerarchiaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void crea_Elementi_GerarchiaAsync(crea_Elementi_GerarchiaRequest request)
        {
            this.crea_Elementi_GerarchiaAsync(request, null);
        }
        
        /// <remarks/>
        public void crea_Elementi_GerarchiaAsync(crea_Elementi_GerarchiaRequest request, object userState)
        {
            if ((this.onBegincrea_Elementi_GerarchiaDelegate == null))
            {
                this.onBegincrea_Elementi_GerarchiaDelegate = new System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.BeginOperationDelegate(this.OnBegincrea_Elementi_Gerarchia);
            }
            if ((this.onEndcrea_Elementi_GerarchiaDelegate == null))
            {
                this.onEndcrea_Elementi_GerarchiaDelegate = new System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.EndOperationDelegate(this.OnEndcrea_Elementi_Gerarchia);
            }
            if ((this.oncrea_Elementi_GerarchiaCompletedDelegate == null))
            {
                this.oncrea_Elementi_GerarchiaCompletedDelegate = new System.Threading.SendOrPostCallback(this.Oncrea_Elementi_GerarchiaCompleted);
            }
            this.InvokeAsync(this.onBegincrea_Elementi_GerarchiaDelegate, new object[] {
                        request}, this.onEndcrea_Elementi_GerarchiaDelegate, this.oncrea_Elementi_GerarchiaCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public elimina_Elementi_GerarchiaResponse elimina_Elementi_Gerarchia(elimina_Elementi_GerarchiaRequest request)
        {
            return base.Channel.elimina_Elementi_Gerarchia(request);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult Beginelimina_Elementi_Gerarchia(elimina_Elementi_GerarchiaRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.Beginelimina_Elementi_Gerarchia(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public elimina_Elementi_GerarchiaResponse Endelimina_Elementi_Gerarchia(System.IAsyncResult result)
        {
            return base.Channel.Endelimina_Elementi_Gerarchia(result);
        }
        
        private System.IAsyncResult OnBeginelimina_Elementi_Gerarchia(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            elimina_Elementi_GerarchiaRequest request = ((elimina_Elementi_GerarchiaRequest)(inValues[0]));
            return this.Beginelimina_Elementi_Gerarchia(request, callback, asyncState);
        }
        
        private object[] OnEndelimina_Elementi_Gerarchia(System.IAsyncResult result)
        {
            elimina_Elementi_GerarchiaResponse retVal = this.Endelimina_Elementi_Gerarchia(result);
            return new object[] {
                    retVal};
        }
        
        private void Onelimina_Elementi_GerarchiaCompleted(object state)
        {
            if ((this.elimina_Elementi_GerarchiaCompleted != null))
            {
                System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.InvokeAsyncCompletedEventArgs)(state));
                this.elimina_Elementi_GerarchiaCompleted(this, new elimina_Elementi_GerarchiaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void elimina_Elementi_GerarchiaAsync(elimina_Elementi_GerarchiaRequest request)
        {
            this.elimina_Elementi_GerarchiaAsync(request, null);
        }
        
        /// <remarks/>
        public void elimina_Elementi_GerarchiaAsync(elimina_Elementi_GerarchiaRequest request, object userState)
        {
            if ((this.onBeginelimina_Elementi_GerarchiaDelegate == null))
            {
                this.onBeginelimina_Elementi_GerarchiaDelegate = new System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.BeginOperationDelegate(this.OnBeginelimina_Elementi_Gerarchia);
            }
            if ((this.onEndelimina_Elementi_GerarchiaDelegate == null))
            {
                this.onEndelimina_Elementi_GerarchiaDelegate = new System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.EndOperationDelegate(this.OnEndelimina_Elementi_Gerarchia);
            }
            if ((this.onelimina_Elementi_GerarchiaCompletedDelegate == null))
            {
                this.onelimina_Elementi_GerarchiaCompletedDelegate = new System.Threading.SendOrPostCallback(this.Onelimina_Elementi_GerarchiaCompleted);
            }
            this.InvokeAsync(this.onBeginelimina_Elementi_GerarchiaDelegate, new object[] {
                        request}, this.onEndelimina_Elementi_GerarchiaDelegate, this.onelimina_Elementi_GerarchiaCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public lista_GerarchiaResponse lista_Gerarchia(lista_GerarchiaRequest request)
        {
            return base.Channel.lista_Gerarchia(request);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult Beginlista_Gerarchia(lista_GerarchiaRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.Beginlista_Gerarchia(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public lista_GerarchiaResponse Endlista_Gerarchia(System.IAsyncResult result)
        {
            return base.Channel.Endlista_Gerarchia(result);
        }
        
        private System.IAsyncResult OnBeginlista_Gerarchia(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            lista_GerarchiaRequest request = ((lista_GerarchiaRequest)(inValues[0]));
            return this.Beginlista_Gerarchia(request, callback, asyncState);
        }
        
        private object[] OnEndlista_Gerarchia(System.IAsyncResult result)
        {
            lista_GerarchiaResponse retVal = this.Endlista_Gerarchia(result);
            return new object[] {
                    retVal};
        }
        
        private void Onlista_GerarchiaCompleted(object state)
        {
            if ((this.lista_GerarchiaCompleted != null))
            {
                System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.InvokeAsyncCompletedEventArgs)(state));
                this.lista_GerarchiaCompleted(this, new lista_GerarchiaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void lista_GerarchiaAsync(lista_GerarchiaRequest request)
        {
            this.lista_GerarchiaAsync(request, null);
        }
        
        /// <remarks/>
        public void lista_GerarchiaAsync(lista_GerarchiaRequest request, object userState)
        {
            if ((this.onBeginlista_GerarchiaDelegate == null))
            {
                this.onBeginlista_GerarchiaDelegate = new System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.BeginOperationDelegate(this.OnBeginlista_Gerarchia);
            }
            if ((this.onEndlista_GerarchiaDelegate == null))
            {
                this.onEndlista_GerarchiaDelegate = new System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.EndOperationDelegate(this.OnEndlista_Gerarchia);
            }
            if ((this.onlista_GerarchiaCompletedDelegate == null))
            {
                this.onlista_GerarchiaCompletedDelegate = new System.Threading.SendOrPostCallback(this.Onlista_GerarchiaCompleted);
            }
            this.InvokeAsync(this.onBeginlista_GerarchiaDelegate, new object[] {
                        request}, this.onEndlista_GerarchiaDelegate, this.onlista_GerarchiaCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public crea_Abbinamenti_GerarchiaResponse crea_Abbinamenti_Gerarchia(crea_Abbinamenti_GerarchiaRequest request)
        {
            return base.Channel.crea_Abbinamenti_Gerarchia(request);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult Begincrea_Abbinamenti_Gerarchia(crea_Abbinamenti_GerarchiaRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.Begincrea_Abbinamenti_Gerarchia(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public crea_Abbinamenti_GerarchiaResponse Endcrea_Abbinamenti_Gerarchia(System.IAsyncResult result)
        {
            return base.Channel.Endcrea_Abbinamenti_Gerarchia(result);
        }
        
        private System.IAsyncResult OnBegincrea_Abbinamenti_Gerarchia(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            crea_Abbinamenti_GerarchiaRequest request = ((crea_Abbinamenti_GerarchiaRequest)(inValues[0]));
            return this.Begincrea_Abbinamenti_Gerarchia(request, callback, asyncState);
        }
        
        private object[] OnEndcrea_Abbinamenti_Gerarchia(System.IAsyncResult result)
        {
            crea_Abbinamenti_GerarchiaResponse retVal = this.Endcrea_Abbinamenti_Gerarchia(result);
            return new object[] {
                    retVal};
        }
        
        private void Oncrea_Abbinamenti_GerarchiaCompleted(object state)
        {
            if ((this.crea_Abbinamenti_GerarchiaCompleted != null))
            {
                System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.InvokeAsyncCompletedEventArgs)(state));
                this.crea_Abbinamenti_GerarchiaCompleted(this, new crea_Abbinamenti_GerarchiaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void crea_Abbinamenti_GerarchiaAsync(crea_Abbinamenti_GerarchiaRequest request)
        {
            this.crea_Abbinamenti_GerarchiaAsync(request, null);
        }
        
        /// <remarks/>
        public void crea_Abbinamenti_GerarchiaAsync(crea_Abbinamenti_GerarchiaRequest request, object userState)
        {
            if ((this.onBegincrea_Abbinamenti_GerarchiaDelegate == null))
            {
                this.onBegincrea_Abbinamenti_GerarchiaDelegate = new System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.BeginOperationDelegate(this.OnBegincrea_Abbinamenti_Gerarchia);
            }
            if ((this.onEndcrea_Abbinamenti_GerarchiaDelegate == null))
            {
                this.onEndcrea_Abbinamenti_GerarchiaDelegate = new System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.EndOperationDelegate(this.OnEndcrea_Abbinamenti_Gerarchia);
            }
            if ((this.oncrea_Abbinamenti_GerarchiaCompletedDelegate == null))
            {
                this.oncrea_Abbinamenti_GerarchiaCompletedDelegate = new System.Threading.SendOrPostCallback(this.Oncrea_Abbinamenti_GerarchiaCompleted);
            }
            this.InvokeAsync(this.onBegincrea_Abbinamenti_GerarchiaDelegate, new object[] {
                        request}, this.onEndcrea_Abbinamenti_GerarchiaDelegate, this.oncrea_Abbinamenti_GerarchiaCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public elimina_Abbinamenti_GerarchiaResponse elimina_Abbinamenti_Gerarchia(elimina_Abbinamenti_GerarchiaRequest request)
        {
            return base.Channel.elimina_Abbinamenti_Gerarchia(request);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult Beginelimina_Abbinamenti_Gerarchia(elimina_Abbinamenti_GerarchiaRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.Beginelimina_Abbinamenti_Gerarchia(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public elimina_Abbinamenti_GerarchiaResponse Endelimina_Abbinamenti_Gerarchia(System.IAsyncResult result)
        {
            return base.Channel.Endelimina_Abbinamenti_Gerarchia(result);
        }
        
        private System.IAsyncResult OnBeginelimina_Abbinamenti_Gerarchia(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            elimina_Abbinamenti_GerarchiaRequest request = ((elimina_Abbinamenti_GerarchiaRequest)(inValues[0]));
            return this.Beginelimina_Abbinamenti_Gerarchia(request, callback, asyncState);
        }
        
        private object[] OnEndelimina_Abbinamenti_Gerarchia(System.IAsyncResult result)
        {
            elimina_Abbinamenti_GerarchiaResponse retVal = this.Endelimina_Abbinamenti_Gerarchia(result);
            return new object[] {
                    retVal};
        }
        
        private void Onelimina_Abbinamenti_GerarchiaCompleted(object state)
        {
            if ((this.elimina_Abbinamenti_GerarchiaCompleted != null))
            {
                System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.InvokeAsyncCompletedEventArgs)(state));
                this.elimina_Abbinamenti_GerarchiaCompleted(this, new elimina_Abbinamenti_GerarchiaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void elimina_Abbinamenti_GerarchiaAsync(elimina_Abbinamenti_GerarchiaRequest request)
        {
            this.elimina_Abbinamenti_GerarchiaAsync(request, null);
        }
        
        /// <remarks/>
        public void elimina_Abbinamenti_GerarchiaAsync(elimina_Abbinamenti_GerarchiaRequest request, object userState)
        {
            if ((this.onBeginelimina_Abbinamenti_GerarchiaDelegate == null))
            {
                this.onBeginelimina_Abbinamenti_GerarchiaDelegate = new System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.BeginOperationDelegate(this.OnBeginelimina_Abbinamenti_Gerarchia);
            }
            if ((this.onEndelimina_Abbinamenti_GerarchiaDelegate == null))
            {
                this.onEndelimina_Abbinamenti_GerarchiaDelegate = new System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.EndOperationDelegate(this.OnEndelimina_Abbinamenti_Gerarchia);
            }
            if ((this.onelimina_Abbinamenti_GerarchiaCompletedDelegate == null))
            {
                this.onelimina_Abbinamenti_GerarchiaCompletedDelegate = new System.Threading.SendOrPostCallback(this.Onelimina_Abbinamenti_GerarchiaCompleted);
            }
            this.InvokeAsync(this.onBeginelimina_Abbinamenti_GerarchiaDelegate, new object[] {
                        request}, this.onEndelimina_Abbinamenti_GerarchiaDelegate, this.onelimina_Abbinamenti_GerarchiaCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public lista_RootResponse lista_Root(lista_RootRequest request)
        {
            return base.Channel.lista_Root(request);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult Beginlista_Root(lista_RootRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.Beginlista_Root(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public lista_RootResponse Endlista_Root(System.IAsyncResult result)
        {
            return base.Channel.Endlista_Root(result);
        }
        
        private System.IAsyncResult OnBeginlista_Root(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            lista_RootRequest request = ((lista_RootRequest)(inValues[0]));
            return this.Beginlista_Root(request, callback, asyncState);
        }
        
        private object[] OnEndlista_Root(System.IAsyncResult result)
        {
            lista_RootResponse retVal = this.Endlista_Root(result);
            return new object[] {
                    retVal};
        }
        
        private void Onlista_RootCompleted(object state)
        {
            if ((this.lista_RootCompleted != null))
            {
                System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.InvokeAsyncCompletedEventArgs)(state));
                this.lista_RootCompleted(this, new lista_RootCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void lista_RootAsync(lista_RootRequest request)
        {
            this.lista_RootAsync(request, null);
        }
        
        /// <remarks/>
        public void lista_RootAsync(lista_RootRequest request, object userState)
        {
            if ((this.onBeginlista_RootDelegate == null))
            {
                this.onBeginlista_RootDelegate = new System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.BeginOperationDelegate(this.OnBeginlista_Root);
            }
            if ((this.onEndlista_RootDelegate == null))
            {
                this.onEndlista_RootDelegate = new System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.EndOperationDelegate(this.OnEndlista_Root);
            }
            if ((this.onlista_RootCompletedDelegate == null))
            {
                this.onlista_RootCompletedDelegate = new System.Threading.SendOrPostCallback(this.Onlista_RootCompleted);
            }
            this.InvokeAsync(this.onBeginlista_RootDelegate, new object[] {
                        request}, this.onEndlista_RootDelegate, this.onlista_RootCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public rootsResponse roots(rootsRequest request)
        {
            return base.Channel.roots(request);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult Beginroots(rootsRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.Beginroots(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public rootsResponse Endroots(System.IAsyncResult result)
        {
            return base.Channel.Endroots(result);
        }
        
        private System.IAsyncResult OnBeginroots(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            rootsRequest request = ((rootsRequest)(inValues[0]));
            return this.Beginroots(request, callback, asyncState);
        }
        
        private object[] OnEndroots(System.IAsyncResult result)
        {
            rootsResponse retVal = this.Endroots(result);
            return new object[] {
                    retVal};
        }
        
        private void OnrootsCompleted(object state)
        {
            if ((this.rootsCompleted != null))
            {
                System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.InvokeAsyncCompletedEventArgs)(state));
                this.rootsCompleted(this, new rootsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void rootsAsync(rootsRequest request)
        {
            this.rootsAsync(request, null);
        }
        
        /// <remarks/>
        public void rootsAsync(rootsRequest request, object userState)
        {
            if ((this.onBeginrootsDelegate == null))
            {
                this.onBeginrootsDelegate = new System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.BeginOperationDelegate(this.OnBeginroots);
            }
            if ((this.onEndrootsDelegate == null))
            {
                this.onEndrootsDelegate = new System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.EndOperationDelegate(this.OnEndroots);
            }
            if ((this.onrootsCompletedDelegate == null))
            {
                this.onrootsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnrootsCompleted);
            }
            this.InvokeAsync(this.onBeginrootsDelegate, new object[] {
                        request}, this.onEndrootsDelegate, this.onrootsCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public lista_Gerarchia_flatResponse lista_Gerarchia_flat(lista_Gerarchia_flatRequest request)
        {
            return base.Channel.lista_Gerarchia_flat(request);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult Beginlista_Gerarchia_flat(lista_Gerarchia_flatRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.Beginlista_Gerarchia_flat(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public lista_Gerarchia_flatResponse Endlista_Gerarchia_flat(System.IAsyncResult result)
        {
            return base.Channel.Endlista_Gerarchia_flat(result);
        }
        
        private System.IAsyncResult OnBeginlista_Gerarchia_flat(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            lista_Gerarchia_flatRequest request = ((lista_Gerarchia_flatRequest)(inValues[0]));
            return this.Beginlista_Gerarchia_flat(request, callback, asyncState);
        }
        
        private object[] OnEndlista_Gerarchia_flat(System.IAsyncResult result)
        {
            lista_Gerarchia_flatResponse retVal = this.Endlista_Gerarchia_flat(result);
            return new object[] {
                    retVal};
        }
        
        private void Onlista_Gerarchia_flatCompleted(object state)
        {
            if ((this.lista_Gerarchia_flatCompleted != null))
            {
                System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.InvokeAsyncCompletedEventArgs)(state));
                this.lista_Gerarchia_flatCompleted(this, new lista_Gerarchia_flatCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void lista_Gerarchia_flatAsync(lista_Gerarchia_flatRequest request)
        {
            this.lista_Gerarchia_flatAsync(request, null);
        }
        
        /// <remarks/>
        public void lista_Gerarchia_flatAsync(lista_Gerarchia_flatRequest request, object userState)
        {
            if ((this.onBeginlista_Gerarchia_flatDelegate == null))
            {
                this.onBeginlista_Gerarchia_flatDelegate = new System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.BeginOperationDelegate(this.OnBeginlista_Gerarchia_flat);
            }
            if ((this.onEndlista_Gerarchia_flatDelegate == null))
            {
                this.onEndlista_Gerarchia_flatDelegate = new System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.EndOperationDelegate(this.OnEndlista_Gerarchia_flat);
            }
            if ((this.onlista_Gerarchia_flatCompletedDelegate == null))
            {
                this.onlista_Gerarchia_flatCompletedDelegate = new System.Threading.SendOrPostCallback(this.Onlista_Gerarchia_flatCompleted);
            }
            this.InvokeAsync(this.onBeginlista_Gerarchia_flatDelegate, new object[] {
                        request}, this.onEndlista_Gerarchia_flatDelegate, this.onlista_Gerarchia_flatCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public crea_GerarchiaResponse crea_Gerarchia(crea_GerarchiaRequest request)
        {
            return base.Channel.crea_Gerarchia(request);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult Begincrea_Gerarchia(crea_GerarchiaRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.Begincrea_Gerarchia(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public crea_GerarchiaResponse Endcrea_Gerarchia(System.IAsyncResult result)
        {
            return base.Channel.Endcrea_Gerarchia(result);
        }
        
        private System.IAsyncResult OnBegincrea_Gerarchia(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            crea_GerarchiaRequest request = ((crea_GerarchiaRequest)(inValues[0]));
            return this.Begincrea_Gerarchia(request, callback, asyncState);
        }
        
        private object[] OnEndcrea_Gerarchia(System.IAsyncResult result)
        {
            crea_GerarchiaResponse retVal = this.Endcrea_Gerarchia(result);
            return new object[] {
                    retVal};
        }
        
        private void Oncrea_GerarchiaCompleted(object state)
        {
            if ((this.crea_GerarchiaCompleted != null))
            {
                System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.InvokeAsyncCompletedEventArgs)(state));
                this.crea_GerarchiaCompleted(this, new crea_GerarchiaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void crea_GerarchiaAsync(crea_GerarchiaRequest request)
        {
            this.crea_GerarchiaAsync(request, null);
        }
        
        /// <remarks/>
        public void crea_GerarchiaAsync(crea_GerarchiaRequest request, object userState)
        {
            if ((this.onBegincrea_GerarchiaDelegate == null))
            {
                this.onBegincrea_GerarchiaDelegate = new System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.BeginOperationDelegate(this.OnBegincrea_Gerarchia);
            }
            if ((this.onEndcrea_GerarchiaDelegate == null))
            {
                this.onEndcrea_GerarchiaDelegate = new System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.EndOperationDelegate(this.OnEndcrea_Gerarchia);
            }
            if ((this.oncrea_GerarchiaCompletedDelegate == null))
            {
                this.oncrea_GerarchiaCompletedDelegate = new System.Threading.SendOrPostCallback(this.Oncrea_GerarchiaCompleted);
            }
            this.InvokeAsync(this.onBegincrea_GerarchiaDelegate, new object[] {
                        request}, this.onEndcrea_GerarchiaDelegate, this.oncrea_GerarchiaCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public aggiusta_Posizioni_GerarchiaResponse aggiusta_Posizioni_Gerarchia(aggiusta_Posizioni_GerarchiaRequest request)
        {
            return base.Channel.aggiusta_Posizioni_Gerarchia(request);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult Beginaggiusta_Posizioni_Gerarchia(aggiusta_Posizioni_GerarchiaRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.Beginaggiusta_Posizioni_Gerarchia(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public aggiusta_Posizioni_GerarchiaResponse Endaggiusta_Posizioni_Gerarchia(System.IAsyncResult result)
        {
            return base.Channel.Endaggiusta_Posizioni_Gerarchia(result);
        }
        
        private System.IAsyncResult OnBeginaggiusta_Posizioni_Gerarchia(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            aggiusta_Posizioni_GerarchiaRequest request = ((aggiusta_Posizioni_GerarchiaRequest)(inValues[0]));
            return this.Beginaggiusta_Posizioni_Gerarchia(request, callback, asyncState);
        }
        
        private object[] OnEndaggiusta_Posizioni_Gerarchia(System.IAsyncResult result)
        {
            aggiusta_Posizioni_GerarchiaResponse retVal = this.Endaggiusta_Posizioni_Gerarchia(result);
            return new object[] {
                    retVal};
        }
        
        private void Onaggiusta_Posizioni_GerarchiaCompleted(object state)
        {
            if ((this.aggiusta_Posizioni_GerarchiaCompleted != null))
            {
                System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.InvokeAsyncCompletedEventArgs)(state));
                this.aggiusta_Posizioni_GerarchiaCompleted(this, new aggiusta_Posizioni_GerarchiaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void aggiusta_Posizioni_GerarchiaAsync(aggiusta_Posizioni_GerarchiaRequest request)
        {
            this.aggiusta_Posizioni_GerarchiaAsync(request, null);
        }
        
        /// <remarks/>
        public void aggiusta_Posizioni_GerarchiaAsync(aggiusta_Posizioni_GerarchiaRequest request, object userState)
        {
            if ((this.onBeginaggiusta_Posizioni_GerarchiaDelegate == null))
            {
                this.onBeginaggiusta_Posizioni_GerarchiaDelegate = new System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.BeginOperationDelegate(this.OnBeginaggiusta_Posizioni_Gerarchia);
            }
            if ((this.onEndaggiusta_Posizioni_GerarchiaDelegate == null))
            {
                this.onEndaggiusta_Posizioni_GerarchiaDelegate = new System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.EndOperationDelegate(this.OnEndaggiusta_Posizioni_Gerarchia);
            }
            if ((this.onaggiusta_Posizioni_GerarchiaCompletedDelegate == null))
            {
                this.onaggiusta_Posizioni_GerarchiaCompletedDelegate = new System.Threading.SendOrPostCallback(this.Onaggiusta_Posizioni_GerarchiaCompleted);
            }
            this.InvokeAsync(this.onBeginaggiusta_Posizioni_GerarchiaDelegate, new object[] {
                        request}, this.onEndaggiusta_Posizioni_GerarchiaDelegate, this.onaggiusta_Posizioni_GerarchiaCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public lista_Percorsi_GerarchiaResponse lista_Percorsi_Gerarchia(lista_Percorsi_GerarchiaRequest request)
        {
            return base.Channel.lista_Percorsi_Gerarchia(request);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult Beginlista_Percorsi_Gerarchia(lista_Percorsi_GerarchiaRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.Beginlista_Percorsi_Gerarchia(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public lista_Percorsi_GerarchiaResponse Endlista_Percorsi_Gerarchia(System.IAsyncResult result)
        {
            return base.Channel.Endlista_Percorsi_Gerarchia(result);
        }
        
        private System.IAsyncResult OnBeginlista_Percorsi_Gerarchia(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            lista_Percorsi_GerarchiaRequest request = ((lista_Percorsi_GerarchiaRequest)(inValues[0]));
            return this.Beginlista_Percorsi_Gerarchia(request, callback, asyncState);
        }
        
        private object[] OnEndlista_Percorsi_Gerarchia(System.IAsyncResult result)
        {
            lista_Percorsi_GerarchiaResponse retVal = this.Endlista_Percorsi_Gerarchia(result);
            return new object[] {
                    retVal};
        }
        
        private void Onlista_Percorsi_GerarchiaCompleted(object state)
        {
            if ((this.lista_Percorsi_GerarchiaCompleted != null))
            {
                System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.InvokeAsyncCompletedEventArgs)(state));
                this.lista_Percorsi_GerarchiaCompleted(this, new lista_Percorsi_GerarchiaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void lista_Percorsi_GerarchiaAsync(lista_Percorsi_GerarchiaRequest request)
        {
            this.lista_Percorsi_GerarchiaAsync(request, null);
        }
        
        /// <remarks/>
        public void lista_Percorsi_GerarchiaAsync(lista_Percorsi_GerarchiaRequest request, object userState)
        {
            if ((this.onBeginlista_Percorsi_GerarchiaDelegate == null))
            {
                this.onBeginlista_Percorsi_GerarchiaDelegate = new System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.BeginOperationDelegate(this.OnBeginlista_Percorsi_Gerarchia);
            }
            if ((this.onEndlista_Percorsi_GerarchiaDelegate == null))
            {
                this.onEndlista_Percorsi_GerarchiaDelegate = new System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.EndOperationDelegate(this.OnEndlista_Percorsi_Gerarchia);
            }
            if ((this.onlista_Percorsi_GerarchiaCompletedDelegate == null))
            {
                this.onlista_Percorsi_GerarchiaCompletedDelegate = new System.Threading.SendOrPostCallback(this.Onlista_Percorsi_GerarchiaCompleted);
            }
            this.InvokeAsync(this.onBeginlista_Percorsi_GerarchiaDelegate, new object[] {
                        request}, this.onEndlista_Percorsi_GerarchiaDelegate, this.onlista_Percorsi_GerarchiaCompletedDelegate, userState);
        }
        
        /// <remarks/>
        public dettaglio_Elemento_GerachiaResponse dettaglio_Elemento_Gerachia(dettaglio_Elemento_GerachiaRequest request)
        {
            return base.Channel.dettaglio_Elemento_Gerachia(request);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult Begindettaglio_Elemento_Gerachia(dettaglio_Elemento_GerachiaRequest request, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.Begindettaglio_Elemento_Gerachia(request, callback, asyncState);
        }
        
        /// <remarks/>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public dettaglio_Elemento_GerachiaResponse Enddettaglio_Elemento_Gerachia(System.IAsyncResult result)
        {
            return base.Channel.Enddettaglio_Elemento_Gerachia(result);
        }
        
        private System.IAsyncResult OnBegindettaglio_Elemento_Gerachia(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            dettaglio_Elemento_GerachiaRequest request = ((dettaglio_Elemento_GerachiaRequest)(inValues[0]));
            return this.Begindettaglio_Elemento_Gerachia(request, callback, asyncState);
        }
        
        private object[] OnEnddettaglio_Elemento_Gerachia(System.IAsyncResult result)
        {
            dettaglio_Elemento_GerachiaResponse retVal = this.Enddettaglio_Elemento_Gerachia(result);
            return new object[] {
                    retVal};
        }
        
        private void Ondettaglio_Elemento_GerachiaCompleted(object state)
        {
            if ((this.dettaglio_Elemento_GerachiaCompleted != null))
            {
                System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.InvokeAsyncCompletedEventArgs)(state));
                this.dettaglio_Elemento_GerachiaCompleted(this, new dettaglio_Elemento_GerachiaCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <remarks/>
        public void dettaglio_Elemento_GerachiaAsync(dettaglio_Elemento_GerachiaRequest request)
        {
            this.dettaglio_Elemento_GerachiaAsync(request, null);
        }
        
        /// <remarks/>
        public void dettaglio_Elemento_GerachiaAsync(dettaglio_Elemento_GerachiaRequest request, object userState)
        {
            if ((this.onBegindettaglio_Elemento_GerachiaDelegate == null))
            {
                this.onBegindettaglio_Elemento_GerachiaDelegate = new System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.BeginOperationDelegate(this.OnBegindettaglio_Elemento_Gerachia);
            }
            if ((this.onEnddettaglio_Elemento_GerachiaDelegate == null))
            {
                this.onEnddettaglio_Elemento_GerachiaDelegate = new System.ServiceModel.ClientBase<gestioneGerarchiaPortType>.EndOperationDelegate(this.OnEnddettaglio_Elemento_Gerachia);
            }
            if ((this.ondettaglio_Elemento_GerachiaCompletedDelegate == null))
            {
                this.ondettaglio_Elemento_GerachiaCompletedDelegate = new System.Threading.SendOrPostCallback(this.Ondettaglio_Elemento_GerachiaCompleted);
            }
            this.InvokeAsync(this.onBegindettaglio_Elemento_GerachiaDelegate, new object[] {
                        request}, this.onEnddettaglio_Elemento_GerachiaDelegate, this.ondettaglio_Elemento_GerachiaCompletedDelegate, userState);
        }

        System.ServiceModel.Description.ServiceEndpoint EndpointContainer.Endpoint => Endpoint;
    }
}
