namespace IxreRix.ALLPS
{
    using System.CodeDom.Compiler;
    using System.ServiceModel;
    using System.Threading.Tasks;
    
    
    [GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(Namespace="http://intecon.co.za/webservices/allps/", ConfigurationName="ALLPS.allpsSoap")]
    public interface allpsSoap
    {
        
        [OperationContractAttribute(Action="http://intecon.co.za/webservices/allps/Call", ReplyAction="*")]
        CallResponse Call(CallRequest request);
        
        [OperationContractAttribute(Action="http://intecon.co.za/webservices/allps/Call", ReplyAction="*")]
        Task<CallResponse> CallAsync(CallRequest request);
    }
}
