/*
 * Reads an employee's card records with the stored Get_Emp_Cards_Info query and appends one
 * GetCardsInfoResp per row to the caller's list. The first six columns are mapped by position.
 * Failures are traced and rethrown to the caller, and the reader is closed on every exit.
 */
using System;
using OA.DB;
using System.Text;
using System.Collections.Generic;
using static AlmeLia.RequestInfo;
using static AlmeLia.ResponseInfo;
using DropDownList = AlmeLia.ResponseInfo.DropDownList;


namespace AlmeLia.Employees
{
    public class GetCards
    {
        private static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// The list is appended to, not cleared, and is left unchanged when the query returns no
        /// rows.
        /// </summary>
        public void GetEmpDetail(ref RequestInfo.GetCardsReq objEmpDtl,ref List<ResponseInfo.GetCardsInfoResp> objEmpDtlList)
        {
            ResponseInfo.GetCardsInfoResp objResp = null;

                ServiceHelper objService = new ServiceHelper();
                int dbEngine = ServiceHelper.GetDBEngine();
                int cacheDurationL = ServiceHelper.GetCacheDurationLow();
                string pictureVDir = ServiceHelper.GetEmpPicVDir();
                string pictureMode = ServiceHelper.GetEmpPicMode();
                string pictureExt = ServiceHelper.GetEmpPicExt();

                string connection = ServiceHelper.GetHRConnectionString();
                OA.DB.DBReader objReader = null;
                

                try
                {
                    String strSQL = objService.GetSQLFromXML("Get_Emp_Cards_Info");
                    // The employee number is quote-doubled into %1, and a null EmpNo removes the
                    // placeholder.
                    strSQL = strSQL.Replace("%1", SqlText(objEmpDtl.EmpNo));
                    objReader = new OA.DB.DBReader(dbEngine, connection, false, strSQL, cacheDurationL, null);
                    int RecordCount = objReader.RecordsCount;

                    if (RecordCount > 0)
                    {
                        while (objReader.Read())
                        {
                            objResp = new ResponseInfo.GetCardsInfoResp();
                            // Column order matters: 0 is the card number, 1 from, 2 to, 3 balance,
                            // 4 currency and 5 remarks.
                            objResp.CardNo = objReader.GetString(0);
                            objResp.From = objReader.GetString(1);
                            objResp.To = objReader.GetString(2);
                            objResp.Balance = objReader.GetString(3);
                            objResp.currency = objReader.GetString(4);
                            objResp.Remarks = objReader.GetString(5);
                            objEmpDtlList.Add(objResp);
                        }
                    }

                }
                catch (Exception ex)
                {
                    // Rows added before the failure stay in the caller's list when the exception
                    // is rethrown.
                    System.Web.HttpContext.Current.Trace.Write("GetCards : GetCardsDetail : Exception =" + ex.ToString());
                    throw ex;
                }
                finally
                {
                    if (objReader != null)
                        objReader.Close();

                }
        }        
    }
}
