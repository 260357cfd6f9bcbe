#pragma warning disable 1591

namespace WELROTOR.SIX.WSNIXSR {
    using System;
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Name="TorroDor Soap", ConfigurationName="WSNIXSR.TorroDorSoap")]
    public interface TorroDorSoap {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Norbevia_x0020_Solutions_x0020_Soap/AuthenticateRequest", ReplyAction="http://tempuri.org/Norbevia_x0020_Solutions_x0020_Soap/AuthenticateRequestResponse")]
        [System.ServiceModel.FaultContractAttribute(typeof(AuthenticatedException), Action="http://tempuri.org/Norbevia_x0020_Solutions_x0020_Soap/AuthenticateRequestAuthenticatedExce" +
            "ptionFault", Name="AuthenticatedException", Namespace="http://schemas.datacontract.org/2004/07/Argo.WCF")]
        System.Guid AuthenticateRequest(string login, string password);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Norbevia_x0020_Solutions_x0020_Soap/SetLastInteraction", ReplyAction="http://tempuri.org/Norbevia_x0020_Solutions_x0020_Soap/SetLastInteractionResponse")]
        void SetLastInteraction(System.Guid sessionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Norbevia_x0020_Solutions_x0020_Soap/RemainingTimeSession", ReplyAction="http://tempuri.org/Norbevia_x0020_Solutions_x0020_Soap/RemainingTimeSessionResponse")]
        double RemainingTimeSession(System.Guid sessionId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Norbevia_x0020_Solutions_x0020_Soap/GeneratePreOccurrence", ReplyAction="http://tempuri.org/Norbevia_x0020_Solutions_x0020_Soap/GeneratePreOccurrenceResponse")]
        WELROTOR.SIX.WSNIXSR.PreOccurrenceItemOutbound GeneratePreOccurrence(WELROTOR.SIX.WSNIXSR.PreOccurrenceInbound preOccurrenceInbound);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Norbevia_x0020_Solutions_x0020_Soap/GeneratePreOccurrenceItems", ReplyAction="http://tempuri.org/Norbevia_x0020_Solutions_x0020_Soap/GeneratePreOccurrenceItemsResponse")]
        WELROTOR.SIX.WSNIXSR.PreOccurrenceItemOutbound GeneratePreOccurrenceItems(System.Guid sessionId, WELROTOR.SIX.WSNIXSR.PreOccurrenceItemInbound preOccurrenceItemInBound);
    }
}

#pragma warning restore 1591
