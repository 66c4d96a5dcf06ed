namespace UBIK.Module.Push.PService {
    using System.ServiceModel;
    using System.Diagnostics;
    using System;

    using UBIK.Service.DTO.V223;

    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class UBIKPushClient : System.ServiceModel.ClientBase<UBIK.Module.Push.PService.IUBIKPush>, UBIK.Module.Push.PService.IUBIKPush {
        
        public UBIKPushClient() {
        }
        
        public UBIKPushClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public UBIKPushClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public UBIKPushClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public UBIKPushClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public UBIK.Service.DTO.V223.PushEnvelope GetPushData(string token, string knownPushStatus, UBIK.Service.DTO.V223.PushDataArguments arguments) {
            return base.Channel.GetPushData(token, knownPushStatus, arguments);
        }
        
        public UBIK.Service.DTO.V223.PushParameterInformation GetActivatedPushParameters(string token) {
            return base.Channel.GetActivatedPushParameters(token);
        }
        
        public bool AddPushData(string token, UBIK.Service.DTO.V223.PushUpdateDefinition data) {
            return base.Channel.AddPushData(token, data);
        }
        
        public void Reset(string token) {
            base.Channel.Reset(token);
        }
        
        public string DebugInfo(string token) {
            return base.Channel.DebugInfo(token);
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="PService.IUBIKPush")]
    public interface IUBIKPush {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUBIKPush_V230/GetPushData", ReplyAction="http://tempuri.org/IUBIKPush_V230/GetPushDataResponse")]
        UBIK.Service.DTO.V223.PushEnvelope GetPushData(string token, string knownPushStatus, UBIK.Service.DTO.V223.PushDataArguments arguments);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUBIKPush_V230/GetActivatedPushParameters", ReplyAction="http://tempuri.org/IUBIKPush_V230/GetActivatedPushParametersResponse")]
        UBIK.Service.DTO.V223.PushParameterInformation GetActivatedPushParameters(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUBIKPush_V230/AddPushData", ReplyAction="http://tempuri.org/IUBIKPush_V230/AddPushDataResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(UBIK.Service.DTO.V243.PopUpText))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(UBIK.Service.DTO.V223.UpdateContentHierarchy))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(UBIK.Service.DTO.V223.UpdateMetaDefinitions))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(UBIK.Service.DTO.V223.UpdateDeviceStatus))]
        bool AddPushData(string token, UBIK.Service.DTO.V223.PushUpdateDefinition data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUBIKPush_V230/Reset", ReplyAction="http://tempuri.org/IUBIKPush_V230/ResetResponse")]
        void Reset(string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUBIKPush_V230/DebugInfo", ReplyAction="http://tempuri.org/IUBIKPush_V230/DebugInfoResponse")]
        string DebugInfo(string token);
    }
}
