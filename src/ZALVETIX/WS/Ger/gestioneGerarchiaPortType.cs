namespace ZALVETIX.WS.Ger {
    using System;
    using ZALVETIX.Schema.Gerarchia;
    using ZALVETIX.Schema.OI;
    /// <remarks/>
    [System.ServiceModel.ServiceContractAttribute(Namespace = "http://schemas.microsoft.com/office/infopath/2003/dataFormSolution", ConfigurationName = "ZALVETIX.WS.Ger.gestioneGerarchiaPortType")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface gestioneGerarchiaPortType : EndpointContainer {
        
        // CODEGEN: Generazione di un contratto di messaggio dal momento che il nome
        // dell'elemento crea_Abbinamenti_Gerarchia del messaggio ha uno spazio dei nomi (http://schemas.microsoft.com/office/infopath/2003/dataFormSolution) diverso da quello previsto dai sistemi .NET Framework (http://tempuri.org/).
        [System.ServiceModel.OperationContractAttribute(Action="urn:crea_Abbinamenti_Gerarchia", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.ObjectModel.ObservableCollection<ZALVETIX.Schema.Gerarchia.nodo>))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        crea_Abbinamenti_GerarchiaResponse crea_Abbinamenti_Gerarchia(crea_Abbinamenti_GerarchiaRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:crea_Abbinamenti_Gerarchia", ReplyAction="*")]
        System.IAsyncResult Begincrea_Abbinamenti_Gerarchia(crea_Abbinamenti_GerarchiaRequest request, System.AsyncCallback callback, object asyncState);
        
        crea_Abbinamenti_GerarchiaResponse Endcrea_Abbinamenti_Gerarchia(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:elimina_Abbinamenti_Gerarchia", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.ObjectModel.ObservableCollection<ZALVETIX.Schema.Gerarchia.nodo>))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        elimina_Abbinamenti_GerarchiaResponse elimina_Abbinamenti_Gerarchia(elimina_Abbinamenti_GerarchiaRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:elimina_Abbinamenti_Gerarchia", ReplyAction="*")]
        System.IAsyncResult Beginelimina_Abbinamenti_Gerarchia(elimina_Abbinamenti_GerarchiaRequest request, System.AsyncCallback callback, object asyncState);
        
        elimina_Abbinamenti_GerarchiaResponse Endelimina_Abbinamenti_Gerarchia(System.IAsyncResult result);
        
        // CODEGEN: Generazione di un contratto di messaggio dal momento che il nome
        // dell'elemento crea_Elementi_Gerarchia del messaggio ha uno spazio dei nomi (http://schemas.microsoft.com/office/infopath/2003/dataFormSolution) diverso da quello previsto dai sistemi .NET Framework (http://tempuri.org/).
        [System.ServiceModel.OperationContractAttribute(Action="urn:crea_Elementi_Gerarchia", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.ObjectModel.ObservableCollection<ZALVETIX.Schema.Gerarchia.nodo>))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        crea_Elementi_GerarchiaResponse crea_Elementi_Gerarchia(crea_Elementi_GerarchiaRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:crea_Elementi_Gerarchia", ReplyAction="*")]
        System.IAsyncResult Begincrea_Elementi_Gerarchia(crea_Elementi_GerarchiaRequest request, System.AsyncCallback callback, object asyncState);
        
        crea_Elementi_GerarchiaResponse Endcrea_Elementi_Gerarchia(System.IAsyncResult result);
        
        // CODEGEN: Generazione di un contratto di messaggio dal momento che il nome
        // dell'elemento elimina_Elementi_Gerarchia del messaggio ha uno spazio dei nomi (http://schemas.microsoft.com/office/infopath/2003/dataFormSolution) diverso da quello previsto dai sistemi .NET Framework (http://tempuri.org/).
        [System.ServiceModel.OperationContractAttribute(Action="urn:elimina_Gerarchia", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.ObjectModel.ObservableCollection<ZALVETIX.Schema.Gerarchia.nodo>))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        elimina_Elementi_GerarchiaResponse elimina_Elementi_Gerarchia(elimina_Elementi_GerarchiaRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:elimina_Gerarchia", ReplyAction="*")]
        System.IAsyncResult Beginelimina_Elementi_Gerarchia(elimina_Elementi_GerarchiaRequest request, System.AsyncCallback callback, object asyncState);
        
        elimina_Elementi_GerarchiaResponse Endelimina_Elementi_Gerarchia(System.IAsyncResult result);
        
        // CODEGEN: Generazione di un contratto di messaggio dal momento che il nome
        // dell'elemento lista_Gerarchia del messaggio ha uno spazio dei nomi (http://schemas.microsoft.com/office/infopath/2003/dataFormSolution) diverso da quello previsto dai sistemi .NET Framework (http://tempuri.org/).
        [System.ServiceModel.OperationContractAttribute(Action="urn:lista_Gerarchia", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.ObjectModel.ObservableCollection<ZALVETIX.Schema.Gerarchia.nodo>))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        lista_GerarchiaResponse lista_Gerarchia(lista_GerarchiaRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:lista_Gerarchia", ReplyAction="*")]
        System.IAsyncResult Beginlista_Gerarchia(lista_GerarchiaRequest request, System.AsyncCallback callback, object asyncState);
        
        lista_GerarchiaResponse Endlista_Gerarchia(System.IAsyncResult result);
        
        // CODEGEN: Generazione di un contratto di messaggio dal momento che il nome
        // dell'elemento aggiusta_Posizioni_Gerarchia del messaggio ha uno spazio dei nomi (http://schemas.microsoft.com/office/infopath/2003/dataFormSolution) diverso da quello previsto dai sistemi .NET Framework (http://tempuri.org/).
        [System.ServiceModel.OperationContractAttribute(Action="urn:#aggiusta_Posizioni_Gerarchia", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.ObjectModel.ObservableCollection<ZALVETIX.Schema.Gerarchia.nodo>))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        aggiusta_Posizioni_GerarchiaResponse aggiusta_Posizioni_Gerarchia(aggiusta_Posizioni_GerarchiaRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#aggiusta_Posizioni_Gerarchia", ReplyAction="*")]
        System.IAsyncResult Beginaggiusta_Posizioni_Gerarchia(aggiusta_Posizioni_GerarchiaRequest request, System.AsyncCallback callback, object asyncState);
        
        aggiusta_Posizioni_GerarchiaResponse Endaggiusta_Posizioni_Gerarchia(System.IAsyncResult result);
        
        // CODEGEN: Generazione di un contratto di messaggio dal momento che il nome
        // dell'elemento crea_Gerarchia del messaggio ha uno spazio dei nomi (http://schemas.microsoft.com/office/infopath/2003/dataFormSolution) diverso da quello previsto dai sistemi .NET Framework (http://tempuri.org/).
        [System.ServiceModel.OperationContractAttribute(Action="urn:#crea_Gerarchia", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.ObjectModel.ObservableCollection<ZALVETIX.Schema.Gerarchia.nodo>))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        crea_GerarchiaResponse crea_Gerarchia(crea_GerarchiaRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#crea_Gerarchia", ReplyAction="*")]
        System.IAsyncResult Begincrea_Gerarchia(crea_GerarchiaRequest request, System.AsyncCallback callback, object asyncState);
        
        crea_GerarchiaResponse Endcrea_Gerarchia(System.IAsyncResult result);
        
        // CODEGEN: Generazione di un contratto di messaggio dal momento che il nome
        // dell'elemento lista_Gerarchia_flat del messaggio ha uno spazio dei nomi (http://schemas.microsoft.com/office/infopath/2003/dataFormSolution) diverso da quello previsto dai sistemi .NET Framework (http://tempuri.org/).
        [System.ServiceModel.OperationContractAttribute(Action="urn:#lista_Gerarchia_flat", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.ObjectModel.ObservableCollection<ZALVETIX.Schema.Gerarchia.nodo>))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        lista_Gerarchia_flatResponse lista_Gerarchia_flat(lista_Gerarchia_flatRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#lista_Gerarchia_flat", ReplyAction="*")]
        System.IAsyncResult Beginlista_Gerarchia_flat(lista_Gerarchia_flatRequest request, System.AsyncCallback callback, object asyncState);
        
        lista_Gerarchia_flatResponse Endlista_Gerarchia_flat(System.IAsyncResult result);
        
        // CODEGEN: Generazione di un contratto di messaggio dal momento che il nome
        // dell'elemento lista_Percorsi_Gerarchia del messaggio ha uno spazio dei nomi (http://schemas.microsoft.com/office/infopath/2003/dataFormSolution) diverso da quello previsto dai sistemi .NET Framework (http://tempuri.org/).
        [System.ServiceModel.OperationContractAttribute(Action="urn:lista_Percorsi_Gerarchia", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.ObjectModel.ObservableCollection<ZALVETIX.Schema.Gerarchia.nodo>))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        lista_Percorsi_GerarchiaResponse lista_Percorsi_Gerarchia(lista_Percorsi_GerarchiaRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:lista_Percorsi_Gerarchia", ReplyAction="*")]
        System.IAsyncResult Beginlista_Percorsi_Gerarchia(lista_Percorsi_GerarchiaRequest request, System.AsyncCallback callback, object asyncState);
        
        lista_Percorsi_GerarchiaResponse Endlista_Percorsi_Gerarchia(System.IAsyncResult result);
        
        // CODEGEN: Generazione di un contratto di messaggio dal momento che il nome
        // dell'elemento dettaglio_Elemento_Gerachia del messaggio ha uno spazio dei nomi (http://schemas.microsoft.com/office/infopath/2003/dataFormSolution) diverso da quello previsto dai sistemi .NET Framework (http://tempuri.org/).
        [System.ServiceModel.OperationContractAttribute(Action="urn:#dettaglio_Elemento_Gerachia", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.ObjectModel.ObservableCollection<ZALVETIX.Schema.Gerarchia.nodo>))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        dettaglio_Elemento_GerachiaResponse dettaglio_Elemento_Gerachia(dettaglio_Elemento_GerachiaRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#dettaglio_Elemento_Gerachia", ReplyAction="*")]
        System.IAsyncResult Begindettaglio_Elemento_Gerachia(dettaglio_Elemento_GerachiaRequest request, System.AsyncCallback callback, object asyncState);
        
        dettaglio_Elemento_GerachiaResponse Enddettaglio_Elemento_Gerachia(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#lista_Root", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.ObjectModel.ObservableCollection<ZALVETIX.Schema.Gerarchia.nodo>))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        lista_RootResponse lista_Root(lista_RootRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#lista_Root", ReplyAction="*")]
        System.IAsyncResult Beginlista_Root(lista_RootRequest request, System.AsyncCallback callback, object asyncState);
        
        lista_RootResponse Endlista_Root(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#roots", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(System.Collections.ObjectModel.ObservableCollection<ZALVETIX.Schema.Gerarchia.nodo>))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        rootsResponse roots(rootsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#roots", ReplyAction="*")]
        System.IAsyncResult Beginroots(rootsRequest request, System.AsyncCallback callback, object asyncState);
        
        rootsResponse Endroots(System.IAsyncResult result);
    }
}
