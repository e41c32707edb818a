// Stand-in for System.Data.SqlClient.SqlConnection: SQL Server can't be had here.
// A connection to MariaDB; the SQL Server connection string keys the server uses
// (Data Source, Initial Catalog, user, pwd) are understood by MySqlConnector as they are.
using System.Data;
using System.Data.Common;
using MySqlConnector;

namespace SqlClient
{
    public sealed class SqlConnection : DbConnection
    {
        internal readonly MySqlConnection Inner = new MySqlConnection();

        public SqlConnection()
        {
        }

        public SqlConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return Inner.ConnectionString; }
            set { Inner.ConnectionString = value; }
        }

        public override string Database
        {
            get { return Inner.Database; }
        }

        public override string DataSource
        {
            get { return Inner.DataSource; }
        }

        public override string ServerVersion
        {
            get { return Inner.ServerVersion; }
        }

        public override ConnectionState State
        {
            get { return Inner.State; }
        }

        public override void ChangeDatabase(string databaseName)
        {
            Inner.ChangeDatabase(databaseName);
        }

        public override void Open()
        {
            try
            {
                Inner.Open();
            }
            catch (MySqlException e)
            {
                throw SqlCommand.Readable(e);
            }
        }

        public override void Close()
        {
            Inner.Close();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            // The transaction handed back is MySqlConnector's own, not a SqlTransaction as
            // SqlClient gives.
            return Inner.BeginTransaction(isolationLevel);
        }

        protected override DbCommand CreateDbCommand()
        {
            SqlCommand command = new SqlCommand();
            command.Connection = this;
            return command;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
