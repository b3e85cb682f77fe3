// Stand-in for the maker's library OA.DMMGR. No service reaches GetSpecificColumnValue; it reads
// one column of the row whose key column holds the key value, narrowed by the given where clause.
using System;
using MySqlConnector;

namespace OA.DMMGR
{
    public class DMMGR_DBServices
    {
        public bool GetSpecificColumnValue(string strConnection, string strTable, string strKeyColumn, string strKeyValue,
            string strColumn, string strWhere, ref string strValue, bool bFlag)
        {
            string strSQL = "SELECT " + strColumn + " FROM " + strTable + " WHERE " + strKeyColumn + " = @KEY";
            if (!string.IsNullOrEmpty(strWhere))
                strSQL += " AND " + strWhere;

            using (MySqlConnection objConn = new MySqlConnection(strConnection))
            using (MySqlCommand objCmd = new MySqlCommand(strSQL, objConn))
            {
                objCmd.Parameters.AddWithValue("@KEY", strKeyValue);
                objConn.Open();
                object objValue = objCmd.ExecuteScalar();
                strValue = (objValue == null || objValue is DBNull) ? "" : objValue.ToString();
                return objValue != null;
            }
        }
    }
}
