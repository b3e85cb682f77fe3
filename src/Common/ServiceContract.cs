/*
 * Declares the WCF contracts that the web services implement, in two namespaces. Each operation
 * takes a POST with a JSON body and answers in JSON. The bare body style maps the JSON straight
 * onto the single RequestInfo parameter and the ResponseInfo result, with no wrapper object. The
 * URI template is the path after the service's own address, so callers post to that address plus
 * the template name. Most operations return lists; Authenticate returns one UserInfo, and
 * GetSelectorInfo returns a string.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Security;
using AlmeLia.Common;

namespace AlmeLia.Common
{
    /// <summary>
    /// A single-operation contract whose result is one user record rather than a list.
    /// </summary>
    [ServiceContract]
    public interface IAuthSvc
    {
        /// <summary>
        /// Posted to the service address plus "/Authenticate"; the JSON body must match the members
        /// of RequestInfo.Service.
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
    /// Groups notifications, quotes, navigators and a notification count, each on its own route
    /// named after its method.
    /// </summary>
    [ServiceContract]
    public interface INavigator
    {

        /// <summary>
        /// Request and response are separate types in RequestInfo and ResponseInfo that share the
        /// name Notification.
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

        /// <summary>
        /// Returns a list of NotificationCount entries, not a bare number.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
        ResponseFormat = WebMessageFormat.Json,
        RequestFormat = WebMessageFormat.Json,
        BodyStyle = WebMessageBodyStyle.Bare,
        UriTemplate = "NotCount")]
        List<ResponseInfo.NotificationCount> NotCount(RequestInfo.NotificationCount objNot);
    }

    /// <summary>
    /// JSON-over-POST contract for the selector service: paged lookups and drop-down lists.
    /// </summary>
    [ServiceContract]
    public interface ISelectorSvc
    {
        /// <summary>
        /// A string result under a JSON response format is written as a quoted, escaped JSON
        /// string, so callers get text they must parse again rather than a nested object.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
        ResponseFormat = WebMessageFormat.Json,
        RequestFormat = WebMessageFormat.Json,
        BodyStyle = WebMessageBodyStyle.Bare,
        UriTemplate = "GetSelectorInfo")]
        string GetSelectorInfo(RequestInfo.Selector objSelector);

        /// <summary>
        /// The body is one RequestInfo.DropDownList, and the answer is a JSON array of
        /// ResponseInfo.DropDownList items.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
        ResponseFormat = WebMessageFormat.Json,
        RequestFormat = WebMessageFormat.Json,
        BodyStyle = WebMessageBodyStyle.Bare,
        UriTemplate = "GetDDL")]
        List<ResponseInfo.DropDownList> GetDDL(RequestInfo.DropDownList objddl);
    }
}

namespace AlmeLia.Employees
{
    /// <summary>
    /// JSON-over-POST contract for the card operations service.
    /// </summary>
    [ServiceContract]
    public interface ICardsHandler
    {
        /// <summary>
        /// ICardsHandler, IGetCardsData and IEmployeeData all use the route name EmpDetail.
        /// Templates resolve against each service's own address, so the three stay apart only when
        /// hosted at different addresses.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
        ResponseFormat = WebMessageFormat.Json,
        RequestFormat = WebMessageFormat.Json,
        BodyStyle = WebMessageBodyStyle.Bare,
        UriTemplate = "EmpDetail")]
        List<ResponseInfo.CardsInfoResp> EmpDetail(RequestInfo.CardsInfo objEmpDetail);
    }

    /// <summary>
    /// JSON-over-POST contract for the employee's current cards.
    /// </summary>
    [ServiceContract]
    public interface IGetCardsData
    {
        /// <summary>
        /// Same route name as ICardsHandler's EmpDetail but with different request and response
        /// types, so the two cannot share an endpoint.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
        ResponseFormat = WebMessageFormat.Json,
        RequestFormat = WebMessageFormat.Json,
        BodyStyle = WebMessageBodyStyle.Bare,
        UriTemplate = "EmpDetail")]
        List<ResponseInfo.GetCardsInfoResp> EmpDetail(RequestInfo.GetCardsReq objEmpDetail);
    }

    /// <summary>
    /// JSON-over-POST contract for reading and saving employees.
    /// </summary>
    [ServiceContract]
    public interface IEmployeeData
    {
        /// <summary>
        /// Takes the same RequestInfo.EmpDetail type that IGetMemberships.GetMember and
        /// GetNewMembershipDetail accept.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
        ResponseFormat = WebMessageFormat.Json,
        RequestFormat = WebMessageFormat.Json,
        BodyStyle = WebMessageBodyStyle.Bare,
        UriTemplate = "EmpDetail")]
        List<ResponseInfo.EmpDetail> EmpDetail(RequestInfo.EmpDetail objEmpDetail);

        /// <summary>
        /// Returns a list of SaveEmployee results rather than a single status value.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
        ResponseFormat = WebMessageFormat.Json,
        RequestFormat = WebMessageFormat.Json,
        BodyStyle = WebMessageBodyStyle.Bare,
        UriTemplate = "SaveEmployee")]
        List<ResponseInfo.SaveEmployee> SaveEmployee(RequestInfo.SaveEmployee objSaveEmp);
    }

    /// <summary>
    /// JSON-over-POST contract for members, their cards and new employee details.
    /// </summary>
    [ServiceContract]
    public interface IGetMemberships
    {
        /// <summary>
        /// Reuses the RequestInfo.EmpDetail request but answers with the EmpDetailAdv type.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
        ResponseFormat = WebMessageFormat.Json,
        RequestFormat = WebMessageFormat.Json,
        BodyStyle = WebMessageBodyStyle.Bare,
        UriTemplate = "GetMember")]
        List<ResponseInfo.EmpDetailAdv> GetMember(RequestInfo.EmpDetail objEmpDetail);

        /// <summary>
        /// Shares GetCardsReq and GetCardsInfoResp with IGetCardsData.EmpDetail, so one request
        /// shape serves both contracts.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
        ResponseFormat = WebMessageFormat.Json,
        RequestFormat = WebMessageFormat.Json,
        BodyStyle = WebMessageBodyStyle.Bare,
        UriTemplate = "GetEmpCard")]
        List<ResponseInfo.GetCardsInfoResp> GetEmpCard(RequestInfo.GetCardsReq objEmpDetail);

        /// <summary>
        /// Has the same signature as GetEmpCard; only the route differs, so the implementing
        /// service decides which cards come back.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
        ResponseFormat = WebMessageFormat.Json,
        RequestFormat = WebMessageFormat.Json,
        BodyStyle = WebMessageBodyStyle.Bare,
        UriTemplate = "GetHistEmpCard")]
        List<ResponseInfo.GetCardsInfoResp> GetHistEmpCard(RequestInfo.GetCardsReq objEmpDetail);

        /// <summary>
        /// Takes the same request type as GetMember and answers with FetchEmployeeRes entries.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
        ResponseFormat = WebMessageFormat.Json,
        RequestFormat = WebMessageFormat.Json,
        BodyStyle = WebMessageBodyStyle.Bare,
        UriTemplate = "GetNewMembershipDetail")]
        List<ResponseInfo.FetchEmployeeRes> GetNewMembershipDetail(RequestInfo.EmpDetail objEmpDetail);
    }

    /// <summary>
    /// JSON-over-POST contract for the titles list.
    /// </summary>
    [ServiceContract]
    public interface IGetTitles
    {
        /// <summary>
        /// Named GetMember with route "GetMember", though it takes TitleReq and returns TitleResp.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
        ResponseFormat = WebMessageFormat.Json,
        RequestFormat = WebMessageFormat.Json,
        BodyStyle = WebMessageBodyStyle.Bare,
        UriTemplate = "GetMember")]
        List<ResponseInfo.TitleResp> GetMember(RequestInfo.TitleReq objEmpDetail);
    }

    /// <summary>
    /// JSON-over-POST contract for the nationalities list.
    /// </summary>
    [ServiceContract]
    public interface IGetNationality
    {
        /// <summary>
        /// Signature and route match IGetTitles exactly, so the list returned depends only on the
        /// service that hosts this contract.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
        ResponseFormat = WebMessageFormat.Json,
        RequestFormat = WebMessageFormat.Json,
        BodyStyle = WebMessageBodyStyle.Bare,
        UriTemplate = "GetMember")]
        List<ResponseInfo.TitleResp> GetMember(RequestInfo.TitleReq objEmpDetail);
    }

    /// <summary>
    /// JSON-over-POST contract for saving and deleting members.
    /// </summary>
    [ServiceContract]
    public interface ISaveMembers
    {
        /// <summary>
        /// Takes SaveEmpDetail, not the EmpDetail type used by the read operations.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST",
        ResponseFormat = WebMessageFormat.Json,
        RequestFormat = WebMessageFormat.Json,
        BodyStyle = WebMessageBodyStyle.Bare,
        UriTemplate = "SaveMember")]
        List<ResponseInfo.SaveMembersResp> SaveMember(RequestInfo.SaveEmpDetail objEmpDetail);
    }
}
