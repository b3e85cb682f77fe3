// Host stand-in: IIS hands HttpContext.Current to WCF operations in ASP.NET compatibility mode,
// Mono's WCF does not. This endpoint behavior, registered under behaviorExtensions in web.config,
// sets HttpContext.Current on each request from OperationContext.Current.RequestContext, whose
// property Context.Source is the request's HttpContext under Mono (reached by reflection).
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Web;

namespace OA.Host
{
    public class HttpContextBehavior : BehaviorExtensionElement, IEndpointBehavior, IDispatchMessageInspector
    {
        public override Type BehaviorType
        {
            get { return typeof(HttpContextBehavior); }
        }

        protected override object CreateBehavior()
        {
            return new HttpContextBehavior();
        }

        public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
        {
            object objRequest = OperationContext.Current.RequestContext;
            object objContext = GetProperty(objRequest, "Context");
            HttpContext objHttp = GetProperty(objContext, "Source") as HttpContext;
            // When the reflected chain yields no HttpContext, HttpContext.Current is left as it
            // was, whereas IIS in ASP.NET compatibility mode supplies it for every operation.
            if (objHttp != null)
                HttpContext.Current = objHttp;
            return null;
        }

        private static object GetProperty(object objTarget, string strName)
        {
            if (objTarget == null)
                return null;
            System.Reflection.PropertyInfo objProp = objTarget.GetType().GetProperty(strName,
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            return objProp == null ? null : objProp.GetValue(objTarget, null);
        }

        public void BeforeSendReply(ref Message reply, object correlationState)
        {
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            endpointDispatcher.DispatchRuntime.MessageInspectors.Add(this);
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }
    }
}
