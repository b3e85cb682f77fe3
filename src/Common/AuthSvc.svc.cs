/*
 * Authenticates a user for a WCF service that runs in ASP.NET compatibility mode. It checks the
 * request fields, then takes one of three paths: it forwards the whole request to another site,
 * returns fixed test data, or verifies the credentials and loads the employee's details into the
 * response. Validation failures, credential failures and local exceptions are reported through the
 * response's ErrorDetail rather than thrown. Only an exception on the forwarding path reaches the
 * caller.
 */
using static AlmeLia.RequestInfo;
using System;
using static AlmeLia.ResponseInfo;
using UserInfo = AlmeLia.ResponseInfo.UserInfo;

namespace AlmeLia.Common
{
    using System.ServiceModel.Activation;


    /// <summary>
    /// Required compatibility mode is what makes System.Web.HttpContext.Current available inside
    /// the service, and every Trace.Write below depends on it.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Required)]
    public class AuthSvc : IAuthSvc
    {
       
        /// <summary>
        /// Returns a UserInfo whose ErrorDetail is set on every local path that returns. On the
        /// forwarding path the whole object comes from the remote reply instead.
        /// </summary>
        public UserInfo Authenticate(RequestInfo.Service objAuth)
        {
            UserInfo objResp = new UserInfo();
            string strMsgOut = "";
            string pURL = "";
            bool bError = false;

           
            System.Web.HttpContext.Current.Trace.Write("Inside Atuhenticate");
            
            if (objAuth == null)
            {
                objResp.ErrorDetail = ServiceHelper.SetErrorDetails((int)ServiceHelper.ErrorTypes.Others, (int)ServiceHelper.ErrorNo.InvalidInput, "Invalid input JSON");
            }
            else
            {
                // The three checks below are independent and each one overwrites ErrorDetail, so
                // the last failing field wins. For example, an empty PassCode together with an
                // empty DeviceID yields only "Invalid Device ID" with code 5. They compare against
                // "" only, so a null field passes here.
                if (objAuth.UserID == "")
                {
                    objResp.ErrorDetail = ServiceHelper.SetErrorDetails(3, 0, "Invalid User ID");
                }


                if (objAuth.PassCode == "")
                {
                    objResp.ErrorDetail = ServiceHelper.SetErrorDetails(4, 0, "Invalid Pass Code");
                }


                if (objAuth.DeviceID == "")
                {
                    objResp.ErrorDetail = ServiceHelper.SetErrorDetails(5, 0, "Invalid Device ID");
                }
            }

            // ErrorDetail is still null only when every check passed. bError is then set true, and
            // only true lets the lookup below run, so true here means the input is valid.
            if (objResp.ErrorDetail == null)
            {
                objResp.ErrorDetail = ServiceHelper.SetErrorDetails(0, 0, "Success");
                bError = true;
            }


            if (bError)
            {
                // IsSiteProxy fills pURL through ref. When it returns true, the request object is
                // posted to pURL + "/Authenticate" and the deserialized reply replaces objResp
                // entirely. This branch sits outside the try below, so its exceptions reach the
                // caller.
                if (SecurityHelper.IsSiteProxy(SecurityHelper.ServiceType.Authenticatin, ref pURL))
                {
                    SecurityHelper objSecHelp = new SecurityHelper();
                    string strResponse = objSecHelp.GetData(pURL + "/Authenticate", objAuth);
                    objResp = (ResponseInfo.UserInfo)objSecHelp.GetObject(strResponse, typeof(ResponseInfo.UserInfo));
                }
                else
                {

                    try
                    {
                        // Mode "1" skips the credential check and returns a fixed test identity,
                        // keeping the Success detail set above.
                        if (ServiceHelper.GetServiceMode(SecurityHelper.ServiceType.Authenticatin) == "1")
                        {
                            System.Web.HttpContext.Current.Trace.Write("Dummy Atuhenticate");
                            //Dummy Return
                            objResp.EmpNo = "99991";
                            objResp.FullNameAR = "Test User Arabic";
                            objResp.FullName = "Test User English";
                            objResp.BranchNo = "01";
                            objResp.BusnsUnitNo = "01";
                            objResp.DeptNo = "01";
                            objResp.IsAlternate = false;
                            objResp.IsManager = true;
                            objResp.IsSeceratry = true;
                        }
                        else
                        {
                            ServiceHelper objService = new ServiceHelper();


                            if (ServiceHelper.AuthenticateUser(objAuth.UserID, objAuth.PassCode, out strMsgOut))
                            {
                                objService.GetEmployeeInfo(objAuth.UserID, ref objResp);
                            }
                            else
                            {
                                // A credential failure reuses the Success detail object created
                                // earlier and overwrites its fields, giving code 6 with the
                                // message returned through strMsgOut.
                                objResp.ErrorDetail.ErrorCode = 6;
                                objResp.ErrorDetail.ErrorDesc = strMsgOut;
                                objResp.ErrorDetail.nErrorType = 0;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Web.HttpContext.Current.Trace.Write(ex.Message);
                        // Any exception from the lookup replaces ErrorDetail, while whatever
                        // fields were already set on objResp are kept.
                        objResp.ErrorDetail = ServiceHelper.SetErrorDetails((int)ServiceHelper.ErrorTypes.Exception, (int)ServiceHelper.ErrorNo.NoInfoFound, ex.Message);
                    }
                }
            }

            return objResp;
        }
    }
}
