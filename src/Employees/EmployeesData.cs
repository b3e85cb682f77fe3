/*
 * Reads and writes employee records in the HR database. GetEmpDetail maps the first row of
 * GET_EMP_DETAIL into an EmpDetail and returns the picture either as Base64 bytes or as a virtual
 * path. SaveEmployee first runs Check_Emp to choose between an insert and an update template, then
 * fills twenty numbered placeholders with escaped request values. It executes the statement
 * through OA.DB.DBAccess and records the outcome in the caller's list. SQL text comes from
 * ServiceHelper.GetSQLFromXML, and errors are traced and rethrown.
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
using OA.DB;
namespace AlmeLia.Employees
{
    public class EmployeesData
    {
        #region "HR SERVICES METHODS"

        /// <summary>
        /// Doubles single quotes for use inside a quoted SQL literal. Null is returned as null,
        /// which makes String.Replace drop the placeholder.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Adds at most one EmpDetail, built from the first row. No matching row leaves the list
        /// unchanged.
        /// </summary>
        public void GetEmpDetail(ref RequestInfo.EmpDetail objEmpDtl, ref List<ResponseInfo.EmpDetail> objEmpDtlList)
        {
            ResponseInfo.EmpDetail objRes = null;

            ServiceHelper objService = new ServiceHelper();
            int nDBEng = ServiceHelper.GetDBEngine();
            int iCacheDurationLow = ServiceHelper.GetCacheDurationLow();

            string strSQL = "";
            string strVirPath = "";

            string strVirDir = ServiceHelper.GetEmpPicVDir();
            string strPicMode = ServiceHelper.GetEmpPicMode();
            string strPicMime = ServiceHelper.GetEmpPicExt();
            string strConn = ServiceHelper.GetHRConnectionString();

            OA.DB.DBReader objRS = null;

            try
            {

                strSQL = objService.GetSQLFromXML("GET_EMP_DETAIL");
                strSQL = strSQL.Replace("%1", EscapeSqlValue(objEmpDtl.EmpNo));

                objRS = new OA.DB.DBReader(nDBEng, strConn, false, strSQL, iCacheDurationLow, null);

                if (objRS.Read())
                {
                    objRes = new ResponseInfo.EmpDetail();

                    // Columns are read by position: 0 EmpNo, 1 EmpIntls via GetValue().ToString(),
                    // 2–3 names, 4–6 branch, 7–9 department, 10–12 business unit, 13 hire date,
                    // 14–16 title, 17 YOS, 18 picture. Only 13 and 18 are checked for null first.
                    objRes.EmpIntls = objRS.GetValue(1).ToString();
                    objRes.EmpNo = objRS.GetString(0);
                    objRes.FullNameAR = objRS.GetString(3);
                    objRes.FullName = objRS.GetString(2);
                    objRes.DeptNo = objRS.GetString(7);
                    objRes.DeptNameAR = objRS.GetString(9);
                    objRes.DeptName = objRS.GetString(8);
                    objRes.BranchNo = objRS.GetString(4);
                    objRes.BranchNameAR = objRS.GetString(6);
                    objRes.BranchName = objRS.GetString(5);
                    objRes.BusnsUnitNo = objRS.GetString(10);
                    objRes.BusnsUnitNameAR = objRS.GetString(12);
                    objRes.BusnsUnitName = objRS.GetString(11);
                    // HireDate stays unset when column 13 is null or empty; otherwise it uses the
                    // current culture's short date pattern.
                    if (!objRS.IsDBNull(13) && objRS.GetString(13) != "")
                        objRes.HireDate = objRS.GetDateTime(13).ToShortDateString();
                    objRes.TitleNo = objRS.GetString(14);
                    objRes.TitleDescAR = objRS.GetString(16);
                    objRes.TitleDescEN = objRS.GetString(15);
                    objRes.YOS = objRS.GetString(17);
                    // The request's EmpPicMode decides the picture form. Mode "2" returns the
                    // stored bytes as Base64, or "" when the column is null or empty. Any other
                    // mode returns a path: directory "/pics", EmpNo "1001" and extension ".jpg"
                    // give "/pics/1001.jpg".
                    if (objEmpDtl.EmpPicMode == "2")
                    {
                        if (!objRS.IsDBNull(18) && objRS.GetString(18) != "")
                            objRes.Pic = Convert.ToBase64String((Byte[])objRS.GetValue(18));
                        else
                            objRes.Pic = "";
                    }
                    else
                    {
                        strVirPath = strVirDir + "/" + objEmpDtl.EmpNo + strPicMime;
                        objRes.Pic = strVirPath;
                    }
                  
                    objEmpDtlList.Add(objRes);
                }

            }
            catch (Exception ex)
            {
                HttpContext.Current.Trace.Write("EmpDetail : GetEmpDetail : Exception =" + ex.ToString());
                throw ex;
            }
            finally
            {
                if (objRS != null)
                    objRS.Close();

            }
        }

        /// <summary>
        /// Inserts or updates one employee. Once Check_Emp succeeds, exactly one SaveEmployee is
        /// added to the list, with Result "Success" or, just before rethrowing, "Exception". If
        /// Check_Emp itself fails, nothing is added.
        /// </summary>
        public void SaveEmployee(ref RequestInfo.SaveEmployee objSaveEmp, ref List<ResponseInfo.SaveEmployee> objSaveEmplList)
        {
            ResponseInfo.SaveEmployee objRes = new ResponseInfo.SaveEmployee();

            ServiceHelper objService = new ServiceHelper();
            int nDBEng = ServiceHelper.GetDBEngine();
            int iCacheDurationLow = ServiceHelper.GetCacheDurationLow();

            string strSQL = "";

            string strVirDir = ServiceHelper.GetEmpPicVDir();
            string strPicMode = ServiceHelper.GetEmpPicMode();
            string strPicMime = ServiceHelper.GetEmpPicExt();
            string strConn = ServiceHelper.GetHRConnectionString();

            OA.DB.DBAccess dataObj = null;
            DBReader objRS1 = null;
             string EmpValue="";

            try
            {
                 objRS1 = null;
                // When Check_Emp returns rows, EmpValue ends up holding column 0 of the last row.
                // With no rows, it stays an empty string.
                strSQL = objService.GetSQLFromXML("Check_Emp");
                strSQL = strSQL.Replace("%1", EscapeSqlValue(objSaveEmp.EmpNo));
                objRS1 = new OA.DB.DBReader(nDBEng, strConn, false, strSQL, iCacheDurationLow, null);
                int num = objRS1.RecordsCount;
                if (num > 0)
                {
                    while (objRS1.Read())
                    {
                        EmpValue = objRS1.GetString(0);
                    }
                }
            }
            catch (Exception ex)
            {
                HttpContext.Current.Trace.Write("SaveEmployee : Check_Emp : Exception =" + ex.ToString());
                throw ex;
            }
            finally
            {
                if (objRS1 != null)
                    objRS1.Close();
            }

            try
            {
               
                // Only the exact text "0" selects the insert template. Any other value, including
                // the empty string left when Check_Emp returns no rows, selects Update_EMPLOYEE.
                if (EmpValue == "0")
                {
                    strSQL = objService.GetSQLFromXML("SAVE_NEW_EMPLOYEE");
                }
                else
                {
                    strSQL = objService.GetSQLFromXML("Update_EMPLOYEE");
                }
                // Each placeholder ends with %, so "%1%" cannot match inside "%10%" to "%19%".
                // Without that closing %, the order of these replacements would matter.
                strSQL = strSQL.Replace("%1%", EscapeSqlValue(objSaveEmp.EmpNo));
                
                strSQL = strSQL.Replace("%2%", EscapeSqlValue(objSaveEmp.FirstNameEn));
                strSQL = strSQL.Replace("%3%", EscapeSqlValue(objSaveEmp.MiddleNameEn));
                strSQL = strSQL.Replace("%4%", EscapeSqlValue(objSaveEmp.LastNameEn));
                strSQL = strSQL.Replace("%5%", EscapeSqlValue(objSaveEmp.Status));
                strSQL = strSQL.Replace("%6%", EscapeSqlValue(objSaveEmp.Gender));
                strSQL = strSQL.Replace("%7%", EscapeSqlValue(objSaveEmp.Nationality));
                strSQL = strSQL.Replace("%8%", EscapeSqlValue(objSaveEmp.DOB));
                strSQL = strSQL.Replace("%9%", EscapeSqlValue(objSaveEmp.POB));
                strSQL = strSQL.Replace("%10%", EscapeSqlValue(objSaveEmp.Email));
                strSQL = strSQL.Replace("%11%", EscapeSqlValue(objSaveEmp.HPhone));
                strSQL = strSQL.Replace("%12%", EscapeSqlValue(objSaveEmp.OPhone));
                strSQL = strSQL.Replace("%13%", EscapeSqlValue(objSaveEmp.Mobile));
                strSQL = strSQL.Replace("%14%", EscapeSqlValue(objSaveEmp.BU));
                strSQL = strSQL.Replace("%15%", EscapeSqlValue(objSaveEmp.Branch));
                strSQL = strSQL.Replace("%16%", EscapeSqlValue(objSaveEmp.Type));
                strSQL = strSQL.Replace("%17%", EscapeSqlValue(objSaveEmp.Title));
                strSQL = strSQL.Replace("%18%", EscapeSqlValue(objSaveEmp.FullNameEn));
                strSQL = strSQL.Replace("%19%", EscapeSqlValue(objSaveEmp.Director));
                strSQL = strSQL.Replace("%20%", EscapeSqlValue(objSaveEmp.Department));
                // %_DMY% always receives the fixed text "101" rather than a request value.
                strSQL = strSQL.Replace("%_DMY%", "101");
                objRes = new ResponseInfo.SaveEmployee();

                dataObj = new OA.DB.DBAccess(nDBEng, strConn);

                // No affected-row count is checked, so "Success" means only that ExecCommand
                // raised no exception.
                dataObj.ExecCommand(strSQL);

                objRes.Result = "Success";
                
            }
            catch (Exception ex)
            {
                objRes.Result = "Exception";
                HttpContext.Current.Trace.Write("SaveEmployee : SaveEmployee : Exception =" + ex.ToString());
                throw ex;
            }
            finally
            {
                // Dispose is called before CleanUp. The result is added in finally, so it is
                // recorded on both success and failure.
                if (dataObj != null)
                {
                    dataObj.Dispose();
                    dataObj.CleanUp();
                }
                objSaveEmplList.Add(objRes);
            }
        }

   
        #endregion
    }
}
