// Stand-in for the maker's library OA.DB (DBReader, DBAccess), which no registry serves. It runs
// the SQL on MariaDB through MySqlConnector, whatever the DB engine number says: the engine picks
// nothing here. The cache duration is taken and not used, so every read goes to the database.
using System;
using System.Collections.Generic;
using MySqlConnector;

namespace OA.DB
{
    /// <summary>
    /// Reads every row of the query when it is made, so RecordsCount is known before Read. The
    /// paged form keeps only the asked page (PageNo from 1) and gives the page count in Pages.
    /// </summary>
    public class DBReader
    {
        private readonly List<object[]> m_lstRows = new List<object[]>();
        private string[] m_arrNames = new string[0];
        private int m_nRow = -1;

        public DBReader(int nDBEngine, string strConnection, bool bFlag, string strSQL, int nCacheSeconds, object objParams)
        {
            Load(strConnection, strSQL);
        }

        public DBReader(int nDBEngine, string strConnection, string strSQL, int nCacheSeconds, bool bPaged, long lPageNo, int nPageSize)
        {
            Load(strConnection, strSQL);
            if (bPaged && nPageSize > 0)
            {
                Pages = (m_lstRows.Count + nPageSize - 1) / nPageSize;
                long lSkip = (Math.Max(lPageNo, 1) - 1) * nPageSize;
                List<object[]> lstPage = new List<object[]>();
                for (long i = lSkip; i < m_lstRows.Count && i < lSkip + nPageSize; i++)
                    lstPage.Add(m_lstRows[(int)i]);
                m_lstRows.Clear();
                m_lstRows.AddRange(lstPage);
            }
            else
                Pages = 1;
        }

        private void Load(string strConnection, string strSQL)
        {
            using (MySqlConnection objConn = new MySqlConnection(strConnection))
            using (MySqlCommand objCmd = new MySqlCommand(strSQL, objConn))
            {
                objConn.Open();
                using (MySqlDataReader objReader = objCmd.ExecuteReader())
                {
                    m_arrNames = new string[objReader.FieldCount];
                    for (int i = 0; i < objReader.FieldCount; i++)
                        m_arrNames[i] = objReader.GetName(i);
                    while (objReader.Read())
                    {
                        object[] arrValues = new object[objReader.FieldCount];
                        objReader.GetValues(arrValues);
                        m_lstRows.Add(arrValues);
                    }
                }
            }
        }

        public int RecordsCount { get { return m_lstRows.Count; } }

        public int Pages { get; private set; }

        public int FieldCount { get { return m_arrNames.Length; } }

        public bool Read()
        {
            m_nRow++;
            return m_nRow < m_lstRows.Count;
        }

        public void Close()
        {
            m_lstRows.Clear();
        }

        public string GetName(int nIndex)
        {
            return m_arrNames[nIndex];
        }

        public object GetValue(int nIndex)
        {
            return m_lstRows[m_nRow][nIndex];
        }

        public object GetValue(string strName)
        {
            for (int i = 0; i < m_arrNames.Length; i++)
                if (string.Equals(m_arrNames[i], strName, StringComparison.OrdinalIgnoreCase))
                    return GetValue(i);
            throw new IndexOutOfRangeException("No column named " + strName);
        }

        public bool IsDBNull(int nIndex)
        {
            return GetValue(nIndex) is DBNull;
        }

        /// <summary>
        /// Any value as text; DBNull gives "".
        /// </summary>
        public string GetString(int nIndex)
        {
            return Convert.ToString(GetValue(nIndex));
        }

        public int GetInt32(int nIndex)
        {
            return Convert.ToInt32(GetValue(nIndex));
        }

        public DateTime GetDateTime(int nIndex)
        {
            return Convert.ToDateTime(GetValue(nIndex));
        }
    }

    /// <summary>
    /// Runs commands on one open connection, inside a transaction once BeignTransaction is called.
    /// </summary>
    public class DBAccess
    {
        private MySqlConnection m_objConn;
        private MySqlTransaction m_objTrans;

        public DBAccess(int nDBEngine, string strConnection)
        {
            m_objConn = new MySqlConnection(strConnection);
            m_objConn.Open();
        }

        public void BeignTransaction()
        {
            m_objTrans = m_objConn.BeginTransaction();
        }

        public void CommitTranaction()
        {
            m_objTrans.Commit();
            m_objTrans = null;
        }

        public void RollBackTransaction()
        {
            if (m_objTrans != null)
                m_objTrans.Rollback();
            m_objTrans = null;
        }

        /// <summary>
        /// Runs strSQL; its ? markers take arrValues in order.
        /// </summary>
        public int ExecCommand(string strSQL, params object[] arrValues)
        {
            using (MySqlCommand objCmd = new MySqlCommand(strSQL, m_objConn, m_objTrans))
            {
                foreach (object objValue in arrValues)
                    objCmd.Parameters.Add(new MySqlParameter { Value = objValue });
                return objCmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Reads the counter in strColumn of the row strWhere picks and stores it advanced by one;
        /// lCounter gets the value read. False when no row matches.
        /// </summary>
        public bool GetnUpdateCounter(string strTable, string strColumn, string strWhere, ref long lCounter)
        {
            using (MySqlCommand objCmd = new MySqlCommand("SELECT " + strColumn + " FROM " + strTable + " WHERE " + strWhere + " FOR UPDATE", m_objConn, m_objTrans))
            {
                object objValue = objCmd.ExecuteScalar();
                if (objValue == null || objValue is DBNull)
                    return false;
                lCounter = Convert.ToInt64(objValue);
            }
            using (MySqlCommand objCmd = new MySqlCommand("UPDATE " + strTable + " SET " + strColumn + " = @NEXT WHERE " + strWhere, m_objConn, m_objTrans))
            {
                objCmd.Parameters.AddWithValue("@NEXT", lCounter + 1);
                objCmd.ExecuteNonQuery();
            }
            return true;
        }

        public void Dispose()
        {
            if (m_objConn != null)
                m_objConn.Dispose();
        }

        public void CleanUp()
        {
            m_objTrans = null;
            m_objConn = null;
        }
    }
}
