/*
 * Runs the SYNC_NAT query against the HR database for a given TitNo and maps each row into a
 * TitleResp. Like the other data classes, it loads the SQL by key and escapes the request value
 * into the %1 placeholder. It reads through OA.DB.DBReader with the low cache duration, traces and
 * rethrows exceptions, and closes the reader in finally.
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
    public class Nation
    {
        #region "HR SERVICES METHODS"

        /// <summary>
        /// Doubles single quotes so TitNo fits inside a quoted SQL literal. Null is returned as
        /// null, which removes the placeholder.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Takes a TitleReq and adds one TitleResp per row. A query with no rows leaves the list
        /// unchanged.
        /// </summary>
        public void GetEmpDetail(ref RequestInfo.TitleReq objEmpDtl, ref List<ResponseInfo.TitleResp> objEmpDtlList)
        {
            ResponseInfo.TitleResp objRes = null;

            ServiceHelper objService = new ServiceHelper();
            int nDBEng = ServiceHelper.GetDBEngine();
            int iCacheDurationLow = ServiceHelper.GetCacheDurationLow();

            string strSQL = "";

            string strVirDir = ServiceHelper.GetEmpPicVDir();
            string strPicMode = ServiceHelper.GetEmpPicMode();
            string strPicMime = ServiceHelper.GetEmpPicExt();
            string strConn = ServiceHelper.GetHRConnectionString();

            OA.DB.DBReader objRS = null;

            try
            {

                strSQL = objService.GetSQLFromXML("SYNC_NAT");
                strSQL = strSQL.Replace("%1", EscapeSqlValue(objEmpDtl.TitNo));

                objRS = new OA.DB.DBReader(nDBEng, strConn, false, strSQL, iCacheDurationLow, null);
                int num = objRS.RecordsCount;

                // Rows are read only when RecordsCount is positive.
                if (num > 0)
                {

                    while (objRS.Read())
                    {
                        objRes = new ResponseInfo.TitleResp();

                        // Columns 0 to 2 are read with GetString and no null check, into TITLE_NO,
                        // TITLE_DCSR and TITLE_DCSR_AR.
                        objRes.TITLE_NO = objRS.GetString(0);
                        objRes.TITLE_DCSR = objRS.GetString(1);
                        objRes.TITLE_DCSR_AR = objRS.GetString(2);

                        objEmpDtlList.Add(objRes);
                    }
                }
            }
            catch (Exception ex)
            {
                HttpContext.Current.Trace.Write("GetMembership : GetEmpDetail : Exception =" + ex.ToString());
                throw ex;
            }
            finally
            {
                if (objRS != null)
                    objRS.Close();

            }
        }

        #endregion
    }

}
