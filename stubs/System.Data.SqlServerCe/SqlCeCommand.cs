// Stand-in for SQL Server Compact's SqlCeCommand (System.Data.SqlServerCe): runs SQL Server
// Compact SQL on SQLite, rewriting the syntax SQLite lacks (see SqlCeSyntax) and handing the rest
// to a Mono.Data.Sqlite command.
using System.Collections.Generic;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// A SQL statement to run on a SqlCeConnection.
    /// </summary>
    public sealed class SqlCeCommand : DbCommand
    {
        private readonly SqlCeParameterCollection parameters = new SqlCeParameterCollection();
        private string commandText = string.Empty;

        public SqlCeCommand()
        {
            this.CommandType = CommandType.Text;
            this.UpdatedRowSource = UpdateRowSource.None;
        }

        public SqlCeCommand(string commandText, SqlCeConnection connection)
            : this()
        {
            this.CommandText = commandText;
            this.Connection = connection;
        }

        #region Properties

        public override string CommandText
        {
            get { return this.commandText; }
            set { this.commandText = value ?? string.Empty; }
        }

        /// <summary>
        /// Any value is kept here and, when it is positive, handed to the SQLite command in the
        /// private Prepare. SQL Server Compact itself accepts only 0 and throws an
        /// ArgumentException for any other value.
        /// </summary>
        public override int CommandTimeout { get; set; }

        public override CommandType CommandType { get; set; }

        public new SqlCeConnection Connection { get; set; }

        protected override DbConnection DbConnection
        {
            get { return this.Connection; }
            set { this.Connection = (SqlCeConnection)value; }
        }

        public new SqlCeParameterCollection Parameters
        {
            get { return this.parameters; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return this.parameters; }
        }

        protected override DbTransaction DbTransaction { get; set; }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource { get; set; }

        #endregion

        #region Execution

        public override int ExecuteNonQuery()
        {
            using (SqliteCommand command = this.Prepare("ExecuteNonQuery"))
            {
                if (command == null) return -1;
                try
                {
                    return command.ExecuteNonQuery();
                }
                catch (SqliteException e)
                {
                    throw SqlCeException.From(e);
                }
            }
        }

        /// <summary>
        /// The first column of the first row; null when there is no row.
        /// </summary>
        public override object ExecuteScalar()
        {
            using (DbDataReader reader = this.ExecuteDbDataReader(CommandBehavior.Default))
            {
                return reader.Read() && reader.FieldCount > 0 ? reader.GetValue(0) : null;
            }
        }

        public new SqlCeDataReader ExecuteReader()
        {
            return (SqlCeDataReader)this.ExecuteDbDataReader(CommandBehavior.Default);
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            SqliteCommand command = this.Prepare("ExecuteReader");
            List<SqlCeToken> tokens = SqlCeSyntax.Statement(this.CommandText);
            if (command == null)
            {
                command = this.Connection.Inner.CreateCommand();
                command.CommandText = "SELECT NULL WHERE 0";
            }
            try
            {
                SqliteDataReader reader = command.ExecuteReader(behavior & ~CommandBehavior.CloseConnection);
                return new SqlCeDataReader(reader, command, (behavior & CommandBehavior.CloseConnection) != 0 ? this.Connection : null,
                    SqlCeSyntax.SelectList(tokens), this.Connection.Catalog.ColumnTypes(tokens), this.parameters.ValueOf);
            }
            catch (SqliteException e)
            {
                command.Dispose();
                throw SqlCeException.From(e);
            }
        }

        /// <summary>
        /// The SQLite command for this one with its parameters bound, or null when the statement
        /// has already been carried out (data definition that SQLite needs several statements for).
        /// </summary>
        private SqliteCommand Prepare(string method)
        {
            if (this.Connection == null)
                throw new InvalidOperationException(method + ": Connection property has not been initialized.");
            if (this.Connection.State != ConnectionState.Open)
                throw new InvalidOperationException(method + " requires an open and available Connection. The connection's current state is Closed.");

            string sql;
            try
            {
                sql = this.Connection.Catalog.Prepare(SqlCeSyntax.Statement(this.CommandText), this.parameters.ValueOf);
            }
            catch (SqliteException e)
            {
                throw SqlCeException.From(e);
            }
            if (sql == null) return null;

            SqliteCommand command = this.Connection.Inner.CreateCommand();
            command.CommandText = sql;
            if (this.CommandTimeout > 0) command.CommandTimeout = this.CommandTimeout;
            foreach (SqlCeParameter parameter in this.parameters)
            {
                command.Parameters.Add(new SqliteParameter("@" + SqlCeParameterCollection.Bare(parameter.ParameterName),
                    SqlCeTypes.ToSqlite(parameter.Value, parameter.ExplicitType)));
            }
            return command;
        }

        public override void Cancel()
        {
        }

        /// <summary>
        /// This stub's Prepare has an empty body, so nothing is compiled ahead of time and the
        /// connection is not checked. The real SqlCeCommand.Prepare creates a prepared version of
        /// the command on the data source. Here the statement is rewritten and its parameters bound
        /// only when an Execute method calls the private Prepare.
        /// </summary>
        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter()
        {
            return new SqlCeParameter();
        }

        #endregion
    }
}
