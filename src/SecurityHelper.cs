/*
 * Handles the plumbing between service tiers. IsSiteProxy reads app settings to decide whether
 * this tier forwards calls to another URL. GetData posts a JSON-serialized object to a URL and
 * returns the raw response text, which GetObject can turn into a typed object when given the
 * expected type. SaveAuditInfo writes an action-history entry through OA.AuditTrail, using
 * ServiceHelper's config readers, cabinet table lookup and engine-dependent prefixes. Missing
 * connection settings throw to the caller, while failures during the write itself are only traced.
 */
using System;
using System.Data;
using System.IO;
using System.Data.SqlClient;
using System.Net;
using System.Configuration;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;
using System.Runtime.Serialization.Json;

using OA.AuditTrail;
using OA.Security;
using OA.DB;

namespace AlmeLia
{
    /// <summary>
    /// Has no fields, so a new instance can be created for each call without sharing state.
    /// </summary>
    public class SecurityHelper
    {

        /// <summary>
        /// Chooses which app-settings key IsSiteProxy reads for a service's URL; member names are
        /// used as written.
        /// </summary>
        public enum ServiceType
        {
            Authenticatin,
            Navigator,
            EmployeeData
        }

        /// <summary>
        /// This method evaluates the config settings to determine if the services have deployed in Proxy or Active mode
        /// </summary>
        /// <param name="svcType">Type of the service to find out which tier to use</param>
        /// <param name="strTierURL">reference parameter returns the url of the service (if Tier. blank for active)</param>
        public static bool IsSiteProxy(SecurityHelper.ServiceType svcType, ref string strTierURL)
        {
            // Cleared first so callers see an empty URL whenever the site is not a proxy.
            strTierURL = "";
            bool proxySite = false;
            string siteKey = "";
            // Only the exact string "1" turns proxy mode on; a missing key or any other value
            // makes the method return false.
            if (System.Configuration.ConfigurationManager.AppSettings["IsServiceProxy"] == "1")
            {
                switch (svcType)
                {
                    case SecurityHelper.ServiceType.Authenticatin:
                        siteKey = "AthenticationSvcURL";
                        break;
                    case SecurityHelper.ServiceType.Navigator:
                        siteKey = "NavigatorSvcURL";
                        break;
                    case SecurityHelper.ServiceType.EmployeeData:
                        siteKey = "EmployeeDataSvcURL";
                        break;
                }
                // If the chosen key is absent from app settings, strTierURL becomes null while the
                // method still returns true.
                strTierURL = System.Configuration.ConfigurationManager.AppSettings[siteKey];
                proxySite = true;
            }
            return proxySite;
        }


        /// <summary>
        /// Serializes with JavaScriptSerializer, posts the result as UTF-8 JSON and returns the
        /// response body unchanged. An HTTP error status makes GetResponse throw a WebException,
        /// which is not caught here.
        /// </summary>
        public string GetData(string strURL, object objGeneric)
        {
            string strResult = "";
            var jss = new JavaScriptSerializer();
            string strJson = jss.Serialize(objGeneric);
            byte[] bytedata = System.Text.Encoding.UTF8.GetBytes(strJson);
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(strURL);
            req.Method = "POST";
            req.ContentType = "application/json";
            // The request body must be written and the stream closed before GetResponse, because
            // HttpWebRequest sends the body only once the stream is finished.
            Stream stream = req.GetRequestStream();
            stream.Write(bytedata, 0, bytedata.Length);
            stream.Close();
            WebResponse res = req.GetResponse();
            strResult = new StreamReader(res.GetResponseStream()).ReadToEnd();
            res.Close();
            return strResult;
        }

        /// <summary>
        /// Uses DataContractJsonSerializer rather than the JavaScriptSerializer in GetData, so the
        /// target type's data-contract rules decide how fields map; ReadObject throws if the text
        /// does not fit that type.
        /// </summary>
        public object GetObject(string strData, Type type)
        {
            var serializer = new DataContractJsonSerializer(type);
            var ms = new MemoryStream(Encoding.UTF8.GetBytes(strData));
            var result = serializer.ReadObject(ms);
            return result;
        }

