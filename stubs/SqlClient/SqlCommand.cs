// Stand-in for System.Data.SqlClient.SqlCommand: SQL Server can't be had here.
// Runs the command on MariaDB, rewriting only the T-SQL forms the server's SQL uses:
// [name] quoting, reserved table names, SELECT TOP n, GetDate(), two-argument ISNULL,
// statements separated by line breaks only, and "SELECT @p=..." filling an output parameter.
// A database error is thrown as System.Data's DataException, with MariaDB's number and message.
using System.Data;
using System.Data.Common;
using System.Text;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace SqlClient
{
    public sealed class SqlCommand : DbCommand
    {
        private static readonly string[] reservedTableNames = new string[] { "Character" };
        private static readonly Regex bracketName = new Regex(@"\[(\w+)\]");
        private static readonly Regex getDate = new Regex(@"\bGetDate\s*\(\s*\)", RegexOptions.IgnoreCase);
        private static readonly Regex isNull = new Regex(@"\bISNULL\s*\(", RegexOptions.IgnoreCase);
        private static readonly Regex statementBreak = new Regex(@"\r?\n\s*(?=(?:SELECT|INSERT|UPDATE|DELETE)\b)", RegexOptions.IgnoreCase);
        private static readonly Regex selectTop = new Regex(@"^\s*SELECT\s+TOP\s+(\d+)\s+", RegexOptions.IgnoreCase);
        private static readonly Regex selectIntoParameter = new Regex(@"^\s*SELECT\s+@(\w+)\s*=\s*", RegexOptions.IgnoreCase);

        private readonly MySqlParameterCollection parameters = new MySqlCommand().Parameters;
        private SqlConnection connection;
        private DbTransaction transaction;

        public SqlCommand()
        {
            CommandType = CommandType.Text;
            UpdatedRowSource = UpdateRowSource.None;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }

        protected override DbConnection DbConnection
        {
            get { return connection; }
            set { connection = (SqlConnection)value; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return parameters; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return transaction; }
            set { transaction = value; }
        }

        public override void Cancel()
        {
        }

        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter()
        {
            return new MySqlParameter();
        }

        public override int ExecuteNonQuery()
        {
            try
            {
                using (MySqlCommand command = ToMariaDb())
                    return command.ExecuteNonQuery();
            }
            catch (MySqlException e)
            {
                throw Readable(e);
            }
        }

        public override object ExecuteScalar()
        {
            try
            {
                using (MySqlCommand command = ToMariaDb())
                    return command.ExecuteScalar();
            }
            catch (MySqlException e)
            {
                throw Readable(e);
            }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            try
            {
                return ToMariaDb().ExecuteReader(behavior);
            }
            catch (MySqlException e)
            {
                throw Readable(e);
            }
        }

        /// <summary>
        /// SQL Server's errors come from System.Data, which every client has; MySqlConnector's
        /// would not deserialize on a client that calls the server through remoting.
        /// </summary>
        internal static DataException Readable(MySqlException e)
        {
            return new DataException(string.Format("Database error {0}: {1}", e.Number, e.Message));
        }

        /// <summary>
        /// The MariaDB form of this command. Each "SELECT @p=..." statement is run here at once
        /// and its value given to the parameter p, which the remaining statements then read.
        /// </summary>
        private MySqlCommand ToMariaDb()
        {
            string text = bracketName.Replace(CommandText, "`$1`");
            foreach (string name in reservedTableNames)
                text = Regex.Replace(text, @"(?<![`\w@.])" + name + @"(?![`\w])", "`" + name + "`");
            text = getDate.Replace(text, "NOW(3)");
            text = isNull.Replace(text, "IFNULL(");

            StringBuilder rest = new StringBuilder();
            foreach (string s in statementBreak.Split(text))
            {
                string statement = s;
                if (statement.Trim().Length == 0)
                    continue;
                Match top = selectTop.Match(statement);
                if (top.Success)
                    statement = "SELECT " + statement.Substring(top.Length) + " LIMIT " + top.Groups[1].Value;
                Match into = selectIntoParameter.Match(statement);
                if (into.Success && parameters.Contains(into.Groups[1].Value))
                {
                    using (MySqlCommand select = NewCommand("SELECT " + statement.Substring(into.Length)))
                        parameters[into.Groups[1].Value].Value = select.ExecuteScalar();
                    continue;
                }
                rest.Append(statement).Append(";\r\n");
            }
            return NewCommand(rest.ToString());
        }

        private MySqlCommand NewCommand(string text)
        {
            MySqlCommand command = new MySqlCommand(text, connection.Inner, (MySqlTransaction)transaction);
            command.CommandType = CommandType;
            if (CommandTimeout > 0)
                command.CommandTimeout = CommandTimeout;
            foreach (MySqlParameter p in parameters)
            {
                MySqlParameter copy = p.Clone();
                copy.Direction = ParameterDirection.Input;
                command.Parameters.Add(copy);
            }
            return command;
        }
    }
}
