using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Security;
using AlmeLia.Common;

namespace AlmeLia.Common
{
    /// <summary>
    /// JSON-over-POST contract for the authentication service.
    /// </summary>
    [ServiceContract]
    public interface IAuthSvc
    {
        /// <summary>
        /// With the Bare body style, the request body is the parameter object itself and the
        /// response is the result object itself, neither wrapped in an operation-name element.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
        ResponseFormat = WebMessageFormat.Json,
        RequestFormat = WebMessageFormat.Json,
        BodyStyle = WebMessageBodyStyle.Bare,
        UriTemplate = "Authenticate")]
        ResponseInfo.UserInfo Authenticate(RequestInfo.Service objAuth);
    }

    /// <summary>
    /// JSON-over-POST contract for the navigator service. Every operation takes one bare request
    /// object and returns a list.
    /// </summary>
    [ServiceContract]
    public interface INavigator
    {

        /// <summary>
        /// The UriTemplate values are relative to the service's base address, so renaming one
        /// changes the URL clients call.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
        ResponseFormat = WebMessageFormat.Json,
        RequestFormat = WebMessageFormat.Json,
        BodyStyle = WebMessageBodyStyle.Bare,
        UriTemplate = "Notification")]
        List<ResponseInfo.Notification> Notification(RequestInfo.Notification objNot);

        [OperationContract]
        [WebInvoke(Method = "POST",
        ResponseFormat = WebMessageFormat.Json,
        RequestFormat = WebMessageFormat.Json,
        BodyStyle = WebMessageBodyStyle.Bare,
        UriTemplate = "Quotes")]
        List<ResponseInfo.Quotes> Quotes(RequestInfo.Quotes objQuote);

        [OperationContract]
        [WebInvoke(Method = "POST",
        ResponseFormat = WebMessageFormat.Json,
        RequestFormat = WebMessageFormat.Json,
        BodyStyle = WebMessageBodyStyle.Bare,
        UriTemplate = "Navigators")]
        List<ResponseInfo.Navigator> Navigators(RequestInfo.Navigator objNavigator);

        [OperationContract]
        [WebInvoke(Method = "POST",
        ResponseFormat = WebMessageFormat.Json,
        RequestFormat = WebMessageFormat.Json,
        BodyStyle = WebMessageBodyStyle.Bare,
        UriTemplate = "NotCount")]
        List<ResponseInfo.NotificationCount> NotCount(RequestInfo.NotificationCount objNot);
    }
}
