// Stand-in for SQL Server Compact's SqlCeCommandBuilder (System.Data.SqlServerCe): builds the
// INSERT, UPDATE and DELETE commands of a SqlCeDataAdapter from its SELECT (the work is
// System.Data's DbCommandBuilder's), e.g. INSERT INTO [T] ([A], [B]) VALUES (@p1, @p2).
using System.Data.Common;
using System.Globalization;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Generates a SqlCeDataAdapter's write commands for a single-table SELECT.
    /// </summary>
    public sealed class SqlCeCommandBuilder : DbCommandBuilder
    {
        public SqlCeCommandBuilder(SqlCeDataAdapter adapter)
        {
            this.QuotePrefix = "[";
            this.QuoteSuffix = "]";
            this.DataAdapter = adapter;
        }

        public new SqlCeCommand GetInsertCommand()
        {
            return (SqlCeCommand)base.GetInsertCommand();
        }

        protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause)
        {
            Type type = row["DataType"] as Type;
            if (type != null) ((SqlCeParameter)parameter).SqlDbType = SqlCeTypes.SqlDbTypeOf(type);
        }

        protected override string GetParameterName(int parameterOrdinal)
        {
            return "@p" + parameterOrdinal.ToString(CultureInfo.InvariantCulture);
        }

        protected override string GetParameterName(string parameterName)
        {
            return "@" + parameterName;
        }

        protected override string GetParameterPlaceholder(int parameterOrdinal)
        {
            return this.GetParameterName(parameterOrdinal);
        }

        protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
        {
            // Called with the adapter being let go (still this.DataAdapter) or the one being taken.
            if (adapter == this.DataAdapter)
                ((SqlCeDataAdapter)adapter).RowUpdating -= this.OnRowUpdating;
            else
                ((SqlCeDataAdapter)adapter).RowUpdating += this.OnRowUpdating;
        }

        private void OnRowUpdating(object sender, RowUpdatingEventArgs e)
        {
            this.RowUpdatingHandler(e);
        }
    }
}
