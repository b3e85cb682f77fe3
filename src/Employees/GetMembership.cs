/*
 * Reads employee, card, card-history and new-employee records from the HR database and adds one
 * response object per row to a list the caller passes by ref. Every method follows the same path.
 * It takes a SQL template by key from ServiceHelper.GetSQLFromXML and puts the request's key value
 * in place of %1, after doubling that value's single quotes. It then opens a DBReader on the HR
 * connection string and copies columns by ordinal into a new object for each row. Errors are
 * traced and rethrown, and the finally block closes the reader, so the calling service decides how
 * a failure is reported.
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
    /// <summary>
    /// Has no fields, so calls share no state; the service classes create a fresh instance for each
    /// request.
    /// </summary>
    public class GetMembership
    {
        /// <summary>
        /// Getting Employee Detail
        /// </summary>
        /// <param name="objEmpDtl">Employee request</param>
        /// <param name="objEmpDtlList">List receiving the employee records</param>
        public void GetEmpDetail(ref RequestInfo.EmpDetail objEmpDtl, ref List<ResponseInfo.EmpDetailAdv> objEmpDtlList)
        {
            // Holds the current row's object; a new instance is made for each row, so no two list
            // entries share one object.
            EmpDetailAdv EmpDtl = null;

            ServiceHelper _objSrvcHlpr = new ServiceHelper();

            // The engine code, cache duration and HR connection string are read from ServiceHelper
            // on every call and passed unchanged to the DBReader constructor.
            int intDBEngine = ServiceHelper.GetDBEngine();
            int intCacheDuration = ServiceHelper.GetCacheDurationLow();

            string strSQL = "";
            String EmpURL = "";
            // The picture settings decide, for each row, whether the photo is embedded or given as
            // a URL; see the photo step below.
            string strEmpPicVDir = ServiceHelper.GetEmpPicVDir();
            string strEmpPicMode = ServiceHelper.GetEmpPicMode();
            string strEmpPicExt = ServiceHelper.GetEmpPicExt();
            string strHRConnString = ServiceHelper.GetHRConnectionString();


            // Declared outside the try so the finally block can reach it; it stays null if the
            // DBReader constructor throws.
            DBReader objDBReader = null;

            try
            {
                // Sync value "3" selects the GET_EMP_DETAIL_ALL template; any other value,
                // including null, selects GET_EMP_DETAIL_SYNC. Both templates take MID as %1.
                if (objEmpDtl.Sync == "3")
                {
                    strSQL = _objSrvcHlpr.GetSQLFromXML("GET_EMP_DETAIL_ALL");
                    // A null MID becomes an empty string, and each single quote is doubled as SQL
                    // string literals require, so O'Neil is inserted as O''Neil; String.Replace
                    // substitutes every %1 in the template.
                    strSQL = strSQL.Replace("%1", (objEmpDtl.MID ?? "").Replace("'", "''"));
                }
                else
                {
                    strSQL = _objSrvcHlpr.GetSQLFromXML("GET_EMP_DETAIL_SYNC");
                    strSQL = strSQL.Replace("%1", (objEmpDtl.MID ?? "").Replace("'", "''"));
                }
                objDBReader = new DBReader(intDBEngine, strHRConnString, false, strSQL, intCacheDuration, null);
                int rCnt = objDBReader.RecordsCount;
                // When RecordsCount is zero or less, the loop is skipped and the caller's list is
                // left as it was, so an unmatched MID yields no items rather than an error.
                if (rCnt > 0)
                {
                    // Each Read moves to the next row. The object is added only after all its
                    // columns are copied, so an exception part way through a row leaves that row
                    // out, while rows added earlier stay in the caller's list.
                    while (objDBReader.Read())
                    {
                        EmpDtl = new EmpDetailAdv();
                        // Columns are read by position, so the template must return them in this
                        // order: 0 employee number, 1 to 4 the names, 5 DOB, 6 and 7 the
                        // department, 8 to 16 NATIONALITY_NO through CHOICE, 20 and 21 IS_DEL and
                        // IS_PHOTO, 22 the photo, 23 to 30 the emergency contact fields and 31
                        // NATIONALITY.
                        EmpDtl.EMP_NO = objDBReader.GetString(0);
                        EmpDtl.FIRST_NAME = objDBReader.GetString(1);
                        EmpDtl.FIRST_NAME_AR = objDBReader.GetString(2);
                        EmpDtl.LAST_NAME = objDBReader.GetString(3);
                        EmpDtl.LAST_NAME_AR = objDBReader.GetString(4);
                        EmpDtl.DOB = objDBReader.GetString(5);
                        EmpDtl.NATIONALITY_NO = objDBReader.GetString(8);
                        EmpDtl.SEX_NO = objDBReader.GetString(9);
                        EmpDtl.HOME_ADDRS1 = objDBReader.GetString(10);
                        EmpDtl.TEL_NO = objDBReader.GetString(11);
                        EmpDtl.MOBILE_NO = objDBReader.GetString(12);
                        EmpDtl.EMAIL_ADD1 = objDBReader.GetString(13);
                        EmpDtl.USER_ID = objDBReader.GetString(14);
                        EmpDtl.QUESTION = objDBReader.GetString(15);
                        EmpDtl.CHOICE = objDBReader.GetString(16);
                        EmpDtl.IS_DEL = objDBReader.GetString(20);                  
                        EmpDtl.IS_PHOTO = objDBReader.GetString(21);
                        EmpDtl.DEPT_DSCR = objDBReader.GetString(6);
                        EmpDtl.DEPT_DSCR_AR = objDBReader.GetString(7);

                        ///Adding Emergency Conctac Info
                        EmpDtl.EM_CNT = objDBReader.GetString(23);
                        EmpDtl.EM_PHONE = objDBReader.GetString(24);
                        EmpDtl.EM_REASON = objDBReader.GetString(25);
                        EmpDtl.EM_OTHER = objDBReader.GetString(26);
                        EmpDtl.LIST_MED = objDBReader.GetString(27);
                        EmpDtl.PREVENT = objDBReader.GetString(28);
                        EmpDtl.SUFFER = objDBReader.GetString(29);
                        EmpDtl.BACK_PROB = objDBReader.GetString(30);
                        EmpDtl.NATIONALITY = objDBReader.GetString(31);

                        ///Photo
                        string IsPic = objDBReader.GetString(22);
                         // Photo mode "2" with a non-empty column 22 puts the bytes into Pic as
                         // Base64 and leaves URL unset; every other case sets URL and leaves Pic
                         // unset.
                         if(strEmpPicMode == "2" && IsPic!="")
	                    {
		                    /// Get the Photo and pass the byte array
                            EmpDtl.Pic = System.Convert.ToBase64String((byte[])objDBReader.GetValue(22));
	                    }
                         else
                         {
                             // The URL joins the directory, a slash, the employee number and the
                             // extension: directory /photos, number 1042 and extension .jpg give
                             // /photos/1042.jpg. The char '/' joins as text because the left
                             // operand is a string.
                             EmpURL = strEmpPicVDir + '/' + EmpDtl.EMP_NO + strEmpPicExt;
                             EmpDtl.URL = EmpURL;
                         }
                        // The caller's list is never cleared here, so two calls with the same list
                        // hold the rows twice.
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
                // Runs after success or failure, so the reader is closed before an exception
                // leaves the method; the null check covers a constructor that threw before
                // assignment.
                if (objDBReader != null)
                {
                    objDBReader.Close();
                }
            }
        }

        /// <summary>
        /// Getting Employee Cards
        /// </summary>
        /// <param name="objEmpDtl">Cards request</param>
        /// <param name="objEmpDtlList">List receiving the card records</param>
        public void GetEmpCard(ref RequestInfo.GetCardsReq objEmpDtl, ref List<ResponseInfo.GetCardsInfoResp> objEmpDtlList)
        {
            GetCardsInfoResp EmpDtl = null;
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
                strSQL = _objSrvcHlpr.GetSQLFromXML("Get_Emp_Cards_Info");
                // The key here is EmpNo rather than MID; a null becomes an empty string and quotes
                // are doubled as in GetEmpDetail.
                strSQL = strSQL.Replace("%1", (objEmpDtl.EmpNo ?? "").Replace("'", "''"));
                
                objDBReader = new DBReader(intDBEngine, strHRConnString, false, strSQL, intCacheDuration, null);
                int rCnt = objDBReader.RecordsCount;
                if (rCnt > 0)
                {
                    while (objDBReader.Read())
                    {
                        EmpDtl = new GetCardsInfoResp();
                        // Expected column order: 0 card number, 1 From, 2 To, 3 balance, 4
                        // currency, 5 remarks, 6 CARD_NO_ORG; Status is not set by this method.
                        EmpDtl.CardNo = objDBReader.GetString(0);
                        EmpDtl.From = objDBReader.GetString(1);
                        EmpDtl.To = objDBReader.GetString(2);
                        EmpDtl.Balance = objDBReader.GetString(3);
                        EmpDtl.currency = objDBReader.GetString(4);
                        EmpDtl.Remarks = objDBReader.GetString(5);
                        EmpDtl.CARD_NO_ORG = objDBReader.GetString(6);
                        objEmpDtlList.Add(EmpDtl);
                    }
                }
            }
            catch (System.Exception Ex)
            {
                ///Error Log
                HttpContext.Current.Trace.Write("GetCards : GetCardsDetail : Exception =" + Ex.ToString());
                ///Sending Response
                throw Ex;
            }
            finally
            {
                if (objDBReader != null)
                {
                    objDBReader.Close();
                }
            }
        }

        /// <summary>
        /// Getting Employee Card History
        /// </summary>
        /// <param name="objEmpDtl">Cards request</param>
        /// <param name="objEmpDtlList">List receiving the card history records</param>
        public void GetHistEmpCard(ref RequestInfo.GetCardsReq objEmpDtl, ref List<ResponseInfo.GetCardsInfoResp> objEmpDtlList)
        {
            GetCardsInfoResp EmpDtl = null;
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
                strSQL = _objSrvcHlpr.GetSQLFromXML("Get_Hist_Emp_Cards_Info");
                strSQL = strSQL.Replace("%1", (objEmpDtl.EmpNo ?? "").Replace("'", "''"));
                
                objDBReader = new DBReader(intDBEngine, strHRConnString, false, strSQL, intCacheDuration, null);
                int rCnt = objDBReader.RecordsCount;
                if (rCnt > 0)
                {
                    while (objDBReader.Read())
                    {
                        EmpDtl = new GetCardsInfoResp();
                        // Fills the same GetCardsInfoResp type as GetEmpCard but from a different
                        // layout: CARD_NO_ORG is column 3 instead of 6, and column 4 is Status, so
                        // Balance, currency and Remarks stay unset.
                        EmpDtl.CardNo = objDBReader.GetString(0);
                        EmpDtl.From = objDBReader.GetString(1);
                        EmpDtl.To = objDBReader.GetString(2);
                        EmpDtl.CARD_NO_ORG = objDBReader.GetString(3);
                        EmpDtl.Status = objDBReader.GetString(4);
                        objEmpDtlList.Add(EmpDtl);
                    }
                }
            }
            catch (System.Exception Ex)
            {
                ///Error Log
                HttpContext.Current.Trace.Write("GetCards : GetCardsDetail : Exception =" + Ex.ToString());
                ///Sending Response
                throw Ex;
            }
            finally
            {
                if (objDBReader != null)
                {
                    objDBReader.Close();
                }
            }
        }

        /// <summary>
        /// Getting New Employee Detail
        /// </summary>
        /// <param name="objEmpDtl">Employee request</param>
        /// <param name="objEmpDtlList">List receiving the new employee record</param>
        public void GetNewMembershipDetail(ref RequestInfo.EmpDetail objEmpDtl, ref List<ResponseInfo.FetchEmployeeRes> objEmpDtlList)
        {
            FetchEmployeeRes EmpDtl = null;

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
                // This template is keyed by EmpNo, with the same null and quote handling as the
                // other methods.
                strSQL = _objSrvcHlpr.GetSQLFromXML("GET_NEW_EMPLOYEE");
                strSQL = strSQL.Replace("%1", (objEmpDtl.EmpNo ?? "").Replace("'", "''"));
                objDBReader = new DBReader(intDBEngine, strHRConnString, false, strSQL, intCacheDuration, null);
                // A single Read with no RecordsCount check takes only the first row, so at most
                // one item is added; with no rows the list is left unchanged.
                if (objDBReader.Read())
                {
                        EmpDtl = new FetchEmployeeRes();
                        // Columns 0 to 18 map in order onto the fields below, and column 19 is the
                        // Arabic full name.
                        EmpDtl.EmpNo = objDBReader.GetString(0);
                        EmpDtl.FirstNameEn = objDBReader.GetString(1);
                        EmpDtl.MiddleNameEn = objDBReader.GetString(2);
                        EmpDtl.LastNameEn = objDBReader.GetString(3);
                        EmpDtl.Status = objDBReader.GetString(4);
                        EmpDtl.Gender = objDBReader.GetString(5);
                        EmpDtl.Nationality = objDBReader.GetString(6);
                        EmpDtl.DOB = objDBReader.GetString(7);
                        EmpDtl.POB = objDBReader.GetString(8);
                        EmpDtl.Email = objDBReader.GetString(9);
                        EmpDtl.HPhone = objDBReader.GetString(10);
                        EmpDtl.OPhone = objDBReader.GetString(11);
                        EmpDtl.Mobile = objDBReader.GetString(12);
                        EmpDtl.BU = objDBReader.GetString(13);
                        EmpDtl.Branch = objDBReader.GetString(14);
                        EmpDtl.Type = objDBReader.GetString(15);
                        EmpDtl.Title = objDBReader.GetString(16);
                        EmpDtl.Director = objDBReader.GetString(17);
                        EmpDtl.Department = objDBReader.GetString(18);

                        //If the Arabic full name is present then set it on this object
                        String FullNameArab = "";
                        FullNameArab = objDBReader.GetString(19);
                        // An empty column 19 leaves FullNameAr as the constructor set it, instead
                        // of overwriting it with an empty string.
                        if (FullNameArab != "")
                        {
                            EmpDtl.FullNameAr = FullNameArab;
                        }
                        
                        objEmpDtlList.Add(EmpDtl);
                }
            }
            catch (System.Exception Ex)
            {
                ///Error Log
                HttpContext.Current.Trace.Write("EmpDetail : GetEmpDetail : Exception =" + Ex.ToString());
                ///Sending Response
                throw Ex;
            }
            finally
            {
                if (objDBReader != null)
                {
                    objDBReader.Close();
                }
            }
        }
     }
}
