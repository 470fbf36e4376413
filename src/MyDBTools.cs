/*
 * Each command gets its own closed connection built from the "DBConn" settings. GetDataTable lets
 * the adapter's Fill open and close it, while GetDBVal opens it and disposes it in a using block.
 */
using System.Configuration;
using System.Data;
using System.Data.Common;

namespace MyDBTools
{
    // 以連線字串上指定的提供者(正式環境為 System.Data.SqlClient)執行 SQL
    public static class DBSQLTool
    {
        private static ConnectionStringSettings Conn
        {
            get { return ConfigurationManager.ConnectionStrings["DBConn"]; }
        }

        private static DbProviderFactory Factory
        {
            // The factory is resolved from configuration on every access, once per GetCommand and
            // once per GetDataTable call.
            get { return DbProviderFactories.GetFactory(Conn.ProviderName); }
        }

        // 建立命令;參數依序為名稱、值
        public static DbCommand GetCommand(string strSQL, params object[] arrParams)
        {
            DbProviderFactory factory = Factory;
            DbCommand cmd = factory.CreateCommand();
            cmd.Connection = factory.CreateConnection();
            cmd.Connection.ConnectionString = Conn.ConnectionString;
            cmd.CommandText = strSQL;
            // Items are read as name, value pairs; a name must be a string, and an odd count reads
            // past the end and throws.
            for (int intItem = 0; arrParams != null && intItem < arrParams.Length; intItem += 2)
            {
                DbParameter par = cmd.CreateParameter();
                par.ParameterName = (string)arrParams[intItem];
                par.Value = arrParams[intItem + 1];
                cmd.Parameters.Add(par);
            }
            return cmd;
        }

        public static DataTable GetDataTable(DbCommand cmd)
        {
            DbDataAdapter da = Factory.CreateDataAdapter();
            da.SelectCommand = cmd;
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }

        public static object GetDBVal(string strSQL, params object[] arrParams)
        {
            DbCommand cmd = GetCommand(strSQL, arrParams);
            using (cmd.Connection)
            {
                cmd.Connection.Open();
                // Returns the first column of the first row, or null when the query yields no
                // rows.
                return cmd.ExecuteScalar();
            }
        }
    }
}
