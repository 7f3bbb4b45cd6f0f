namespace telviRo.Data.Repositories
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Text;
    using telviRo.Framework.Data.Metadata;
    using telviRo.Framework.Data.SqlCE;

    /// <summary>
    /// Builds the SQL of a query on one table: the column equalities of its WHERE and the
    /// parameters that carry every value.
    /// </summary>
    internal abstract class CriteriaQuery
    {
        #region Fields

        /// <summary>
        /// Column and value of each equality the rows must meet.
        /// </summary>
        private readonly List<KeyValuePair<string, object>> criteria = new List<KeyValuePair<string, object>>();

        /// <summary>
        /// Column and value of each parameter, in the order of their names @p0, @p1, ...
        /// </summary>
        private readonly List<KeyValuePair<string, object>> parameters = new List<KeyValuePair<string, object>>();

        #endregion

        #region Constructors

        protected CriteriaQuery(DataContext context, string tableName)
        {
            this.Context = context;
            this.TableName = tableName;
            this.Metadata = context.GetMetadata(tableName);
        }

        #endregion

        #region Properties

        protected DataContext Context { get; private set; }

        protected string TableName { get; private set; }

        /// <summary>
        /// Description of the table, or null when the database has no such table.
        /// </summary>
        protected TableMetadata Metadata { get; private set; }

        /// <summary>
        /// True when a Where named at least one column.
        /// </summary>
        protected bool HasCriteria
        {
            get { return this.criteria.Count > 0; }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Adds an equality for each entry: column name and value.
        /// </summary>
        protected void AddCriteria(IDictionary<string, object> values)
        {
            foreach (KeyValuePair<string, object> value in values)
            {
                this.criteria.Add(new KeyValuePair<string, object>(value.Key, value.Value));
            }
        }

        /// <summary>
        /// Adds an equality for each public property of the object: the property name is the
        /// column name, in any case.
        /// </summary>
        protected void AddCriteria(object values)
        {
            foreach (var property in values.GetType().GetProperties())
            {
                this.criteria.Add(new KeyValuePair<string, object>(property.Name, property.GetValue(values, null)));
            }
        }

        /// <summary>
        /// Adds an equality for each key column, with the row's value.
        /// </summary>
        protected void AddKeyCriteria(TableRow row)
        {
            IEnumerable<string> keys = this.Metadata.HasPrimaryKey
                ? this.Metadata.PrimaryColumns.Select(c => c.ColumnName)
                : this.Metadata.Columns.Where(c => c.IsIdentity).Select(c => c.ColumnName);

            foreach (string key in keys)
            {
                this.criteria.Add(new KeyValuePair<string, object>(key, row.Value(key)));
            }
        }

        /// <summary>
        /// " WHERE [A] = @p0 AND [B] IS NULL", or empty text when there is no criteria.
        /// </summary>
        protected string WhereClause()
        {
            if (this.criteria.Count == 0)
                return string.Empty;

            StringBuilder text = new StringBuilder(" WHERE ");
            for (int i = 0; i < this.criteria.Count; i++)
            {
                if (i > 0)
                    text.Append(" AND ");

                KeyValuePair<string, object> criterion = this.criteria[i];
                text.Append(Quote(this.ColumnName(criterion.Key)));
                if (criterion.Value == null || criterion.Value is DBNull)
                    text.Append(" IS NULL");
                else
                    text.Append(" = ").Append(this.Parameter(criterion.Key, criterion.Value));
            }

            return text.ToString();
        }

        /// <summary>
        /// Adds a parameter for a column's value and returns its name.
        /// </summary>
        protected string Parameter(string columnName, object value)
        {
            string name = "@p" + this.parameters.Count;
            this.parameters.Add(new KeyValuePair<string, object>(columnName, value));
            return name;
        }

        /// <summary>
        /// The command for the text, with every parameter added so far, typed as its column.
        /// </summary>
        protected ICommand CreateCommand(string commandText)
        {
            ICommand command = this.Context.Database.CreateCommand(commandText);
            for (int i = 0; i < this.parameters.Count; i++)
            {
                object value = this.parameters[i].Value ?? DBNull.Value;
                command.AddParameter("@p" + i, this.ParameterType(this.parameters[i].Key, value), value);
            }

            return command;
        }

        /// <summary>
        /// The column's name as the table declares it.
        /// </summary>
        protected string ColumnName(string columnName)
        {
            ColumnMetadata column = this.Metadata != null ? this.Metadata.GetColumn(columnName) : null;
            return column != null ? column.ColumnName : columnName;
        }

        /// <summary>
        /// The table's columns that the row holds, but not its identity column.
        /// </summary>
        protected IEnumerable<ColumnMetadata> WritableColumns(TableRow row)
        {
            if (this.Metadata == null)
                throw new InvalidOperationException("The table " + this.TableName + " is not in the database.");

            return this.Metadata.Columns.Where(c => !c.IsIdentity && row.Contains(c.ColumnName)).OrderBy(c => c.OrdinalPosition);
        }

        /// <summary>
        /// A name quoted for SQL.
        /// </summary>
        protected static string Quote(string name)
        {
            return "[" + name + "]";
        }

        #endregion

        #region Private Methods

        private SqlDbType ParameterType(string columnName, object value)
        {
            ColumnMetadata column = this.Metadata != null ? this.Metadata.GetColumn(columnName) : null;
            if (column != null)
                return column.SqlDbType;

            if (value is decimal) return SqlDbType.Decimal;
            if (value is int || value is short || value is long) return SqlDbType.Int;
            if (value is DateTime) return SqlDbType.DateTime;
            if (value is double || value is float) return SqlDbType.Real;
            if (value is byte[]) return SqlDbType.Image;
            return SqlDbType.NVarChar;
        }

        #endregion
    }
}
