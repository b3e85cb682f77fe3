// Stand-in for the maker's library OA.AuditTrail. No service reaches SaveAuditInfo; it writes one
// row to the history table it is given, with parameters.
using System;
using MySqlConnector;

namespace OA.AuditTrail
{
    public class Services
    {
        public Services()
        {
        }

        public Services(string strSchema)
        {
        }

        public int SaveAuditInfo(int nDBEngine, string strConnection, string strHRConnection, string strHstTable, string strActionsTable,
            string strDocNo, string strModuleID, string strActionID, string strRemarks, string strUserName, string strMachineName,
            string strIP, bool bLangEnglish, bool bWriteAction)
        {
            if (!bWriteAction)
                return 0;

            using (MySqlConnection objConn = new MySqlConnection(strConnection))
            using (MySqlCommand objCmd = new MySqlCommand("INSERT INTO " + strHstTable + " (DOCNO, MODULE_ID, ACTION_ID, REMARKS, USER_NAME, MACHINE_NAME, IP, ACTION_DATE) VALUES (@DOCNO, @MODULE, @ACTION, @REMARKS, @USER, @MACHINE, @IP, NOW())", objConn))
            {
                objCmd.Parameters.AddWithValue("@DOCNO", strDocNo);
                objCmd.Parameters.AddWithValue("@MODULE", strModuleID);
                objCmd.Parameters.AddWithValue("@ACTION", strActionID);
                objCmd.Parameters.AddWithValue("@REMARKS", strRemarks);
                objCmd.Parameters.AddWithValue("@USER", strUserName);
                objCmd.Parameters.AddWithValue("@MACHINE", strMachineName);
                objCmd.Parameters.AddWithValue("@IP", strIP);
                objConn.Open();
                return objCmd.ExecuteNonQuery();
            }
        }
    }
}
