/*
 * Reads the title records selected by the SYNC_TITLES template for the request's TitNo and adds
 * one TitleResp per row to the caller's list. TitNo replaces %1 with a null value turned into an
 * empty string and single quotes doubled. The reader is closed in finally, and any error is traced
 * and rethrown for GetTitles to turn into an error item.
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
    public class GetTitle
    {
        /// <summary>
        /// Getting Titles
        /// </summary>
        /// <param name="objEmpDtl">Title request</param>
        /// <param name="objEmpDtlList">List receiving the title records</param>
        public void GetEmpDetail(ref RequestInfo.TitleReq objEmpDtl, ref List<ResponseInfo.TitleResp> objEmpDtlList)
        {
            TitleResp EmpDtl = null;

            ServiceHelper _objSrvcHlpr = new ServiceHelper();

            int intDBEngine = ServiceHelper.GetDBEngine();
            int intCacheDuration = ServiceHelper.GetCacheDurationLow();

            string strSQL = "";
            string strEmpPicVDir = ServiceHelper.GetEmpPicVDir();
            string strEmpPicMode = ServiceHelper.GetEmpPicMode();
            string strEmpPicExt = ServiceHelper.GetEmpPicExt();
            string strHRConnString = ServiceHelper.GetHRConnectionString();

            DBReader objDBReader = null;

            try
            {
                strSQL = _objSrvcHlpr.GetSQLFromXML("SYNC_TITLES");
                strSQL = strSQL.Replace("%1", (objEmpDtl.TitNo ?? "").Replace("'", "''"));
              
                objDBReader = new DBReader(intDBEngine, strHRConnString, false, strSQL, intCacheDuration, null);
                int rCnt = objDBReader.RecordsCount;
                // With a RecordsCount of zero or less nothing is added and the caller's list is
                // left unchanged.
                if (rCnt > 0)
                {
                    while (objDBReader.Read())
                    {
                        EmpDtl = new TitleResp();
                        // Columns are read by position: 0 TITLE_NO, 1 TITLE_DCSR, 2 TITLE_DCSR_AR,
                        // so the template must return them in this order.
                        EmpDtl.TITLE_NO = objDBReader.GetString(0);

                        EmpDtl.TITLE_DCSR = objDBReader.GetString(1);
                        EmpDtl.TITLE_DCSR_AR = objDBReader.GetString(2);
                        objEmpDtlList.Add(EmpDtl);
                    }
                }
            }
            catch (System.Exception Ex)
            {
                ///Error Log
                HttpContext.Current.Trace.Write("GetMembership : GetEmpDetail : Exception =" + Ex.ToString());
                ///Sending Response
                throw Ex;
            }
            finally
            {
                // The null check covers a DBReader constructor that throws before the reader is
                // assigned.
                if (objDBReader != null)
                {
                    objDBReader.Close();
                }
            }
        }
    }
}
