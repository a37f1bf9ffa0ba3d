/*
 * Sends one call to the SOAP service. GetResponse wraps a request string in a request body and a
 * request, passes it to Call, and returns the reply's body. Call opens a client, calls, and closes
 * it. On a fault, timeout or communication error it closes the client and returns the CallResponse
 * created before the call instead of a reply.
 */
using System;
using IxreRix.ALLPS;

namespace IxreRix.Classes.AllPS 
{
    public static class clsCalls
    {
        public static CallResponse Call(CallRequest Request)
        {

            // This is a process-wide setting, so it changes the protocol for every later
            // connection in the process, not only for this client.
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.SystemDefault;

            CallResponse Response = new CallResponse();

            using (allpsSoapClient client = new allpsSoapClient())
            {      
                try
                {    
                    client.Open();
                    Response = client.Call(Request);
                    client.Close();
                }
                catch (System.ServiceModel.FaultException)
                {
                    client.Close(); 
                }
                catch (TimeoutException)
                {
                    client.Close();
                }
                catch (System.ServiceModel.CommunicationException)
                {
                    client.Close();
                }
            }
            return Response;
        }

        public static CallResponseBody GetResponse(string request)
        {
            CallRequestBody RequestBody = new CallRequestBody(request);
            CallRequest Request = new CallRequest(RequestBody);
            CallResponse Response = Call(Request);

            return Response.Body;
        }

    }
}
