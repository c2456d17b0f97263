#pragma warning disable 1591

namespace ZALVETIX.WS.Ger {
    using System;
    using ZALVETIX.Schema.Gerarchia;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class crea_Abbinamenti_GerarchiaRequest {
        
        public crea_Abbinamenti_GerarchiaRequest() {
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class crea_Abbinamenti_GerarchiaResponse {
        
        public crea_Abbinamenti_GerarchiaResponse() {
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class elimina_Abbinamenti_GerarchiaRequest {
        
        public elimina_Abbinamenti_GerarchiaRequest() {
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class elimina_Abbinamenti_GerarchiaResponse {
        
        public elimina_Abbinamenti_GerarchiaResponse() {
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class crea_Elementi_GerarchiaRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public creaElementiGerarchiaIN creaElementiGerarchiaIN;
        
        public crea_Elementi_GerarchiaRequest() {
        }
        
        public crea_Elementi_GerarchiaRequest(creaElementiGerarchiaIN creaElementiGerarchiaIN) {
            this.creaElementiGerarchiaIN = creaElementiGerarchiaIN;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class crea_Elementi_GerarchiaResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public creaElementiGerarchiaOUT creaElementiGerarchiaOUT;
        
        public crea_Elementi_GerarchiaResponse() {
        }
        
        public crea_Elementi_GerarchiaResponse(creaElementiGerarchiaOUT creaElementiGerarchiaOUT) {
            this.creaElementiGerarchiaOUT = creaElementiGerarchiaOUT;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class elimina_Elementi_GerarchiaRequest {
        
        public elimina_Elementi_GerarchiaRequest() {
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class elimina_Elementi_GerarchiaResponse {
        
        public elimina_Elementi_GerarchiaResponse() {
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class lista_GerarchiaRequest {
        
        public lista_GerarchiaRequest() {
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class lista_GerarchiaResponse {
        
        public lista_GerarchiaResponse() {
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class aggiusta_Posizioni_GerarchiaRequest {
        
        public aggiusta_Posizioni_GerarchiaRequest() {
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class aggiusta_Posizioni_GerarchiaResponse {
        
        public aggiusta_Posizioni_GerarchiaResponse() {
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class crea_GerarchiaRequest {
        
        public crea_GerarchiaRequest() {
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class crea_GerarchiaResponse {
        
        public crea_GerarchiaResponse() {
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class lista_Gerarchia_flatRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public ricercaGerarchiaIN ricercaGerarchiaIN;
        
        public lista_Gerarchia_flatRequest() {
        }
        
        public lista_Gerarchia_flatRequest(ricercaGerarchiaIN ricercaGerarchiaIN) {
            this.ricercaGerarchiaIN = ricercaGerarchiaIN;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class lista_Gerarchia_flatResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public ricercaGerarchiaOUT ricercaGerarchiaOUT;
        
        public lista_Gerarchia_flatResponse() {
        }
        
        public lista_Gerarchia_flatResponse(ricercaGerarchiaOUT ricercaGerarchiaOUT) {
            this.ricercaGerarchiaOUT = ricercaGerarchiaOUT;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class lista_Percorsi_GerarchiaRequest {
        
        public lista_Percorsi_GerarchiaRequest() {
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class lista_Percorsi_GerarchiaResponse {
        
        public lista_Percorsi_GerarchiaResponse() {
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class dettaglio_Elemento_GerachiaRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public dettaglioGerarchiaIN dettaglioGerarchiaIN;
        
        public dettaglio_Elemento_GerachiaRequest() {
        }
        
        public dettaglio_Elemento_GerachiaRequest(dettaglioGerarchiaIN dettaglioGerarchiaIN) {
            this.dettaglioGerarchiaIN = dettaglioGerarchiaIN;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class dettaglio_Elemento_GerachiaResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://new.webservice.namespace", Order=0)]
        public dettaglioGerarchiaOUT dettaglioGerarchiaOUT;
        
        public dettaglio_Elemento_GerachiaResponse() {
        }
        
        public dettaglio_Elemento_GerachiaResponse(dettaglioGerarchiaOUT dettaglioGerarchiaOUT) {
            this.dettaglioGerarchiaOUT = dettaglioGerarchiaOUT;
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class lista_RootRequest {
        
        public lista_RootRequest() {
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class lista_RootResponse {
        
        public lista_RootResponse() {
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class rootsRequest {
        
        public rootsRequest() {
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class rootsResponse {
        
        public rootsResponse() {
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class crea_Abbinamenti_GerarchiaCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public crea_Abbinamenti_GerarchiaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public crea_Abbinamenti_GerarchiaResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((crea_Abbinamenti_GerarchiaResponse)(this.results[0]));
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class elimina_Abbinamenti_GerarchiaCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public elimina_Abbinamenti_GerarchiaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public elimina_Abbinamenti_GerarchiaResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((elimina_Abbinamenti_GerarchiaResponse)(this.results[0]));
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class crea_Elementi_GerarchiaCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public crea_Elementi_GerarchiaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public crea_Elementi_GerarchiaResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((crea_Elementi_GerarchiaResponse)(this.results[0]));
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class elimina_Elementi_GerarchiaCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public elimina_Elementi_GerarchiaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public elimina_Elementi_GerarchiaResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((elimina_Elementi_GerarchiaResponse)(this.results[0]));
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class lista_GerarchiaCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public lista_GerarchiaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public lista_GerarchiaResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((lista_GerarchiaResponse)(this.results[0]));
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class aggiusta_Posizioni_GerarchiaCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public aggiusta_Posizioni_GerarchiaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public aggiusta_Posizioni_GerarchiaResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((aggiusta_Posizioni_GerarchiaResponse)(this.results[0]));
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class crea_GerarchiaCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public crea_GerarchiaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public crea_GerarchiaResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((crea_GerarchiaResponse)(this.results[0]));
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class lista_Gerarchia_flatCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public lista_Gerarchia_flatCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public lista_Gerarchia_flatResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((lista_Gerarchia_flatResponse)(this.results[0]));
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class lista_Percorsi_GerarchiaCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public lista_Percorsi_GerarchiaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public lista_Percorsi_GerarchiaResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((lista_Percorsi_GerarchiaResponse)(this.results[0]));
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class dettaglio_Elemento_GerachiaCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public dettaglio_Elemento_GerachiaCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public dettaglio_Elemento_GerachiaResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((dettaglio_Elemento_GerachiaResponse)(this.results[0]));
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class lista_RootCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public lista_RootCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public lista_RootResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((lista_RootResponse)(this.results[0]));
            }
        }
    }

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class rootsCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public rootsCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public rootsResponse Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((rootsResponse)(this.results[0]));
            }
        }
    }
}

#pragma warning restore 1591
