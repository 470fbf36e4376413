// Stand-in for SQL Server (System.Data.SqlClient): a provider registered in Web.config that hands
// connections to PostgreSQL through Npgsql; its command turns "Select Top n ..." into "... LIMIT n".
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Npgsql;

namespace Stubs
{
    public sealed class SqlServerFactory : DbProviderFactory
    {
        public static readonly SqlServerFactory Instance = new SqlServerFactory();

        public override DbConnection CreateConnection() { return new NpgsqlConnection(); }
        public override DbCommand CreateCommand() { return new TopCommand(); }
        public override DbDataAdapter CreateDataAdapter() { return new Adapter(); }

        private class Adapter : DbDataAdapter { }
    }

    public class TopCommand : DbCommand
    {
        private readonly NpgsqlCommand cmd = new NpgsqlCommand();

        public override string CommandText { get; set; }
        public override int CommandTimeout { get { return cmd.CommandTimeout; } set { cmd.CommandTimeout = value; } }
        public override CommandType CommandType { get { return cmd.CommandType; } set { cmd.CommandType = value; } }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbConnection DbConnection { get { return cmd.Connection; } set { cmd.Connection = (NpgsqlConnection)value; } }
        protected override DbParameterCollection DbParameterCollection { get { return cmd.Parameters; } }
        protected override DbTransaction DbTransaction { get { return cmd.Transaction; } set { cmd.Transaction = (NpgsqlTransaction)value; } }

        public override void Cancel() { cmd.Cancel(); }
        public override void Prepare() { Ready().Prepare(); }
        protected override DbParameter CreateDbParameter() { return cmd.CreateParameter(); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return Ready().ExecuteReader(behavior); }
        public override int ExecuteNonQuery() { return Ready().ExecuteNonQuery(); }
        public override object ExecuteScalar() { return Ready().ExecuteScalar(); }

        private NpgsqlCommand Ready()
        {
            // Only a Top right after the leading Select is rewritten, e.g. "Select Top 5 a From t"
            // runs as "Select a From t LIMIT 5"; a Top after Distinct or in a subquery passes
            // unchanged, though SQL Server would accept it.
            Match m = Regex.Match(CommandText, @"^\s*Select\s+Top\s+(\d+)\s", RegexOptions.IgnoreCase);
            cmd.CommandText = m.Success ? "Select " + CommandText.Substring(m.Length) + " LIMIT " + m.Groups[1].Value : CommandText;
            return cmd;
        }
    }
}
