/*
 * Runs the database queries behind the Navigator service. Each public method loads a SQL template
 * by key through ServiceHelper.GetSQLFromXML and fills its placeholders by plain string
 * replacement. It then opens an OA.DB.DBReader with the low cache duration and maps columns by
 * position into response objects, which it appends to the caller's list. String fields from the
 * request go through EscapeSqlValue, except Lang, which is inserted only when it equals "AR".
 * Exceptions are traced and rethrown so the service layer can turn them into error items, and the
 * reader is closed in finally either way.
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

namespace AlmeLia.Common
{
    public class Navigators
    {
        #region "NAVIGATOR SERVICES METHODS"

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal: it's becomes
        /// it''s. Null is returned as null, and String.Replace with a null replacement removes the
        /// placeholder entirely.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Fills objNotList with one Notification per row of IDS_GET_SIGNATURE_VIEW for the given
        /// employee, mode and From/To range, reading from the HR connection string.
        /// </summary>
        public void GetNotificationData(ref RequestInfo.Notification objNot, ref List<ResponseInfo.Notification> objNotList)
        {
            ResponseInfo.Notification objRes = null;

            ServiceHelper objService = new ServiceHelper();
            string strSQL = "";
            int nDBEng = ServiceHelper.GetDBEngine();
            string strConn = ServiceHelper.GetHRConnectionString();



            int iCacheDurationLow = ServiceHelper.GetCacheDurationLow();

            OA.DB.DBReader objRS = null;

            try
            {

                strSQL = objService.GetSQLFromXML("IDS_GET_SIGNATURE_VIEW");
                strSQL = strSQL.Replace("%EMP_NO%", EscapeSqlValue(objNot.EmpNo));
                // %LANG is replaced by "AR" only for Arabic requests and removed otherwise, so the
                // template receives either that suffix or nothing.
                if (objNot.Lang == "AR")
                    strSQL = strSQL.Replace("%LANG", objNot.Lang);
                else
                    strSQL = strSQL.Replace("%LANG", "");

                strSQL = strSQL.Replace("%MODE", EscapeSqlValue(objNot.Mode));
                // From and To are inserted with ToString(), without quoting or escaping.
                strSQL = strSQL.Replace("%FROM%",objNot.From.ToString());
                strSQL = strSQL.Replace("%TO%", objNot.To.ToString());

                objRS = new OA.DB.DBReader(nDBEng, strConn, false, strSQL, iCacheDurationLow, null);

                while (objRS.Read())
                {
                    objRes = new ResponseInfo.Notification();

                    // Column 0 is not read. RequestNo is checked as a non-empty string before
                    // being read as Int32, and a null or empty value gives 0.
                    if (!objRS.IsDBNull(1) && objRS.GetString(1) != "")
                        objRes.RequestNo = objRS.GetInt32(1);
                    else
                        objRes.RequestNo = 0;
                    if (!objRS.IsDBNull(2))
                        objRes.EmpNo = objRS.GetString(2);
                    if (!objRS.IsDBNull(3))
                        objRes.FullName = objRS.GetString(3);
                    if (!objRS.IsDBNull(4))
                        objRes.AppName = objRS.GetString(4);
                    // RequestDate is formatted with ToShortDateString, so its format follows the
                    // server's current culture. A null or empty value gives an empty string.
                    if (!objRS.IsDBNull(5) && objRS.GetString(5) != "")
                        objRes.RequestDate = objRS.GetDateTime(5).ToShortDateString();
                    else
                        objRes.RequestDate = "";
                    objNotList.Add(objRes);
                }

            }
            catch (Exception ex)
            {
                HttpContext.Current.Trace.Write("NOTIFICATIONDATA : GetNotificationData : Exception =" + ex.ToString());
                throw ex;
            }
            finally
            {
                if (objRS != null)
                    objRS.Close();

            }
        }

        /// <summary>
        /// Returns every row of the fixed GET_QUOTE query without reading the request. Unlike the
        /// notification queries, it uses GetConnectString rather than the HR connection string.
        /// </summary>
        public void GetQuotes(ref RequestInfo.Quotes objQuote, ref List<ResponseInfo.Quotes> objQuoteList)
        {
            ResponseInfo.Quotes objRes = null;

            ServiceHelper objService = new ServiceHelper();
            string strSQL = "";
            int nDBEng = ServiceHelper.GetDBEngine();
            string strConn = ServiceHelper.GetConnectString();

            int iCacheDurationLow = ServiceHelper.GetCacheDurationLow();

            OA.DB.DBReader objRS = null;

            try
            {

                strSQL = objService.GetSQLFromXML("GET_QUOTE");
             
                objRS = new OA.DB.DBReader(nDBEng, strConn, false, strSQL, iCacheDurationLow, null);

                while (objRS.Read())
                {
                    objRes = new ResponseInfo.Quotes();

                    // QID keeps its default when column 0 is null or empty. Columns 1 to 4 are
                    // copied only when not null; otherwise their properties keep their defaults.
                    if (!objRS.IsDBNull(0) && objRS.GetString(0) != "")
                        objRes.QID = objRS.GetInt32(0);
                    if (!objRS.IsDBNull(1))
                        objRes.QDesEN = objRS.GetString(1);
                    if (!objRS.IsDBNull(2))
                        objRes.QDesAR = objRS.GetString(2);
                    if (!objRS.IsDBNull(3))
                        objRes.AuthNMEN = objRS.GetString(3);
                    if (!objRS.IsDBNull(4))
                        objRes.AuthNMAR = objRS.GetString(4);
                    
                    objQuoteList.Add(objRes);
                }

            }
            catch (Exception ex)
            {
                HttpContext.Current.Trace.Write("QUOTES : GetQuotes : Exception =" + ex.ToString());
                throw ex;
            }
            finally
            {
                if (objRS != null)
                    objRS.Close();

            }
        }

        /// <summary>
        /// Returns the entries for objNavigator.SiteID, adding LEVEL_ID and APP_ID conditions only
        /// when those request fields are non-empty.
        /// </summary>
        public void GetNavigator(ref RequestInfo.Navigator objNavigator, ref List<ResponseInfo.Navigator> objNavigatorList)
        {
            ResponseInfo.Navigator objRes = null;

            ServiceHelper objService = new ServiceHelper();
            string strSQL = "";
            int nDBEng = ServiceHelper.GetDBEngine();
            string strConn = ServiceHelper.GetConnectString();

            int iCacheDurationLow = ServiceHelper.GetCacheDurationLow();

            OA.DB.DBReader objRS = null;

            try
            {

                strSQL = objService.GetSQLFromXML("GET_NAVIGATOR");
                strSQL = strSQL.Replace("%1",EscapeSqlValue(objNavigator.SiteID));
                // Example: LevelID "2" with an empty ApplicationID sets %2 to " AND LEVEL_ID =
                // '2'" and clears %3, so only the level filter applies. Because the whole clause
                // is built here, the template must place %2 and %3 where an AND condition is
                // valid.
                if(objNavigator.LevelID != null && objNavigator.LevelID != "")
                    strSQL = strSQL.Replace("%2", " AND LEVEL_ID = '" + EscapeSqlValue(objNavigator.LevelID) + "'");
                else
                    strSQL = strSQL.Replace("%2","");
                if(objNavigator.ApplicationID != null && objNavigator.ApplicationID != "")
                    strSQL = strSQL.Replace("%3", " AND APP_ID = '" + EscapeSqlValue(objNavigator.ApplicationID) + "'");
                else
                    strSQL = strSQL.Replace("%3","");


                objRS = new OA.DB.DBReader(nDBEng, strConn, false, strSQL, iCacheDurationLow, null);

                // Columns 0 to 12 are mapped in order. AppID is read as Int32 only after the
                // non-empty string check, and each other column is copied only when not null.
                while (objRS.Read())
                {
                    objRes = new ResponseInfo.Navigator();

                    if (!objRS.IsDBNull(0) && objRS.GetString(0) != "")
                        objRes.AppID = objRS.GetInt32(0);
                    if (!objRS.IsDBNull(1))
                        objRes.NAMEEN = objRS.GetString(1);
                    if (!objRS.IsDBNull(2))
                        objRes.NAMEAR = objRS.GetString(2);
                    if (!objRS.IsDBNull(3))
                        objRes.URLEN = objRS.GetString(3);
                    if (!objRS.IsDBNull(4))
                        objRes.URLAR = objRS.GetString(4);
                    if (!objRS.IsDBNull(5))
                        objRes.IMGNAMEEN = objRS.GetString(5);
                    if (!objRS.IsDBNull(6))
                        objRes.IMGNAMEAR = objRS.GetString(6);
                    if (!objRS.IsDBNull(7))
                        objRes.IMGOVREN = objRS.GetString(7);
                    if (!objRS.IsDBNull(8))
                        objRes.IMGOVRAR = objRS.GetString(8);
                    if (!objRS.IsDBNull(9))
                        objRes.IMGSELEN = objRS.GetString(9);
                    if (!objRS.IsDBNull(10))
                        objRes.IMGSELAR = objRS.GetString(10);
                    if (!objRS.IsDBNull(11))
                        objRes.ACLRESOURCE = objRS.GetString(11);
                    if (!objRS.IsDBNull(12))
                        objRes.LevelID = objRS.GetString(12);

                    objNavigatorList.Add(objRes);
                }

            }
            catch (Exception ex)
            {
                HttpContext.Current.Trace.Write("QUOTES : GetQuotes : Exception =" + ex.ToString());
                throw ex;
            }
            finally
            {
                if (objRS != null)
                    objRS.Close();

            }
        }

        /// <summary>
        /// Adds at most one NotificationCount, taking column 0 of the first row of
        /// IDS_GET_SIGNATURE_COUNT as the count. A query with no rows leaves objNotList empty.
        /// </summary>
        public void GetNotCount(ref RequestInfo.NotificationCount objNot, ref List<ResponseInfo.NotificationCount> objNotList)
        {
           ResponseInfo.NotificationCount objRes = null;

            ServiceHelper objService = new ServiceHelper();
            string strSQL = "";
            int nDBEng = ServiceHelper.GetDBEngine();
            string strConn = ServiceHelper.GetHRConnectionString();



            int iCacheDurationLow = ServiceHelper.GetCacheDurationLow();

            OA.DB.DBReader objRS = null;

            try
            {

                strSQL = objService.GetSQLFromXML("IDS_GET_SIGNATURE_COUNT");
                strSQL = strSQL.Replace("%EMP_NO%", EscapeSqlValue(objNot.EmpNo));
                // Uses the same employee, language and mode substitution as GetNotificationData,
                // but without the From/To range.
                if (objNot.Lang == "AR")
                    strSQL = strSQL.Replace("%LANG", objNot.Lang);
                else
                    strSQL = strSQL.Replace("%LANG", "");

                strSQL = strSQL.Replace("%MODE", EscapeSqlValue(objNot.Mode));

                objRS = new OA.DB.DBReader(nDBEng, strConn, false, strSQL, iCacheDurationLow, null);

                if (objRS.Read())
                {
                    objRes = new ResponseInfo.NotificationCount();
                    objRes.Count = objRS.GetInt32(0);

                    objNotList.Add(objRes);
                }

            }
            catch (Exception ex)
            {
                HttpContext.Current.Trace.Write("NOTIFICATIONCOUNT : GetNotCount : Exception =" + ex.ToString());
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
