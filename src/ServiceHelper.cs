using System;
using System.Data;
using System.IO;
using System.Configuration;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Xml;

using Newtonsoft.Json;
using OA.AuditTrail;
using OA.Security;
using OA.DB;
using OA.DMMGR;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace AlmeLia
{
    /// <summary>
    /// Static configuration readers, ACL authentication and authorization wrappers, the employee
    /// lookup and SQL template loading from XML.
    /// </summary>
    public  class ServiceHelper
    {
        /// <summary>
        /// ErrorCode values for SetErrorDetails: 2 for an invalid input, 1 for a failure, as every service answers.
        /// </summary>
        public enum ErrorTypes
        {
            Exception = 1,
            Others = 2
        }

        /// <summary>
        /// nErrorType values for SetErrorDetails: 0 for an invalid input, 1 for a failure.
        /// </summary>
        public enum ErrorNo
        {
            InvalidInput = 0,
            NoInfoFound = 1
        }

        /// <summary>
        /// Convert object o to json string
        /// </summary>
        /// <param name="o">Object to be serialized to json object</param>
        /// <returns>String rep of object o in Json format</returns>
        public static string GetJsonString(object o)
        {
            var jss = new System.Web.Script.Serialization.JavaScriptSerializer();
            string strJson = jss.Serialize(o);
            return strJson;
        }

        /// <summary>
        /// Makes the response message for the caller; the web method returns it
        /// (This method only sends the wcf object prefix with ".GetData(response)" it does not handles the response_error conditions,
        /// please write code like this "  return serviceHelper.GetJsonString(Obj_ResponseStatus.Response_OK);" in the web method itself
        /// </summary>
        /// <param name="strJson">String rep of object o in WCF web method</param>
        public static System.ServiceModel.Channels.Message SendResponse(string strJson)
        {
            return WebOperationContext.Current.CreateTextResponse(strJson, "application/json; charset=utf-8", Encoding.UTF8);
        }


        /// <summary>
        /// Return Mode of Authenticate or CABINET web service
        /// </summary>
        /// <param name="eSvcType">Type of the authentication/cabinet</param>
        /// <returns>string representation of the mode 1,2,3</returns>
        public static string GetServiceMode(SecurityHelper.ServiceType eSvcType)
        {
            // EmployeeData has no case, so it reads the key "strServiceMode". A missing key for
            // any type yields "0".
            string svcMode = "strServiceMode";
            switch (eSvcType)
            {
                case SecurityHelper.ServiceType.Authenticatin:
                    svcMode = "AuthenticateSvcMode";
                    break;
                case SecurityHelper.ServiceType.Navigator:
                    svcMode = "CabinetSvcMode";
                    break;
            }

            svcMode = ConfigurationManager.AppSettings[svcMode];
            if (null == svcMode)
                svcMode = "0";

            return svcMode;
        }


        /// <summary>
        /// Returns error information (erortype,errorcode,errordesc) in class ErrorDetails
        /// </summary>
        /// <param name="nErrorCode">Error Code</param>
        /// <param name="nErrorType">Error Type</param>
        /// <param name="strErrorDesc">Error Message/Description</param>
        /// <returns>Class Object of ErrorDetails</returns>
        public static ResponseInfo.ErrorDetails SetErrorDetails(int nErrorCode, int nErrorType, string strErrorDesc)
        {
            ResponseInfo.ErrorDetails erroDetail = new ResponseInfo.ErrorDetails();
            erroDetail.nErrorType = nErrorType;
            erroDetail.ErrorCode = nErrorCode;
            erroDetail.ErrorDesc = strErrorDesc;
            return erroDetail;
        }

        /// <summary>
        /// Returns default error information (erortype=0,errorcode=0,errordesc=success) in class ErrorDetails
        /// </summary>
        /// <returns>Class Object of ErrorDetails</returns>
        public static ResponseInfo.ErrorDetails SetDefaultErrorDetails()
        {
            int nErrorCode = 0, nErrorType = 0;
            string sErrorDesc = "Success";
            ResponseInfo.ErrorDetails erroDetail = new ResponseInfo.ErrorDetails();
            erroDetail.nErrorType = nErrorType;
            erroDetail.ErrorCode = nErrorCode;
            erroDetail.ErrorDesc = sErrorDesc;
            return erroDetail;
        }

        /// <summary>
        /// This function authenticates user against DMS use configuration
        /// </summary>
        /// <param name="strUserId">strUserId</param>
        /// <param name="strPassword">strPassword</param>
        /// <returns>true/false returns true if the user successfully authenticated</returns>
        public static bool AuthenticateUser(string strUserId, string strPassword, out string strErrorMsg)
        {
            // ACL_APPNAME may be blank here because it is read with throw flag 0. IsUserValid then
            // loads the ACL settings, which require it.
            string strACL_APPNAME = "";
            strErrorMsg = "";
            bool boolResult = false;
            try
            {
                ServiceHelper objServiceHelper = new ServiceHelper();
                strACL_APPNAME = ServiceHelper.fnGetWebConfigValue("ACL_APPNAME", "", 0);
                boolResult = objServiceHelper.IsUserValid(strACL_APPNAME, strUserId, strPassword, ref strErrorMsg);
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
            return boolResult;
        }
        
        /// <summary>
        /// This private function returns the configured value from web.config
        /// </summary>
        /// <param name="strKeyName">Web.Config Keyname</param>
        /// <param name="strDefaultKeyValue">Default String to be returned in case of no config value</param>
        /// <param name="nThrowException">Default 0 Otherwise: Throw new property not configured exception</param>
        /// <returns>value against the given key</returns>
        public static string fnGetWebConfigValue(string strKeyName, string strDefaultKeyValue, int nThrowException)
        {
            // An empty value counts the same as a missing key. Flag 1 throws, and flag 0 returns
            // the default. With any other flag, an empty value comes back as "" and the default is
            // ignored. strKeyName must not be null, because its Length is read.
            string strConfigValue = "";
            if (strKeyName.Length > 0)
            {
                strConfigValue = System.Configuration.ConfigurationManager.AppSettings[strKeyName];
                if (strConfigValue == null)
                    strConfigValue = "";

                if (strConfigValue.Length <= 0 && nThrowException == 1)
                    throw new System.ApplicationException("Please Configure " + strKeyName + " in web.config...");

                if (!(strConfigValue.Length > 0) && nThrowException == 0)
                    return strDefaultKeyValue;

                return strConfigValue;
            }

            if (nThrowException == 1)
                throw new System.ApplicationException("Empty KeyName passed to read value from web.config");

            return strDefaultKeyValue;
        }

        /// <summary>
        /// Gets the connect string.
        /// </summary>
        public static string GetConnectString()
        {
            return ServiceHelper.fnGetWebConfigValue("ACL_DSN", "", 1);
        }

        /// <summary>
        /// Gets the HR connection string.
        /// </summary>
        public static string GetHRConnectionString()
        {
            return ServiceHelper.fnGetWebConfigValue("CSHR", "", 1);
        }

        /// <summary>
        /// Gets the type of the DB engine.
        /// </summary>
        public static int GetDBEngine()
        {
            // A non-numeric value leaves 0. A missing key parses the default "1".
            int dbType = 0;
            int.TryParse(ServiceHelper.fnGetWebConfigValue("DBEngine", "1", 0), out dbType);
            return dbType;
        }

        /// <summary>
        /// Gets the cache duration hight.
        /// </summary>
        public static int GetCacheDurationHight()
        {
            // int.Parse throws FormatException when the configured value is not numeric. A missing
            // key gives 0.
            return int.Parse(ServiceHelper.fnGetWebConfigValue("Cache_Hight", "0", 0));
        }

        /// <summary>
        /// Gets the cache duration medium.
        /// </summary>
        public static int GetCacheDurationMedium()
        {
            return int.Parse(ServiceHelper.fnGetWebConfigValue("Cache_Medium", "0", 0));
        }

        /// <summary>
        /// Gets the cache duration low.
        /// </summary>
        public static int GetCacheDurationLow()
        {
            return int.Parse(ServiceHelper.fnGetWebConfigValue("Cache_Low", "0", 0));
        }

        /// <summary>
        /// Gets the date format.
        /// </summary>
        public static int GetDateFormat()
        {
            // A missing or unparsable Date_Format gives 0.
            int nDateFormat = 0;
            string strDateFormat = ServiceHelper.fnGetWebConfigValue("Date_Format", "", 0);

            int.TryParse(strDateFormat, out nDateFormat);

            return nDateFormat;
        }

        /// <summary>
        /// Gets the db app name prefix.
        /// </summary>
        public static string GetDbAppNamePrefix()
        {
            string dbAppsName = "";

            // Engines 2 and 4 get "name." and the others get "name.dbo.". With DBAppName=DMS that
            // is "DMS." or "DMS.dbo.". An unset key still gives "." or ".dbo.", never an empty
            // string.
            if (ServiceHelper.GetDBEngine() == 2 || ServiceHelper.GetDBEngine() == 4)
                dbAppsName = ServiceHelper.fnGetWebConfigValue("DBAppName", "", 0) + ".";
            else
                dbAppsName = ServiceHelper.fnGetWebConfigValue("DBAppName", "", 0) + ".dbo.";

            return dbAppsName;
        }

        public static string GetDbAppNamePrefixEx()
        {
            string dbAppsName = "";

            if (ServiceHelper.GetDBEngine() == 2 || ServiceHelper.GetDBEngine() == 4)
                dbAppsName = ServiceHelper.fnGetWebConfigValue("DBAppName", "", 0) + ".";
            else
                dbAppsName = ServiceHelper.fnGetWebConfigValue("DBAppName", "", 0) + ".dbo.";

            return dbAppsName;
        }

        /// <summary>
        /// Gets the db prefix.
        /// </summary>
        public static string GetDbPrefix()
        {
            // Gives the bare schema qualifier with no database name: "" for engines 2 and 4,
            // "dbo." for the others.
            string dbAppsName = "";

            if (ServiceHelper.GetDBEngine() == 2 || ServiceHelper.GetDBEngine() == 4)
                dbAppsName = "";
            else
                dbAppsName = "dbo.";

            return dbAppsName;
        }

        /// <summary>
        /// Gets the hr db app name prefix.
        /// </summary>
        public static string GetHrDbAppNamePrefix()
        {
            string dbAppsName = "";

            if (ServiceHelper.GetDBEngine() == 2 || ServiceHelper.GetDBEngine() == 4)
                dbAppsName = ServiceHelper.fnGetWebConfigValue("HRDatabase", "", 0) + ".";
            else
                dbAppsName = ServiceHelper.fnGetWebConfigValue("HRDatabase", "", 0) + ".dbo.";

            return dbAppsName;
        }
        
        /// <summary>
        /// Unlike the other prefixes, no separator is appended. Any template using %UPADB% must
        /// supply its own.
        /// </summary>
        public static string GetUPADBNamePrefix()
        {
            string dbAppsName = "";

            dbAppsName = ServiceHelper.fnGetWebConfigValue("UPA_DB", "", 0);

            return dbAppsName;
        }

        /// <summary>
        /// Gets the name of the hr schema.
        /// </summary>
        public static string GetHrSchemaName()
        {
            // Returns empty for every engine except 2 and 4, so the caller's schema argument is
            // blank on the other engines.
            int nDbEngine = ServiceHelper.GetDBEngine();
            string dbAppsName = "";

            if (ServiceHelper.GetDBEngine() == 4 || ServiceHelper.GetDBEngine() == 2)
                dbAppsName = ServiceHelper.fnGetWebConfigValue("HRDatabase", "", 0);

            return dbAppsName;
        }


        /// <summary>
        /// Gets the emp pic mode.
        /// </summary>
        public static string GetEmpPicMode()
        {
            return ServiceHelper.fnGetWebConfigValue("EMPPICMODE", "", 1);
        }

        /// <summary>
        /// Gets the emp pic V dir.
        /// </summary>
        public static string GetEmpPicVDir()
        {
            return ServiceHelper.fnGetWebConfigValue("HREmployeePicVDirectory", "", 1);
        }

        /// <summary>
        /// Gets the emp pic physical.
        /// </summary>
        public static string GetEmpPicPhysical()
        {
            return ServiceHelper.fnGetWebConfigValue("HREmployeePicPhysical", "", 1);
        }

        /// <summary>
        /// Gets the emp pic ext.
        /// </summary>
        public static string GetEmpPicExt()
        {
            return ServiceHelper.fnGetWebConfigValue("HREmployeePicVDirectoryExt", "", 1);
        }


        /// <summary>
        /// Checks if file exists.
        /// </summary>
        /// <param name="FileName">Name of the file.</param>
        public static bool FileExists(string FileName)
        {
            // The FileInfo constructor throws for a malformed path, and that exception is rethrown
            // rather than reported as false.
            bool bResult = false;

            try
            {
                FileInfo fInfo = new FileInfo(FileName);
                if (fInfo.Exists)
                {
                    bResult = true;
                }
            }
            catch (Exception exp)
            {
                bResult = false;
                throw exp;
            }

            return bResult;
        }


        /// <param name="szError">if there is an error, this string will contain message</param>
        public bool IsUserValid(string szAppName, string szUserName, string szPassword, ref string szError)
        {
            bool bResult = false;
            ACLMain objACL = new ACLMain();
            string strACLMode = "";

            // ACLMode is required. Any value other than "0", "1" or "2" skips every call and
            // returns false. szError is not written by this method.
            strACLMode = ServiceHelper.fnGetWebConfigValue("ACLMode", "", 1);

            SetACLProperties(ref objACL); //This function will initialise the ACL class property based on web.config values from the calling application:

            try
            {
                if (strACLMode == "0") //VALIDATE AGAINST SQL
                    objACL.Authenticate(ACLMain.ACLMode.SQL, szAppName, szUserName, szPassword, ref bResult);

                if (strACLMode == "1") //VALIDATE AGAINST ACTIVE DIRECTORY
                    objACL.Authenticate(ACLMain.ACLMode.ActiveDirectory, szAppName, szUserName, szPassword, ref bResult);

                if (strACLMode == "2") //VALIDATE AGAINST BOTH SQL & ACTIVE DIRECTORY
                    objACL.Authenticate(ACLMain.ACLMode.Both, szAppName, szUserName, szPassword, ref bResult);
            }
            catch (System.Exception exp)
            {
                throw exp;
            }

            return bResult;
        }

        /// <param name="szError">if there is an error, this string will contain message</param>
        public bool IsUserAuthorized(string szResource, string strUserId, ref string szError)
        {
            ACLMain objACL = new ACLMain();
            string strACLMode = "";
            // This needs session state on the request, because a null Session throws here before
            // any check runs.
            string m_sessionid = HttpContext.Current.Session.SessionID;
            bool bResult = false;
            int lAppId;

            strACLMode = ServiceHelper.fnGetWebConfigValue("ACLMode", "", 1);
            // Unlike SetACLProperties, ACL_APPID is required here and must be an integer, or
            // int.Parse throws.
            lAppId = int.Parse(ServiceHelper.fnGetWebConfigValue("ACL_APPID", "", 1));
            try
            {
                SetACLProperties(ref objACL);  //This function will initialise the ACL class property based on web.config values from the calling application:

                string autoDomainLogIn = ServiceHelper.fnGetWebConfigValue("AutoDomainLogIn", "0", 0);
                // With AutoDomainLogIn=1, modes 1 and 2 check the Windows identity of the running
                // process, not strUserId. Mode 0 always uses strUserId.
                if (autoDomainLogIn == "1")
                {
                    if (strACLMode == "0") //VALIDATE AGAINST SQL
                        objACL.IsValid(ACLMain.ACLMode.SQL, strUserId, lAppId, szResource, ref bResult);
                    if (strACLMode == "1") //VALIDATE AGAINST ACTIVE DIRECTORY
                        objACL.IsValid(ACLMain.ACLMode.ActiveDirectory, System.Security.Principal.WindowsIdentity.GetCurrent(), lAppId, szResource, ref bResult);
                    if (strACLMode == "2") //VALIDATE AGAINST BOTH SQL & ACTIVE DIRECTORY
                        objACL.IsValid(ACLMain.ACLMode.Both, System.Security.Principal.WindowsIdentity.GetCurrent(), lAppId, szResource, ref bResult);


                }
                else
                {
                    if (strACLMode == "0") //VALIDATE AGAINST SQL
                        objACL.IsValid(ACLMain.ACLMode.SQL, strUserId, lAppId, szResource, ref bResult);
                    if (strACLMode == "1") //VALIDATE AGAINST ACTIVE DIRECTORY
                        objACL.IsValid(ACLMain.ACLMode.ActiveDirectory, strUserId, lAppId, szResource, m_sessionid, ref bResult);
                    if (strACLMode == "2") //VALIDATE AGAINST BOTH SQL & ACTIVE DIRECTORY
                        objACL.IsValid(ACLMain.ACLMode.Both, strUserId, lAppId, szResource, m_sessionid, ref bResult);
                }

                if (HttpContext.Current != null)
                {
                    HttpContext.Current.Trace.Warn("User = " + strUserId + " - Resource = " + szResource);
                    HttpContext.Current.Trace.Warn("Authorized = " + bResult.ToString());
                }
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
            return bResult;
        }

        private void SetACLProperties(ref ACLMain AclObj)
        {
            int nAPPID = 0;
            string sDSN = "";
            string sAPPNAME = "";
            string sDomainName = "";
            string sIPCheckEnable = "";
            string sIsValid = "";
            string sLDAPPath = "";
            string sOULIST = "";
            string sPREFIX = "";
            string sDuration = "";
            string sEvenLog = "";

            // ACL_APPID defaults to 1 here. CS, ACL_APPNAME, ACL_DOMAINNAME, ACL_LDAPPath and
            // ACL_PREFIX must be set, or the read throws.
            nAPPID = int.Parse(ServiceHelper.fnGetWebConfigValue("ACL_APPID", "1", 0));
            sDSN = ServiceHelper.fnGetWebConfigValue("CS", "", 1);
            sAPPNAME = ServiceHelper.fnGetWebConfigValue("ACL_APPNAME", "", 1);
            sDomainName = ServiceHelper.fnGetWebConfigValue("ACL_DOMAINNAME", "", 1);
            sIPCheckEnable = ServiceHelper.fnGetWebConfigValue("ACL_IPCheckEnableInURLEncoding", "", 0);
            sIsValid = ServiceHelper.fnGetWebConfigValue("ACL_Is_Valid", "", 0);
            sLDAPPath = ServiceHelper.fnGetWebConfigValue("ACL_LDAPPath", "", 1);
            sOULIST = ServiceHelper.fnGetWebConfigValue("ACL_OULIST", "", 0);
            sPREFIX = ServiceHelper.fnGetWebConfigValue("ACL_PREFIX", "", 1);
            sDuration = ServiceHelper.fnGetWebConfigValue("ACL_UrlExpiryDuration", "0", 0);
            sEvenLog = ServiceHelper.fnGetWebConfigValue("ACL_EVENTLOG", "0", 0);
            AclObj.Config_ACL_DSN = sDSN;
            AclObj.Config_ACL_APPNAME = sAPPNAME;
            AclObj.Config_ACL_DOMAINNAME = sDomainName;
            AclObj.Config_ACL_EVENTLOG = sEvenLog;
            AclObj.Config_ACL_IPCheckEnableInURLEncoding = sIPCheckEnable;
            AclObj.Config_ACL_Is_Valid = sIsValid;
            AclObj.Config_ACL_LDAPPath = sLDAPPath;
            AclObj.Config_ACL_OULIST = sOULIST;
            AclObj.Config_ACL_PREFIX = sPREFIX;
            AclObj.Config_ACL_UrlExpiryDuration = sDuration;
        }

        /// <summary>
        /// Gets the employee info.
        /// </summary>
        /// <param name="strUser">The STR user.</param>
        /// <param name="userInfo">User Information.</param>
        public string GetEmployeeInfo(string strUser, ref ResponseInfo.UserInfo userInfo)
        {            
            string strSchemaName = "";
            string result = "SUCCESS";
            string sSQL = "";
            string strHRConnectionString = "";
            string strEmpNo = "";
            string strDeptNo = "";
            int nDbType;
            DBReader reader = null;

            try
            {
                sSQL = "SELECT E.EMP_NO,  E.EMP_INTLS,  E.EMP_FULL_NAME,  E.EMP_FULL_NAME_AR, ";
                sSQL += " B.BRANCH_NAME,  B.BRANCH_NAME_AR,  B.BRANCH_NO,  D.DEPT_NO, ";
                sSQL += " D.DEPT_DSCR,  D.DEPT_DSCR_AR, BU.BUSNS_UNIT_NO, BU.NAME, BU.NAME_AR ";
                sSQL += " FROM " + strSchemaName + "EMPLOYEES E LEFT JOIN ";
                sSQL += " " + strSchemaName + "BRANCH B ON  E.BRANCH_NO =  B.BRANCH_NO LEFT JOIN ";
                sSQL += " " + strSchemaName + "BUSNS_UNIT BU ON  E.BUSNS_UNIT_NO =  BU.BUSNS_UNIT_NO LEFT JOIN ";
                sSQL += " " + strSchemaName + "DEPARTMENT D ON  E.DEPT_NO =  D.DEPT_NO ";
                // Single quotes in the login name are doubled so it stays inside the SQL literal,
                // and null becomes an empty name. strSchemaName is empty, so the table names
                // resolve against the HR connection's default schema.
                sSQL += " WHERE (E.LOGIN_NAME = '" + (strUser ?? "").Replace("'", "''") + "') ";

                strHRConnectionString = ServiceHelper.GetHRConnectionString();
                nDbType = ServiceHelper.GetDBEngine();

                reader = new DBReader(nDbType, strHRConnectionString, false, sSQL, 0, null);

                // Only the first matching row is read. When no employee matches, userInfo is left
                // unchanged and the method still returns "SUCCESS".
                if (reader.Read())
                {
                    userInfo.EmpIntls = reader.GetValue("EMP_INTLS").ToString();

                    strEmpNo = reader.GetValue("EMP_NO").ToString();
                    userInfo.EmpNo = strEmpNo;

                    userInfo.FullNameAR = reader.GetValue("EMP_FULL_NAME_AR").ToString();
                    userInfo.FullName = reader.GetValue("EMP_FULL_NAME").ToString();

                    strDeptNo = reader.GetValue("DEPT_NO").ToString();
                    userInfo.DeptNo = strDeptNo;

                    userInfo.DeptNameAR = reader.GetValue("DEPT_DSCR_AR").ToString();
                    userInfo.DeptName = reader.GetValue("DEPT_DSCR").ToString();

                    userInfo.BranchNo = reader.GetValue("BRANCH_NO").ToString();
                    userInfo.BranchNameAR = reader.GetValue("BRANCH_NAME_AR").ToString();
                    userInfo.BranchName = reader.GetValue("BRANCH_NAME").ToString();

                    userInfo.BusnsUnitNo = reader.GetValue("BUSNS_UNIT_NO").ToString();
                    userInfo.BusnsUnitNameAR = reader.GetValue("NAME_AR").ToString();
                    userInfo.BusnsUnitName = reader.GetValue("NAME").ToString();
                }
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
            return result;
        }

        /// <summary>
        /// Returns table name from cabinet information table
        /// </summary>
        /// <param name="nAppID">Application ID</param>
        /// <param name="nCabinetID">Cabinet ID</param>
        /// <param name="strColumnName">Column Name</param>
        /// <returns>Table Name</returns>
        public string GetTableNameFromCabinet(int nAppID, int nCabinetID, string strColumnName)
        {

            string strTableName = "";
            try
            {
                DMMGR_DBServices objDMMGR = new DMMGR_DBServices();

                string m_Connection = ServiceHelper.GetHRConnectionString();                
                // The cache key is app_cabinet_column, for example "3_12_ACTION_HST_TABLE". An
                // empty lookup result is cached as well, so later calls reuse it until the entry
                // is evicted.
                string szWhereClause = "APPID = '" + nAppID + "'";
                string cachekey = nAppID.ToString() + "_" + nCabinetID.ToString() + "_" + strColumnName;

                if (HttpContext.Current.Cache[cachekey] == null)
                {
                    objDMMGR.GetSpecificColumnValue(m_Connection, GetDbAppNamePrefix() + "OAEFILE_CABINET", "CABINETID", nCabinetID.ToString(), strColumnName,
                        szWhereClause, ref strTableName, true);

                    HttpContext.Current.Cache.Insert(cachekey, strTableName);
                }
                else
                    strTableName = HttpContext.Current.Cache[cachekey].ToString();

                if (null == strTableName)
                    strTableName = "";
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
            return strTableName;
        }

        /// <summary>
        /// This function parse the xml file path in config file with tag = <paramref name="strXmlTagName" /> 
        /// and get the sql string from tag
        /// </summary>
        /// <param name="strXmlTagName">Xml Tag name in File to be read</param>
        /// <returns>string - parsed string from xml file</returns>
        public string GetSQLFromXML(string strXmlTagName)
        {
            string strTempSql = "";
            string strTempVar = "";
            string sSqlXMLFile = "";
            string strIsNull = "ISNULL";
            //Get the Format value in which in which dates are stored in database
            strTempVar = fnGetWebConfigValue("DateFormatStorage", "", 1);

            //Read the path for the config file in which all the queries available
            sSqlXMLFile = fnGetWebConfigValue("SqlXMLFileWithPath", "", 1);

            // Bad input is reported by returning this message in place of SQL, not by throwing, so
            // callers must not run the result blindly. A null tag name throws.
            if (strXmlTagName.Length == 0 || sSqlXMLFile.Length == 0)
            {
                return "Parameters are not in correct format";
            }

            //DB specific CODE
            //Addition of Code for Oracle Specific replacing
            if (GetDBEngine() == 2 || GetDBEngine() == 4)
            {
                strIsNull = "NVL";
            }

            try
            {

                //Use an Xml Document object to read the values from Xml File
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, external entities and DTDs referenced by the file are not
                // fetched while it loads.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(sSqlXMLFile);
                XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName(strXmlTagName);

                if (xmlNodeList.Count > 0)
                {
                    // Only the first element with this tag is used, and only its first child
                    // node's text. A missing or empty tag yields an empty string.
                    XmlNodeList curNodeList = xmlNodeList.Item(0).ChildNodes;
                    if (curNodeList.Count > 0)
                        strTempSql = curNodeList.Item(0).Value;
                }

                if (strTempSql == null)
                    return "";

                if (strTempSql.Length == 0)
                    return "";

                //Check the Date Format
                if (strTempVar == "0")
                    strTempSql = strTempSql.Replace("%_DMY%", "103"); //Convert all dates to DD/MM/YYYY format
                else
                    strTempSql = strTempSql.Replace("%_DMY%", "101"); //Convert all dates to MM/DD/YYYY format

                // The placeholders are replaced before the bare SYSDATE pass. That pass rewrites
                // every SYSDATE in the text, which becomes GETDATE() on engines other than 2 and
                // 4.
                strTempSql = strTempSql.Replace("%AS_CLAUSE%", GetWildCardReplacement("%AS_CLAUSE%")); //Replacement required while DB is Oracle
                strTempSql = strTempSql.Replace("%FROM_DUAL_CLAUSE%", GetWildCardReplacement("%FROM_DUAL_CLAUSE%")); //Replacement required while DB is Oracle
                strTempSql = strTempSql.Replace("%PRE_DD/MM/YYYY%", GetWildCardReplacement("%PRE_DD/MM/YYYY%")); //Replacement required while DB is Oracle
                strTempSql = strTempSql.Replace("%POST_DD/MM/YYYY%", GetWildCardReplacement("%POST_DD/MM/YYYY%")); //Replacement required while DB is Oracle
                strTempSql = strTempSql.Replace("%PRE_YYYY.MM.DD%", GetWildCardReplacement("%PRE_YYYY.MM.DD%")); //Replacement required while DB is Oracle
                strTempSql = strTempSql.Replace("%POST_YYYY.MM.DD%", GetWildCardReplacement("%POST_YYYY.MM.DD%")); //Replacement required while DB is Oracle
                strTempSql = strTempSql.Replace("SYSDATE", GetWildCardReplacement("SYSDATE")); //Replacement required while DB is Oracle
                // %ISNULL% is resolved here. The later pass for engines 2 and 4 also rewrites
                // ISNULL written directly in the template.
                strTempSql = strTempSql.Replace("%ISNULL%", strIsNull);
                strTempSql = strTempSql.Replace("%DMS_DB%", GetDbAppNamePrefix());
                strTempSql = strTempSql.Replace("%HR_DB%", GetHrDbAppNamePrefix());
                strTempSql = strTempSql.Replace("%UPADB%", GetUPADBNamePrefix());

                //To replace carriage return, new line and tab
                strTempSql = strTempSql.Replace("\r", " ");
                strTempSql = strTempSql.Replace("\n", " ");
                strTempSql = strTempSql.Replace("\t", " ");

                if (GetDBEngine() == 2 || GetDBEngine() == 4)
                {
                    // Every occurrence is replaced, including inside longer words. Only the exact
                    // lowercase "with(nolock)", with no spaces, is removed.
                    strTempSql = strTempSql.Replace("ISNULL", "NVL");
                    strTempSql = strTempSql.Replace("with(nolock)", " ");
                }

            }
            catch (System.Exception exp)
            {
                throw exp;
            }
            return strTempSql;
        }

        /// <summary>
        /// Gets the wild card replacement.
        /// </summary>
        /// <param name="strKeyword">The STR keyword.</param>
        public string GetWildCardReplacement(string strKeyword)
        {
            // A keyword with no match returns an empty string. On the SQL branch, styles 103 and
            // 102 give dd/mm/yyyy and yyyy.mm.dd.
            string strWildCard = "";
            try
            {
                if (GetDBEngine() == 2 || GetDBEngine() == 4)   //INFORMIX DSB
                {
                    if (strKeyword == "AS" || strKeyword == "%AS_CLAUSE%")
                        strWildCard = " ";
                    if (strKeyword == "FROM DUAL" || strKeyword == "%FROM_DUAL_CLAUSE%")
                        strWildCard = " FROM DUAL ";
                    if (strKeyword == "%PRE_DD/MM/YYYY%")
                        strWildCard = "TO_CHAR(";
                    if (strKeyword == "%POST_DD/MM/YYYY%")
                        strWildCard = ",'DD/MM/YYYY')";
                    if (strKeyword == "%PRE_YYYY.MM.DD%")
                        strWildCard = "TO_CHAR(";
                    if (strKeyword == "%POST_YYYY.MM.DD%")
                        strWildCard = ",'YYYY.MM.DD')";
                    if (strKeyword == "SYSDATE")
                        strWildCard = "SYSDATE";
                }
                else  //SQL
                {
                    if (strKeyword == "AS" || strKeyword == "%AS_CLAUSE%")
                        strWildCard = "AS";
                    if (strKeyword == "FROM DUAL" || strKeyword == "%FROM_DUAL_CLAUSE%")
                        strWildCard = " ";
                    if (strKeyword == "%PRE_DD/MM/YYYY%")
                        strWildCard = "CONVERT(VARCHAR(10),";
                    if (strKeyword == "%POST_DD/MM/YYYY%")
                    {
                        
                        strWildCard = ",103)";
                    }
                    if (strKeyword == "%PRE_YYYY.MM.DD%")
                        strWildCard = "CONVERT(VARCHAR(10),";
                    if (strKeyword == "%POST_YYYY.MM.DD%")
                        strWildCard = ",102)";
                    if (strKeyword == "SYSDATE")
                        strWildCard = "GETDATE()";
                }
            }
            catch (System.Exception exp)
            {
                throw exp;
            }
            return strWildCard;
        }


        /// <summary>
        /// Same template loading as GetSQLFromXML, but it reads SelectorXMLFileWithPath. It does no
        /// date-style, %UPADB% or final ISNULL and nolock rewriting; %ISNULL% follows the engine.
        /// </summary>
        public string GetSelectorFromXML(string strXmlTagName)
        {
            string strTempSql = "";
            string sSqlXMLFile = "";
            string strIsNull = "ISNULL";

            //Read the path for the config file in which all the queries available
            sSqlXMLFile = fnGetWebConfigValue("SelectorXMLFileWithPath", "", 1);

            if (strXmlTagName.Length == 0 || sSqlXMLFile.Length == 0)
            {
                return "Parameters are not in correct format";
            }

            if (GetDBEngine() == 2 || GetDBEngine() == 4)
            {
                strIsNull = "NVL";
            }

            try
            {

                //Use an Xml Document object to read the values from Xml File
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(sSqlXMLFile);
                XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName(strXmlTagName);

                if (xmlNodeList.Count > 0)
                {
                    XmlNodeList curNodeList = xmlNodeList.Item(0).ChildNodes;
                    if (curNodeList.Count > 0)
                        strTempSql = curNodeList.Item(0).Value;
                }

                if (strTempSql == null)
                    return "";

                if (strTempSql.Length == 0)
                    return "";

                strTempSql = strTempSql.Replace("%AS_CLAUSE%", GetWildCardReplacement("%AS_CLAUSE%")); //Replacement required while DB is Oracle
                strTempSql = strTempSql.Replace("%FROM_DUAL_CLAUSE%", GetWildCardReplacement("%FROM_DUAL_CLAUSE%")); //Replacement required while DB is Oracle
                strTempSql = strTempSql.Replace("%PRE_DD/MM/YYYY%", GetWildCardReplacement("%PRE_DD/MM/YYYY%")); //Replacement required while DB is Oracle
                strTempSql = strTempSql.Replace("%POST_DD/MM/YYYY%", GetWildCardReplacement("%POST_DD/MM/YYYY%")); //Replacement required while DB is Oracle
                strTempSql = strTempSql.Replace("%PRE_YYYY.MM.DD%", GetWildCardReplacement("%PRE_YYYY.MM.DD%")); //Replacement required while DB is Oracle
                strTempSql = strTempSql.Replace("%POST_YYYY.MM.DD%", GetWildCardReplacement("%POST_YYYY.MM.DD%")); //Replacement required while DB is Oracle
                strTempSql = strTempSql.Replace("SYSDATE", GetWildCardReplacement("SYSDATE")); //Replacement required while DB is Oracle
                strTempSql = strTempSql.Replace("%ISNULL%", strIsNull);
                strTempSql = strTempSql.Replace("%DMS_DB%", GetDbAppNamePrefix());
                strTempSql = strTempSql.Replace("%HR_DB%", GetHrDbAppNamePrefix());

                //To replace carriage return, new line and tab
                strTempSql = strTempSql.Replace("\r", " ");
                strTempSql = strTempSql.Replace("\n", " ");
                strTempSql = strTempSql.Replace("\t", " ");
            }
            catch (System.Exception exp)
            {
                throw exp;
            }

            return strTempSql;
        }


    }
}