        /// <summary>
        /// To save history information for services
        /// </summary>
        /// <param name="nAppID">ApplicationID</param>
        /// <param name="nCabinetID">CandinetID</param>
        /// <param name="szDocno">DocumentNumber</param>
        /// <param name="szModuleID">ModuleID</param>
        /// <param name="szActionID">ActionID</param>
        /// <param name="strRemarks">Remarks</param>
        /// <param name="strLoginUserName">LoginUserName</param>
        /// <param name="bLangEnglish">Flag true for Engligh and false for Arabic</param>
        /// <param name="bWriteAction">Flag to write action or not</param>
        public void SaveAuditInfo(int nAppID, int nCabinetID, string szDocno, string szModuleID,
            string szActionID, string strRemarks, string strLoginUserName, bool bLangEnglish,
            bool bWriteAction)
        {

            // Needs a live HttpContext: this trace call and the request reads below dereference
            // HttpContext.Current, and this one runs outside the try.
            HttpContext.Current.Trace.Write("AUDITINFO : Begin with SaveAuditInfo");

            // Auditing stays on unless the key is explicitly "0"; a missing key defaults to "1".
            string strDisableAudit = ServiceHelper.fnGetWebConfigValue("EnableVelranexDMSServicesAudit", "1", 0);

            if (strDisableAudit == "0")
            {
                HttpContext.Current.Trace.Write("AUDITINFO : EnableVelranexDMSServicesAudit Value =" + strDisableAudit);
                return;
            }

            ServiceHelper objHelper = new ServiceHelper();

            // These reads and the empty checks below sit outside the try, so a missing connection
            // setting throws to the caller instead of being traced.
            string szConnectionString = ServiceHelper.GetConnectString();
            string szHRConnectionString = ServiceHelper.GetHRConnectionString();
            int nDBEngine = ServiceHelper.GetDBEngine();
            OA.AuditTrail.Services objAudit = null;

            HttpContext.Current.Trace.Write("AUDITINFO : config for ConnectionString =" + (string.IsNullOrEmpty(szConnectionString) ? "not set" : "set"));
            HttpContext.Current.Trace.Write("AUDITINFO : config for HRConnectionString =" + (string.IsNullOrEmpty(szHRConnectionString) ? "not set" : "set"));
            
            if (null == szConnectionString)
                szConnectionString = "";

            if (szConnectionString == "")
                throw new System.ApplicationException("Please configure 'CS' key in web.config");

            if (null == szHRConnectionString)
                szHRConnectionString = "";

            if (szHRConnectionString == "")
                throw new System.ApplicationException("Please configure 'CSHR' key in web.config");

            try
            {
                // An empty host name or address is replaced by placeholder text, so the audit row
                // always gets a value for both.
                string szMachineName = HttpContext.Current.Request.UserHostName;
                if (null == szMachineName || szMachineName == "")
                    szMachineName = "Machine Name Not Found";

                string szIP = HttpContext.Current.Request.UserHostAddress;
                if (null == szIP || szIP == "")
                    szIP = "IP Not Found";

                // pick the ACTION_HST_TABLE table from config file
                string szHstTableName = ServiceHelper.GetDbAppNamePrefix() + objHelper.GetTableNameFromCabinet(nAppID, nCabinetID, "ACTION_HST_TABLE");

                // If the first lookup gives no name, the cabinet id is replaced by DEFAULT_CABID
                // and the lookup runs once more. That id is 1 when the key is unset and 0 if its
                // value does not parse. GetTableNameFromCabinet caches per app, cabinet and
                // column, so later calls for the same cabinet skip the database.
                if (null == szHstTableName || szHstTableName == "")
                {
                    int.TryParse(ServiceHelper.fnGetWebConfigValue("DEFAULT_CABID", "1", 0), out nCabinetID);
                    szHstTableName = ServiceHelper.GetDbAppNamePrefix() + objHelper.GetTableNameFromCabinet(nAppID, nCabinetID, "ACTION_HST_TABLE");
                }

                if (null == szHstTableName || szHstTableName == "")
                    szHstTableName = "";

                HttpContext.Current.Trace.Write("AUDITINFO : Action History Table name =" + szHstTableName);

                // With no table name, nothing is written and the method returns without error.
                if (szHstTableName.Length > 0)
                {
                    string szlocal_Remarks = strRemarks;
                    if (null == szlocal_Remarks)
                        szlocal_Remarks = "";


                    // Quotes the caller already doubled are collapsed first, so the doubling at
                    // the end does not turn '' into ''''.
                    szlocal_Remarks = szlocal_Remarks.Replace("''", "'");

                    // Remarks longer than 150 characters are cut to 149; a 200-character remark
                    // keeps characters 0 to 148. Quote doubling afterwards can lengthen it again,
                    // as "it's" becomes "it''s".
                    if (szlocal_Remarks.Length > 150)
                        szlocal_Remarks = szlocal_Remarks.Substring(0, 149);

                    szlocal_Remarks = szlocal_Remarks.Replace("'", "''");

                    // For engines 2 and 4, the audit service is bound to the HR schema name, and
                    // the actions table is qualified with GetDbAppNamePrefix, which for those
                    // engines is DBAppName plus a dot. Other engines, including the default 1,
                    // pass the bare table name.
                    if (nDBEngine == 2 || nDBEngine == 4)
                    {
                        objAudit = new OA.AuditTrail.Services(ServiceHelper.GetHrSchemaName());
                        objAudit.SaveAuditInfo(nDBEngine, szConnectionString, szHRConnectionString, szHstTableName,
                            ServiceHelper.GetDbAppNamePrefix() + "OAEFILE_ACTIONS_MAIN",
                            szDocno, szModuleID, szActionID, szlocal_Remarks,
                            strLoginUserName, szMachineName, szIP, bLangEnglish, bWriteAction);
                    }
                    else
                    {
                        objAudit = new OA.AuditTrail.Services();
                        objAudit.SaveAuditInfo(nDBEngine, szConnectionString, szHRConnectionString, szHstTableName,
                            "OAEFILE_ACTIONS_MAIN", szDocno, szModuleID, szActionID, szlocal_Remarks,
                            strLoginUserName, szMachineName, szIP, bLangEnglish, bWriteAction);
                    }
                }
            }
            catch (System.Exception exp)
            {
                // A failure in the table lookup or the audit write is traced and not rethrown, so
                // it does not fail the calling operation; the configuration errors above still
                // propagate.
                HttpContext.Current.Trace.Write("AUDITINFO : Exception  =" + exp.ToString());
            }
            finally
            {
                if (objAudit != null)
                    objAudit = null;
            }

        }
    }
}
