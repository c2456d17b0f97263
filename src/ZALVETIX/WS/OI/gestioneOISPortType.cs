namespace ZALVETIX.WS.OI {
    using System;
    using ZALVETIX.Schema.OI;
    /// <remarks/>
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.microsoft.com/office/infopath/2003/dataFormSolution", ConfigurationName="ZALVETIX.WS.OI.gestioneOISPortType")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface gestioneOISPortType : EndpointContainer {
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#aggiornaOIS", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ZALVETIX.Schema.OI.riferimento_oi))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        aggiornaOISResponse aggiornaOIS(aggiornaOISRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#aggiornaOIS", ReplyAction="*")]
        System.IAsyncResult BeginaggiornaOIS(aggiornaOISRequest request, System.AsyncCallback callback, object asyncState);
        
        aggiornaOISResponse EndaggiornaOIS(System.IAsyncResult result);
        
        // CODEGEN: Generazione di un contratto di messaggio dal momento che il nome
        // dell'elemento cancellaOIS del messaggio ha uno spazio dei nomi (http://schemas.microsoft.com/office/infopath/2003/dataFormSolution) diverso da quello previsto dai sistemi .NET Framework (http://tempuri.org/).
        [System.ServiceModel.OperationContractAttribute(Action="urn:#cancellaOIS", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ZALVETIX.Schema.OI.riferimento_oi))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        cancellaOISResponse cancellaOIS(cancellaOISRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#cancellaOIS", ReplyAction="*")]
        System.IAsyncResult BegincancellaOIS(cancellaOISRequest request, System.AsyncCallback callback, object asyncState);
        
        cancellaOISResponse EndcancellaOIS(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#dettaglioOIS", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ZALVETIX.Schema.OI.riferimento_oi))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        dettaglioOISResponse dettaglioOIS(dettaglioOISRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#dettaglioOIS", ReplyAction="*")]
        System.IAsyncResult BegindettaglioOIS(dettaglioOISRequest request, System.AsyncCallback callback, object asyncState);
        
        dettaglioOISResponse EnddettaglioOIS(System.IAsyncResult result);
        
        // CODEGEN: Generazione di un contratto di messaggio dal momento che il nome
        // dell'elemento cancellaOISNonAbbinati del messaggio ha uno spazio dei nomi (http://schemas.microsoft.com/office/infopath/2003/dataFormSolution) diverso da quello previsto dai sistemi .NET Framework (http://tempuri.org/).
        [System.ServiceModel.OperationContractAttribute(Action="urn:#cancellaOISNonAbbinati", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ZALVETIX.Schema.OI.riferimento_oi))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        cancellaOISNonAbbinatiResponse cancellaOISNonAbbinati(cancellaOISNonAbbinatiRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#cancellaOISNonAbbinati", ReplyAction="*")]
        System.IAsyncResult BegincancellaOISNonAbbinati(cancellaOISNonAbbinatiRequest request, System.AsyncCallback callback, object asyncState);
        
        cancellaOISNonAbbinatiResponse EndcancellaOISNonAbbinati(System.IAsyncResult result);
        
        // CODEGEN: Generazione di un contratto di messaggio dal momento che il nome
        // dell'elemento listaOISNonAbbinati del messaggio ha uno spazio dei nomi (http://schemas.microsoft.com/office/infopath/2003/dataFormSolution) diverso da quello previsto dai sistemi .NET Framework (http://tempuri.org/).
        [System.ServiceModel.OperationContractAttribute(Action="urn:#listaOISNonAbbinati", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ZALVETIX.Schema.OI.riferimento_oi))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        listaOISNonAbbinatiResponse listaOISNonAbbinati(listaOISNonAbbinatiRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#listaOISNonAbbinati", ReplyAction="*")]
        System.IAsyncResult BeginlistaOISNonAbbinati(listaOISNonAbbinatiRequest request, System.AsyncCallback callback, object asyncState);
        
        listaOISNonAbbinatiResponse EndlistaOISNonAbbinati(System.IAsyncResult result);
        
        // CODEGEN: Generazione di un contratto di messaggio dal momento che il nome
        // dell'elemento listaOIS_Canvas del messaggio ha uno spazio dei nomi (http://schemas.microsoft.com/office/infopath/2003/dataFormSolution) diverso da quello previsto dai sistemi .NET Framework (http://tempuri.org/).
        [System.ServiceModel.OperationContractAttribute(Action="urn:#listaOIS_Canvas", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ZALVETIX.Schema.OI.riferimento_oi))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        listaOIS_CanvasResponse listaOIS_Canvas(listaOIS_CanvasRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#listaOIS_Canvas", ReplyAction="*")]
        System.IAsyncResult BeginlistaOIS_Canvas(listaOIS_CanvasRequest request, System.AsyncCallback callback, object asyncState);
        
        listaOIS_CanvasResponse EndlistaOIS_Canvas(System.IAsyncResult result);
        
        // CODEGEN: Generazione di un contratto di messaggio dal momento che il nome
        // dell'elemento listaEKBDoveUsato del messaggio ha uno spazio dei nomi (http://schemas.microsoft.com/office/infopath/2003/dataFormSolution) diverso da quello previsto dai sistemi .NET Framework (http://tempuri.org/).
        [System.ServiceModel.OperationContractAttribute(Action="urn:#listaEKBDoveUsato", ReplyAction="*")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(ZALVETIX.Schema.OI.riferimento_oi))]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        listaEKBDoveUsatoResponse listaEKBDoveUsato(listaEKBDoveUsatoRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#listaEKBDoveUsato", ReplyAction="*")]
        System.IAsyncResult BeginlistaEKBDoveUsato(listaEKBDoveUsatoRequest request, System.AsyncCallback callback, object asyncState);
        
        listaEKBDoveUsatoResponse EndlistaEKBDoveUsato(System.IAsyncResult result);
    }
}
