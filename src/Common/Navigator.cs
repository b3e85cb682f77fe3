/*
 * Exposes four WCF operations that return notification rows, quotes, navigator entries and a
 * notification count, each as a list of response objects. Every operation takes the same route:
 * validate the request, then either forward it to another site when SecurityHelper.IsSiteProxy
 * reports the Navigator service as proxied, or run the matching Navigators method against the
 * local database. A validation failure or an exception on the local path becomes a single list
 * item carrying ErrorDetail. The operations trace through HttpContext.Current, which is why
 * ASP.NET compatibility mode is required.
 */
using System;
using System.Data;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.Configuration;
using static AlmeLia.RequestInfo;
using static AlmeLia.ResponseInfo;
using OA.DB;

namespace AlmeLia.Common
{
    /// <summary>
    /// Required compatibility mode gives the operations below an HttpContext.Current; under plain
    /// WCF hosting it would be null and every trace call would fail.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    public class Navigator : INavigator
    {
        #region "SERVICE METHODS"

        /// <summary>
        /// Checks the user, pass code and device fields, then returns notification rows from the
        /// proxy site or from Navigators.GetNotificationData. When validation fails, the list holds
        /// exactly one item whose ErrorDetail describes the failure.
        /// </summary>
        public List<ResponseInfo.Notification> Notification(RequestInfo.Notification objNot)
        {
            HttpContext.Current.Trace.Write("Notification : Begin");

            string strSiteName = "";
            List<ResponseInfo.Notification> dsrt = new List<ResponseInfo.Notification>();
            // objres is the error carrier. It is added to the result only on the
            // validation-failure path or in the local catch block.
            ResponseInfo.Notification objres = new ResponseInfo.Notification();
            bool bError = false;

            HttpContext.Current.Trace.Write("Notification : Before Validating Input Data");
            if (objNot == null)
            {
                objres = new ResponseInfo.Notification();
                objres.ErrorDetail = ServiceHelper.SetErrorDetails((int)ServiceHelper.ErrorTypes.Others, (int)ServiceHelper.ErrorNo.InvalidInput, "Invalid input JSON");
                bError = true;
            }
            else
            {
                // These checks do not stop at the first failure, because each failing check
                // replaces objres and the last one wins. For example, an empty PassCode together
                // with an empty DeviceID returns only code 5, "Invalid Device ID".
                if (objNot.UserID == "")
                {
                    objres = new ResponseInfo.Notification();
                    objres.ErrorDetail = ServiceHelper.SetErrorDetails(3, 0, "Invalid User ID");
                    bError = true;
                }
                if (objNot.PassCode == "" || objNot.PassCode == null)
                {
                    objres = new ResponseInfo.Notification();
                    objres.ErrorDetail = ServiceHelper.SetErrorDetails(4, 0, "Invalid Pass Code");
                    bError = true;
                }
                if (objNot.DeviceID == "" || objNot.DeviceID == null)
                {
                    objres = new ResponseInfo.Notification();
                    objres.ErrorDetail = ServiceHelper.SetErrorDetails(5, 0, "Invalid Device ID");
                    bError = true;
                }
            }
            // The trace records only whether validation failed, not which check failed.
            HttpContext.Current.Trace.Write("Notification : Validating Input Data result: bError =" + bError.ToString());

            //Processing starts
            if (!bError)
            {
                // IsSiteProxy fills strSiteName by reference, and the operation name is appended
                // to it to form the remote endpoint: a site value S gives S + "/Notification".
                if (SecurityHelper.IsSiteProxy(SecurityHelper.ServiceType.Navigator, ref strSiteName))
                {
                    //proxy requests
                    SecurityHelper sec = new SecurityHelper();

                    // The proxy path has no try/catch, so a failure while fetching or
                    // deserialising is not turned into an error item here.
                    string sResp = sec.GetData(strSiteName + "/Notification", objNot);
                    dsrt = (List<ResponseInfo.Notification>)sec.GetObject(sResp, typeof(List<ResponseInfo.Notification>));
                }
                else
                {

                    //local service requests
                    try
                    {
                        // GetNotificationData appends its rows directly to dsrt through the ref
                        // parameter.
                        Navigators objAppHRService = new Navigators();
                        objAppHRService.GetNotificationData(ref objNot, ref dsrt);
                    }
                    catch (Exception ex)
                    {
                        // Replacing the list discards any rows appended before the exception, so
                        // the client receives only the one error item carrying the exception
                        // message.
                        dsrt = new List<ResponseInfo.Notification>();
                        objres.ErrorDetail = ServiceHelper.SetErrorDetails((int)ServiceHelper.ErrorTypes.Exception, (int)ServiceHelper.ErrorNo.NoInfoFound, ex.Message);
                        dsrt.Add(objres);
                    }
                }
            }
            else
            {
                // Validation failed, so the single error item is returned without touching the
                // proxy or the database.
                dsrt.Add(objres);
            }

            return dsrt;

        }

        /// <summary>
        /// Returns all quotes. The request has no fields checked here, so only a null body is
        /// rejected, and the body is still forwarded as it is when proxying.
        /// </summary>
        public List<ResponseInfo.Quotes> Quotes(RequestInfo.Quotes objQuote)
        {
            HttpContext.Current.Trace.Write("Notification : Begin");

            string strSiteName = "";
            List<ResponseInfo.Quotes> dsrt = new List<ResponseInfo.Quotes>();
            ResponseInfo.Quotes objres = new ResponseInfo.Quotes();
            bool bError = false;

            HttpContext.Current.Trace.Write("Notification : Before Validating Input Data");
            if (objQuote == null)
            {
                objres = new ResponseInfo.Quotes();
                objres.ErrorDetail = ServiceHelper.SetErrorDetails((int)ServiceHelper.ErrorTypes.Others, (int)ServiceHelper.ErrorNo.InvalidInput, "Invalid input JSON");
                bError = true;
            }
            HttpContext.Current.Trace.Write("Notification : Validating Input Data result: bError =" + bError.ToString());

            //Processing starts
            if (!bError)
            {
                if (SecurityHelper.IsSiteProxy(SecurityHelper.ServiceType.Navigator, ref strSiteName))
                {
                    //proxy requests
                    SecurityHelper sec = new SecurityHelper();

                    string sResp = sec.GetData(strSiteName + "/Quotes", objQuote);
                    dsrt = (List<ResponseInfo.Quotes>)sec.GetObject(sResp, typeof(List<ResponseInfo.Quotes>));
                }
                else
                {

                    //local service requests
                    try
                    {
                        Navigators objAppHRService = new Navigators();
                        // GetQuotes does not read the request and runs a fixed query, so every
                        // valid request yields the same rows.
                        objAppHRService.GetQuotes(ref objQuote, ref dsrt);
                    }
                    catch (Exception ex)
                    {
                        // As in Notification, any partial rows are dropped in favour of a single
                        // error item.
                        dsrt = new List<ResponseInfo.Quotes>();
                        objres.ErrorDetail = ServiceHelper.SetErrorDetails((int)ServiceHelper.ErrorTypes.Exception, (int)ServiceHelper.ErrorNo.NoInfoFound, ex.Message);
                        dsrt.Add(objres);
                    }
                }
            }
            else
            {
                dsrt.Add(objres);
            }

            return dsrt;

        }

        /// <summary>
        /// Returns navigator entries for a site. The optional level and application filters are not
        /// validated here; they are applied inside Navigators.GetNavigator.
        /// </summary>
        public List<ResponseInfo.Navigator> Navigators(RequestInfo.Navigator objNavigator)
        {
            HttpContext.Current.Trace.Write("Notification : Begin");

            string strSiteName = "";
            List<ResponseInfo.Navigator> dsrt = new List<ResponseInfo.Navigator>();
            ResponseInfo.Navigator objres = new ResponseInfo.Navigator();
            bool bError = false;

            HttpContext.Current.Trace.Write("Notification : Before Validating Input Data");
            if (objNavigator == null)
            {
                objres = new ResponseInfo.Navigator();
                objres.ErrorDetail = ServiceHelper.SetErrorDetails((int)ServiceHelper.ErrorTypes.Others, (int)ServiceHelper.ErrorNo.InvalidInput, "Invalid input JSON");
                bError = true;
            }
            HttpContext.Current.Trace.Write("Notification : Validating Input Data result: bError =" + bError.ToString());

            //Processing starts
            if (!bError)
            {
                if (SecurityHelper.IsSiteProxy(SecurityHelper.ServiceType.Navigator, ref strSiteName))
                {
                    //proxy requests
                    SecurityHelper sec = new SecurityHelper();

                    // The remote operation name is "Navigators", matching this method's name
                    // rather than the local GetNavigator call.
                    string sResp = sec.GetData(strSiteName + "/Navigators", objNavigator);
                    dsrt = (List<ResponseInfo.Navigator>)sec.GetObject(sResp, typeof(List<ResponseInfo.Navigator>));
                }
                else
                {

                    //local service requests
                    try
                    {
                        // Navigators here is the data class, which resolves as a type in the
                        // object-creation expression even though this method shares its name.
                        Navigators objAppHRService = new Navigators();
                        objAppHRService.GetNavigator(ref objNavigator, ref dsrt);
                    }
                    catch (Exception ex)
                    {
                        dsrt = new List<ResponseInfo.Navigator>();
                        objres.ErrorDetail = ServiceHelper.SetErrorDetails((int)ServiceHelper.ErrorTypes.Exception, (int)ServiceHelper.ErrorNo.NoInfoFound, ex.Message);
                        dsrt.Add(objres);
                    }
                }
            }
            else
            {
                dsrt.Add(objres);
            }

            return dsrt;

        }

        /// <summary>
        /// Applies the same user, pass code and device checks as Notification, then returns the
        /// count from the proxy site or from Navigators.GetNotCount. When the count query yields no
        /// row, the local path returns an empty list rather than a zero count.
        /// </summary>
        public List<ResponseInfo.NotificationCount> NotCount(RequestInfo.NotificationCount objNot)
        {
            HttpContext.Current.Trace.Write("Notification : Begin");

            string strSiteName = "";
            List<ResponseInfo.NotificationCount> dsrt = new List<ResponseInfo.NotificationCount>();
            ResponseInfo.NotificationCount objres = new ResponseInfo.NotificationCount();
            bool bError = false;

            HttpContext.Current.Trace.Write("Notification : Before Validating Input Data");
            if (objNot == null)
            {
                objres = new ResponseInfo.NotificationCount();
                objres.ErrorDetail = ServiceHelper.SetErrorDetails((int)ServiceHelper.ErrorTypes.Others, (int)ServiceHelper.ErrorNo.InvalidInput, "Invalid input JSON");
                bError = true;
            }
            else
            {
                // As in Notification, the last failing check decides which error is returned.
                if (objNot.UserID == "")
                {
                    objres = new ResponseInfo.NotificationCount();
                    objres.ErrorDetail = ServiceHelper.SetErrorDetails(3, 0, "Invalid User ID");
                    bError = true;
                }
                if (objNot.PassCode == "" || objNot.PassCode == null)
                {
                    objres = new ResponseInfo.NotificationCount();
                    objres.ErrorDetail = ServiceHelper.SetErrorDetails(4, 0, "Invalid Pass Code");
                    bError = true;
                }
                if (objNot.DeviceID == "" || objNot.DeviceID == null)
                {
                    objres = new ResponseInfo.NotificationCount();
                    objres.ErrorDetail = ServiceHelper.SetErrorDetails(5, 0, "Invalid Device ID");
                    bError = true;
                }
            }
            HttpContext.Current.Trace.Write("Notification : Validating Input Data result: bError =" + bError.ToString());

            //Processing starts
            if (!bError)
            {
                if (SecurityHelper.IsSiteProxy(SecurityHelper.ServiceType.Navigator, ref strSiteName))
                {
                    //proxy requests
                    SecurityHelper sec = new SecurityHelper();

                    string sResp = sec.GetData(strSiteName + "/NotCount", objNot);
                    dsrt = (List<ResponseInfo.NotificationCount>)sec.GetObject(sResp, typeof(List<ResponseInfo.NotificationCount>));
                }
                else
                {

                    //local service requests
                    try
                    {
                        Navigators objAppHRService = new Navigators();
                        objAppHRService.GetNotCount(ref objNot, ref dsrt);
                    }
                    catch (Exception ex)
                    {
                        // Any partial result is replaced by one error item holding the exception
                        // message.
                        dsrt = new List<ResponseInfo.NotificationCount>();
                        objres.ErrorDetail = ServiceHelper.SetErrorDetails((int)ServiceHelper.ErrorTypes.Exception, (int)ServiceHelper.ErrorNo.NoInfoFound, ex.Message);
                        dsrt.Add(objres);
                    }
                }
            }
            else
            {
                dsrt.Add(objres);
            }

            return dsrt;

        }
        #endregion
 }
}
