// Stand-in for SQL Server Compact's SqlCeDataAdapter (System.Data.SqlServerCe): fills DataSets
// and writes their changes back through SqlCeCommands (the work is System.Data's DbDataAdapter's).
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Fills and updates DataSets through a SqlCeConnection.
    /// </summary>
    public sealed class SqlCeDataAdapter : DbDataAdapter
    {
        public SqlCeDataAdapter(SqlCeCommand selectCommand)
        {
            this.SelectCommand = selectCommand;
        }

        public SqlCeDataAdapter(string selectCommandText, SqlCeConnection selectConnection)
            : this(new SqlCeCommand(selectCommandText, selectConnection))
        {
        }

        /// <summary>
        /// Raised before each row is written; the command builder hooks it to supply commands.
        /// </summary>
        internal event EventHandler<RowUpdatingEventArgs> RowUpdating;

        public new SqlCeCommand SelectCommand
        {
            get { return (SqlCeCommand)base.SelectCommand; }
            set { base.SelectCommand = value; }
        }

        public new SqlCeCommand InsertCommand
        {
            get { return (SqlCeCommand)base.InsertCommand; }
            set { base.InsertCommand = value; }
        }

        protected override void OnRowUpdating(RowUpdatingEventArgs value)
        {
            EventHandler<RowUpdatingEventArgs> handler = this.RowUpdating;
            if (handler != null) handler(this, value);
        }
    }
}
