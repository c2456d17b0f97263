namespace ZALVETIX.WS.Utils.Command {
    using System;
    
    /// <remarks/>
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://schemas.microsoft.com/office/infopath/2003/dataFormSolution", ConfigurationName="ZALVETIX.WS.Utils.Command.CommandPortType")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface CommandPortType {
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:toExecute", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        toExecuteResponse toExecute(toExecuteRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:toExecute", ReplyAction="*")]
        System.IAsyncResult BegintoExecute(toExecuteRequest request, System.AsyncCallback callback, object asyncState);
        
        toExecuteResponse EndtoExecute(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="urn:#toExecute_NoResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        void toExecute_NoResponse(toExecuteRequest request);
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, AsyncPattern=true, Action="urn:#toExecute_NoResponse")]
        System.IAsyncResult BegintoExecute_NoResponse(toExecuteRequest request, System.AsyncCallback callback, object asyncState);
        
        void EndtoExecute_NoResponse(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="urn:#toExecute_NoResponse_With", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        toExecute_NoResponse_WithResponse toExecute_NoResponse_With(toExecute_NoResponse_WithRequest request);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="urn:#toExecute_NoResponse_With", ReplyAction="*")]
        System.IAsyncResult BegintoExecute_NoResponse_With(toExecute_NoResponse_WithRequest request, System.AsyncCallback callback, object asyncState);
        
        toExecute_NoResponse_WithResponse EndtoExecute_NoResponse_With(System.IAsyncResult result);
    }
}
