/*
 * Service entry point for titles. It rejects a null request with a one-item InvalidInput error
 * list. Otherwise it forwards the request to the proxy site's GetTitles.svc/GetMember operation
 * when one is configured, or runs GetTitle.GetEmpDetail locally. Local failures come back as a
 * one-item list with an Exception/NoInfoFound error and the message; proxy failures are not caught
 * here.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.ServiceModel.Web;
using OA.AuditTrail;
using static AlmeLia.ResponseInfo;
using static AlmeLia.RequestInfo;

namespace AlmeLia.Employees
{
    public class GetTitles : IGetTitles
    {
        /// <summary>
        /// Titles
        /// </summary>
        /// <param name="objEmpDetail">Title request</param>
        /// <returns>List of title records</returns>
        public List<TitleResp> GetMember(TitleReq objEmpDetail)
        {
            HttpContext.Current.Trace.Write("Notification : Begin");
            string strServiceSite = "";
            List<TitleResp> objEmpDetailResp = new List<TitleResp>();
            TitleResp EmpDtlAdv = new TitleResp();
            GetTitle _GetMember;
            bool bError = false;

            HttpContext.Current.Trace.Write("Notification : Before Validating Input Data");

            #region "Validations"


            // Only null is rejected; a null TitNo reaches the query as an empty value.
            if (objEmpDetail == null)
            {
                EmpDtlAdv = new TitleResp();
                EmpDtlAdv.ErrorDetail = ServiceHelper.SetErrorDetails((int)ServiceHelper.ErrorTypes.Others, (int)ServiceHelper.ErrorNo.InvalidInput, "Invalid input JSON");
                bError = true;
            }
            #endregion "Validations"


            HttpContext.Current.Trace.Write("Notification : Validating Input Data result: bError =" + bError.ToString());

            if (!bError)
            {
                if (SecurityHelper.IsSiteProxy(SecurityHelper.ServiceType.EmployeeData, ref strServiceSite))
                {
                    SecurityHelper _objSecurityHelper = new SecurityHelper();
                    String responseString = _objSecurityHelper.GetData(strServiceSite + "/GetTitles.svc/GetMember", objEmpDetail);
                    objEmpDetailResp = (List<TitleResp>)_objSecurityHelper.GetObject(responseString, typeof(List<TitleResp>));
                }
                else
                {
                    try
                    {
                        _GetMember = new GetTitle();
                        // The returned list is the same instance GetTitle added its rows to.
                        _GetMember.GetEmpDetail(ref objEmpDetail, ref objEmpDetailResp);

                    }
                    catch (System.Exception Ex)
                    {
                        // Rows added before the failure are discarded in favour of the single
                        // error item.
                        objEmpDetailResp = new List<TitleResp>();
                        EmpDtlAdv.ErrorDetail = ServiceHelper.SetErrorDetails((int)ServiceHelper.ErrorTypes.Exception, (int)ServiceHelper.ErrorNo.NoInfoFound, Ex.Message);
                        objEmpDetailResp.Add(EmpDtlAdv);
                    }
                }
            }
            else
            {
                // Reached only for a null request; the list holds the single InvalidInput item.
                objEmpDetailResp.Add(EmpDtlAdv);
            }

            return objEmpDetailResp;
        }
    }
}
