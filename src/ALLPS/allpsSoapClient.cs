/*
 * Message contracts and client proxy for the collection service's one SOAP operation, Call. A
 * request string travels in CallRequestBody inside CallRequest, and the reply text comes back in
 * CallResponseBody.CallResult. allpsSoapClient hands Call and CallAsync straight to the WCF
 * channel of the allpsSoap contract.
 */
namespace IxreRix.ALLPS
{
    using System.Runtime.Serialization;
    using System.ServiceModel;
    
    
    [MessageContractAttribute(IsWrapped=false)]
    public partial class CallRequest
    {
        
        /// <summary>
        /// IsWrapped false puts this member directly in the SOAP body as the element Call in the
        /// service's namespace.
        /// </summary>
        [MessageBodyMemberAttribute(Name="Call", Namespace="http://intecon.co.za/webservices/allps/", Order=0)]
        public CallRequestBody Body;
        
        public CallRequest(CallRequestBody Body)
        {
            this.Body = Body;
        }
    }
    
    [DataContractAttribute(Namespace="http://intecon.co.za/webservices/allps/")]
    public partial class CallRequestBody
    {
        
        /// <summary>
        /// With EmitDefaultValue false, a null request is left out of the message instead of being
        /// sent as a nil element.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string request;
        
        public CallRequestBody(string request)
        {
            this.request = request;
        }
    }
    
    [MessageContractAttribute(IsWrapped=false)]
    public partial class CallResponse
    {
        
        [MessageBodyMemberAttribute(Name="CallResponse", Namespace="http://intecon.co.za/webservices/allps/", Order=0)]
        public CallResponseBody Body;
        
        public CallResponse()
        {
        }
        
        public CallResponse(CallResponseBody Body)
        {
            this.Body = Body;
        }
    }
    
    [DataContractAttribute(Namespace="http://intecon.co.za/webservices/allps/")]
    public partial class CallResponseBody
    {
        
        [DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string CallResult;
        
        public CallResponseBody()
        {
        }
    }
    
    public partial class allpsSoapClient : ClientBase<allpsSoap>, allpsSoap
    {
        
        /// <summary>
        /// The parameterless ClientBase constructor takes the endpoint for allpsSoap from the
        /// application's configuration.
        /// </summary>
        public allpsSoapClient()
        {
        }
        
        public CallResponse Call(CallRequest request)
        {
            return base.Channel.Call(request);
        }
        
        public System.Threading.Tasks.Task<CallResponse> CallAsync(CallRequest request)
        {
            return base.Channel.CallAsync(request);
        }
    }
}
