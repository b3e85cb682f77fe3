/*
 * Serves the nationality list. A null request becomes a one-item list whose item holds an
 * InvalidInput error. Otherwise the request is forwarded to the proxy site's
 * GetNationality.svc/GetMember operation and its reply deserialized, or it is handed to
 * Nation.GetEmpDetail locally. A local exception returns as a one-item list carrying an
 * Exception/NoInfoFound error and the exception message, while errors on the proxy path leave the
 * method.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using OA.DB;
using System.Data.SqlClient;
using OA.DMMGR;
using System.Collections.Generic;
using static AlmeLia.ResponseInfo;
using static AlmeLia.RequestInfo;
namespace AlmeLia.Employees
{
    public class GetNationality : IGetNationality
    {
        /// <summary>
        /// Nationalities
        /// </summary>
        /// <param name="objEmpDetail">Nationality request</param>
        /// <returns>List of nationality records</returns>
        public List<TitleResp> GetMember(TitleReq objEmpDetail)
        {
            HttpContext.Current.Trace.Write("Notification : Begin");
            string strServiceSite = "";
            // Nationalities use the same TitleReq and TitleResp types as the title service, so
            // both lists share one item shape.
            List<TitleResp> objEmpDetailResp = new List<TitleResp>();
            TitleResp EmpDtlAdv = new TitleResp();
            Nation _GetMember;
            bool bError = false;

            HttpContext.Current.Trace.Write("Notification : Before Validating Input Data");

            #region "Validations"


            // Only a null request is rejected; the fields of a non-null request are not checked
            // here.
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
                    String responseString = _objSecurityHelper.GetData(strServiceSite + "/GetNationality.svc/GetMember", objEmpDetail);
                    objEmpDetailResp = (List<TitleResp>)_objSecurityHelper.GetObject(responseString, typeof(List<TitleResp>));
                }
                else
                {
                    try
                    {
                        _GetMember = new Nation();
                        // The list goes by ref, so whatever Nation.GetEmpDetail adds to it is what
                        // this method returns.
                        _GetMember.GetEmpDetail(ref objEmpDetail, ref objEmpDetailResp);

                    }
                    catch (System.Exception Ex)
                    {
                        // Rows added before a failure are dropped by starting a new list holding
                        // only the error item.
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
