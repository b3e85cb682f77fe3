// Stand-in for System.Data.OleDb, which throws "not implemented" under Mono: OleDb's provider
// layer is a Windows host component. Compiled into the service assembly, these types take the
// place of the framework's (warning CS0436). They hand on to MySqlConnector, which takes the `?`
// parameters in the order they are added; the connection string is MySqlConnector's.
using System;
using System.Collections.Generic;
using MySqlConnector;

namespace System.Data.OleDb
{
    public enum OleDbType
    {
        Decimal,
        Binary,
        VarChar
    }

    public class OleDbConnection
    {
        internal readonly MySqlConnection m_objConn;

        public OleDbConnection(string strConnection)
        {
            m_objConn = new MySqlConnection(strConnection);
        }

        public void Open()
        {
            m_objConn.Open();
        }

        public void Close()
        {
            m_objConn.Close();
        }
    }

    public class OleDbParameter
    {
        public object Value { get; set; }
    }

    public class OleDbParameterCollection
    {
        internal readonly List<OleDbParameter> m_lstParams = new List<OleDbParameter>();

        public OleDbParameter Add(string strName, OleDbType eType)
        {
            OleDbParameter objParam = new OleDbParameter();
            m_lstParams.Add(objParam);
            return objParam;
        }

        public OleDbParameter Add(string strName, OleDbType eType, int nSize)
        {
            return Add(strName, eType);
        }
    }

    public class OleDbCommand
    {
        private readonly string m_strSQL;

        public OleDbCommand(string strSQL)
        {
            m_strSQL = strSQL;
            Parameters = new OleDbParameterCollection();
        }

        public OleDbCommand(string strSQL, OleDbConnection objConn) : this(strSQL)
        {
            Connection = objConn;
        }

        public OleDbConnection Connection { get; set; }

        public OleDbParameterCollection Parameters { get; private set; }

        private MySqlCommand Prepare()
        {
            MySqlCommand objCmd = new MySqlCommand(m_strSQL, Connection.m_objConn);
            foreach (OleDbParameter objParam in Parameters.m_lstParams)
                objCmd.Parameters.Add(new MySqlParameter { Value = objParam.Value });
            return objCmd;
        }

        public object ExecuteScalar()
        {
            using (MySqlCommand objCmd = Prepare())
                return objCmd.ExecuteScalar();
        }

        public int ExecuteNonQuery()
        {
            using (MySqlCommand objCmd = Prepare())
                return objCmd.ExecuteNonQuery();
        }
    }
}
