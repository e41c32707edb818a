// Stand-in for SQL Server's client library (System.Data.SqlClient): SQL Server can't be had here.
// It hands the server's commands to MariaDB through MySqlConnector (see SqlCommand).
using System.Data.Common;
using MySqlConnector;

namespace SqlClient
{
    public sealed class SqlClientFactory : DbProviderFactory
    {
        public static readonly SqlClientFactory Instance = new SqlClientFactory();

        private SqlClientFactory()
        {
        }

        public override DbConnection CreateConnection()
        {
            return new SqlConnection();
        }

        public override DbCommand CreateCommand()
        {
            return new SqlCommand();
        }

        public override DbParameter CreateParameter()
        {
            return new MySqlParameter();
        }
    }
}
