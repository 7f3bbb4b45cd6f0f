// Stand-in for SQL Server Compact's SqlCeParameter (System.Data.SqlServerCe): a named value of a
// command; its value is converted to its SqlDbType when one was given, as SQL Server Compact does.
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// A parameter of a SqlCeCommand.
    /// </summary>
    public sealed class SqlCeParameter : DbParameter
    {
        private SqlDbType? sqlDbType;
        private string parameterName = string.Empty;
        private string sourceColumn = string.Empty;
        private object value;

        public SqlCeParameter()
        {
            this.Direction = ParameterDirection.Input;
            this.SourceVersion = DataRowVersion.Current;
        }

        public SqlCeParameter(string parameterName, object value)
            : this()
        {
            this.ParameterName = parameterName;
            this.Value = value;
        }

        public SqlCeParameter(string parameterName, SqlDbType dbType)
            : this()
        {
            this.ParameterName = parameterName;
            this.SqlDbType = dbType;
        }

        public SqlCeParameter(string parameterName, SqlDbType dbType, int size, string sourceColumn)
            : this(parameterName, dbType)
        {
            this.Size = size;
            this.SourceColumn = sourceColumn;
        }

        public SqlDbType SqlDbType
        {
            get { return this.sqlDbType ?? (this.value == null || this.value is DBNull ? SqlDbType.NVarChar : SqlCeTypes.SqlDbTypeOf(this.value.GetType())); }
            set { this.sqlDbType = value; }
        }

        public override DbType DbType
        {
            get { return SqlCeTypes.DbTypeOf(this.SqlDbType); }
            set { this.sqlDbType = SqlCeTypes.SqlDbTypeOf(value); }
        }

        /// <summary>
        /// The type set for the parameter, or null when it is taken from the value.
        /// </summary>
        internal SqlDbType? ExplicitType
        {
            get { return this.sqlDbType; }
        }

        public override ParameterDirection Direction { get; set; }

        public override bool IsNullable { get; set; }

        public override string ParameterName
        {
            get { return this.parameterName; }
            set { this.parameterName = value ?? string.Empty; }
        }

        public override int Size { get; set; }

        public override string SourceColumn
        {
            get { return this.sourceColumn; }
            set { this.sourceColumn = value ?? string.Empty; }
        }

        public override bool SourceColumnNullMapping { get; set; }

        public override DataRowVersion SourceVersion { get; set; }

        public override object Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        public override void ResetDbType()
        {
            this.sqlDbType = null;
        }

        public override string ToString()
        {
            return this.ParameterName;
        }
    }
}
