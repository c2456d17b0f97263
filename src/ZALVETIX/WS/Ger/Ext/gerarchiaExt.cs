namespace ZALVETIX.WS.Ger.Ext {
    using System;
    
    /// <remarks/>
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://new.webservice.namespace", ConfigurationName="ZALVETIX.WS.Ger.Ext.gerarchiaExt")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface gerarchiaExt : EndpointContainer {
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:deleteGerarchia", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        deleteGerarchiaResponse deleteGerarchia(deleteGerarchiaRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:deleteGerarchia", ReplyAction="*")]
        System.IAsyncResult BegindeleteGerarchia(deleteGerarchiaRequest request, System.AsyncCallback callback, object asyncState);
        
        deleteGerarchiaResponse EnddeleteGerarchia(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:deleteElementiNonAbbinati", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        deleteElementiNonAbbinatiResponse deleteElementiNonAbbinati(deleteElementiNonAbbinatiRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:deleteElementiNonAbbinati", ReplyAction="*")]
        System.IAsyncResult BegindeleteElementiNonAbbinati(deleteElementiNonAbbinatiRequest request, System.AsyncCallback callback, object asyncState);
        
        deleteElementiNonAbbinatiResponse EnddeleteElementiNonAbbinati(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:listElementiNonAbbinati", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        listElementiNonAbbinatiResponse listElementiNonAbbinati(listElementiNonAbbinatiRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:listElementiNonAbbinati", ReplyAction="*")]
        System.IAsyncResult BeginlistElementiNonAbbinati(listElementiNonAbbinatiRequest request, System.AsyncCallback callback, object asyncState);
        
        listElementiNonAbbinatiResponse EndlistElementiNonAbbinati(System.IAsyncResult result);
    }
}
