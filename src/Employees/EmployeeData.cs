/*
 * Exposes two WCF operations: one returns an employee's details and one inserts or updates an
 * employee. Both reject only a null request. They then either forward it to the proxied site's
 * EmployeeData.svc endpoint or call the matching EmployeesData method locally. A validation
 * failure or local exception is wrapped as a single item carrying ErrorDetail.
 */
using System;
using System.Data;
using System.ServiceModel;
using System.Web;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.Configuration;

using static AlmeLia.RequestInfo;
using static AlmeLia.ResponseInfo;

namespace AlmeLia.Employees
{
    public class EmployeeData : IEmployeeData
    {

        #region Services Methods

        public List<ResponseInfo.EmpDetail> EmpDetail(RequestInfo.EmpDetail objEmpDetail)
        {
            HttpContext.Current.Trace.Write("Notification : Begin");

            string strSiteName = "";
            List<ResponseInfo.EmpDetail> dsrt = new List<ResponseInfo.EmpDetail>();
            ResponseInfo.EmpDetail objres = new ResponseInfo.EmpDetail();
            bool bError = false;

            HttpContext.Current.Trace.Write("Notification : Before Validating Input Data");
            if (objEmpDetail == null)
            {
                objres = new ResponseInfo.EmpDetail();
                objres.ErrorDetail = ServiceHelper.SetErrorDetails((int)ServiceHelper.ErrorTypes.Others, (int)ServiceHelper.ErrorNo.InvalidInput, "Invalid input JSON");
                bError = true;
            }
            HttpContext.Current.Trace.Write("Notification : Validating Input Data result: bError =" + bError.ToString());

            ////Processing starts
            if (!bError)
            {
                if (SecurityHelper.IsSiteProxy(SecurityHelper.ServiceType.EmployeeData, ref strSiteName))
                {
                    //proxy requests
                    SecurityHelper sec = new SecurityHelper();

                    // The remote path includes the EmployeeData.svc segment before the operation
                    // name, unlike the Navigator operations, which append only the operation name
                    // to the site value.
                    string sResp = sec.GetData(strSiteName + "/EmployeeData.svc/EmpDetail", objEmpDetail);
                    dsrt = (List<ResponseInfo.EmpDetail>)sec.GetObject(sResp, typeof(List<ResponseInfo.EmpDetail>));
                }
                else
                {

                    //local service requests
                    try
                    {
                        // GetEmpDetail adds at most one item, so an employee number with no
                        // matching row yields an empty list rather than an error item.
                        EmployeesData objAppHRService = new EmployeesData();
                        objAppHRService.GetEmpDetail(ref objEmpDetail, ref dsrt);
                    }
                    catch (Exception ex)
                    {
                        dsrt = new List<ResponseInfo.EmpDetail>();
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
        /// Only a null request is rejected. The individual fields are not checked here before
        /// EmployeesData places them into SQL.
        /// </summary>
        public List<ResponseInfo.SaveEmployee> SaveEmployee(RequestInfo.SaveEmployee objSaveEmp)
        {
            HttpContext.Current.Trace.Write("Save Employee : Begin");

            string strSiteName = "";
            List<ResponseInfo.SaveEmployee> dsrt = new List<ResponseInfo.SaveEmployee>();
            ResponseInfo.SaveEmployee objres = new ResponseInfo.SaveEmployee();
            bool bError = false;

            HttpContext.Current.Trace.Write("Save Employee : Before Validating Input Data");
            if (objSaveEmp == null)
            {
                objres = new ResponseInfo.SaveEmployee();
                objres.ErrorDetail = ServiceHelper.SetErrorDetails((int)ServiceHelper.ErrorTypes.Others, (int)ServiceHelper.ErrorNo.InvalidInput, "Invalid input JSON");
                bError = true;
            }
            HttpContext.Current.Trace.Write("Save Employee : Validating Input Data result: bError =" + bError.ToString());

            ////Processing starts
            if (!bError)
            {
                if (SecurityHelper.IsSiteProxy(SecurityHelper.ServiceType.EmployeeData, ref strSiteName))
                {
                    //proxy requests
                    SecurityHelper sec = new SecurityHelper();

                    string sResp = sec.GetData(strSiteName + "/EmployeeData.svc/SaveEmployee", objSaveEmp);
                    dsrt = (List<ResponseInfo.SaveEmployee>)sec.GetObject(sResp, typeof(List<ResponseInfo.SaveEmployee>));
                }
                else
                {

                    //local service requests
                    try
                    {
                        EmployeesData objAppHRService = new EmployeesData();
                        objAppHRService.SaveEmployee(ref objSaveEmp, ref dsrt);
                    }
                    catch (Exception ex)
                    {
                        // EmployeesData.SaveEmployee adds an item marked "Exception" in its
                        // finally block before rethrowing. Replacing the list here drops that
                        // item, so the client sees only the error item carrying the exception
                        // message.
                        dsrt = new List<ResponseInfo.SaveEmployee>();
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
