// Stand-in for the maker's sign-in library OA.Security (ACLMain); a sign-in service is not rebuilt.
// ACLMode.SQL checks the user and password of the application in the table ACL_USERS of the
// database that Config_ACL_DSN names (the password is kept as its SHA-256 hex digest). ActiveDirectory
// and Both need a directory, which this machine lacks: they throw NotSupportedException. There is no
// rights table either, so IsValid answers false.
using System;
using System.Security.Principal;
using MySqlConnector;

namespace OA.Security
{
    public class ACLMain
    {
        public enum ACLMode
        {
            SQL,
            ActiveDirectory,
            Both
        }

        public string Config_ACL_DSN { get; set; }
        public string Config_ACL_APPNAME { get; set; }
        public string Config_ACL_DOMAINNAME { get; set; }
        public string Config_ACL_EVENTLOG { get; set; }
        public string Config_ACL_IPCheckEnableInURLEncoding { get; set; }
        public string Config_ACL_Is_Valid { get; set; }
        public string Config_ACL_LDAPPath { get; set; }
        public string Config_ACL_OULIST { get; set; }
        public string Config_ACL_PREFIX { get; set; }
        public string Config_ACL_UrlExpiryDuration { get; set; }

        public void Authenticate(ACLMode eMode, string strAppName, string strUserName, string strPassword, ref bool bResult)
        {
            if (eMode != ACLMode.SQL)
                throw new NotSupportedException("No directory service on this host for ACL mode " + eMode);

            using (MySqlConnection objConn = new MySqlConnection(Config_ACL_DSN))
            using (MySqlCommand objCmd = new MySqlCommand("SELECT COUNT(*) FROM ACL_USERS WHERE APP_NAME = @APP AND USER_NAME = @USER AND PASSWORD_HASH = SHA2(@PWD, 256)", objConn))
            {
                objCmd.Parameters.AddWithValue("@APP", strAppName ?? "");
                objCmd.Parameters.AddWithValue("@USER", strUserName ?? "");
                objCmd.Parameters.AddWithValue("@PWD", strPassword ?? "");
                objConn.Open();
                bResult = Convert.ToInt32(objCmd.ExecuteScalar()) > 0;
            }
        }

        public void IsValid(ACLMode eMode, string strUserId, int nAppId, string strResource, ref bool bResult)
        {
            bResult = false;
        }

        public void IsValid(ACLMode eMode, WindowsIdentity objIdentity, int nAppId, string strResource, ref bool bResult)
        {
            bResult = false;
        }

        public void IsValid(ACLMode eMode, string strUserId, int nAppId, string strResource, string strSessionId, ref bool bResult)
        {
            bResult = false;
        }
    }
}
