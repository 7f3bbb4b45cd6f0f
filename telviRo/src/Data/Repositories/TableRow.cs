namespace telviRo.Data.Repositories
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using telviRo.Framework.Data.Metadata;

    /// <summary>
    /// One row of a local database table, as the dynamic models, controllers and services edit it:
    /// column values by name (any case), the values as loaded, the row state, and a change notice
    /// for each column set.
    /// </summary>
    public class TableRow : INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// Column names in the order they were added.
        /// </summary>
        private readonly List<string> names = new List<string>();

        /// <summary>
        /// Current value of each column.
        /// </summary>
        private readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Value of each column when the row was loaded or last accepted.
        /// </summary>
        private readonly Dictionary<string, object> originalValues = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Type of each column.
        /// </summary>
        private readonly Dictionary<string, Type> types = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Table description, when the table is in the database metadata.
        /// </summary>
        private TableMetadata metadata;

        private string tableAliasName;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a row of the named table that holds no columns yet; each column set is added.
        /// </summary>
        public TableRow(string tableName)
        {
            this.TableName = tableName;
            this.RowState = TableRowState.New;
        }

        /// <summary>
        /// Creates a row with the given columns of a table, all null.
        /// </summary>
        internal TableRow(string tableName, TableMetadata metadata, IEnumerable<string> columns)
            : this(tableName)
        {
            this.metadata = metadata;
            foreach (string column in columns)
            {
                ColumnMetadata columnMetadata = metadata != null ? metadata.GetColumn(column) : null;
                this.AddColumn(columnMetadata != null ? columnMetadata.ColumnName : column, columnMetadata != null ? columnMetadata.MetadataType : typeof(object), null);
            }
        }

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Name of the table the row belongs to.
        /// </summary>
        public string TableName { get; private set; }

        /// <summary>
        /// Name under which a screen keeps the row, when it differs from the table name.
        /// </summary>
        public string TableAliasName
        {
            get
            {
                return this.tableAliasName;
            }
            set
            {
                this.tableAliasName = value;
                this.RaisePropertyChanged("TableAliasName");
            }
        }

        /// <summary>
        /// New until the row is stored, Original while it matches the stored copy, Updated after a
        /// column changed.
        /// </summary>
        public TableRowState RowState { get; set; }

        /// <summary>
        /// While true, setting a column raises no change notice.
        /// </summary>
        public bool IsStopRaiseChange { get; set; }

        /// <summary>
        /// Set by the screens when the row was filled from layout defaults.
        /// </summary>
        public bool HasDefaultValue { get; set; }

        /// <summary>
        /// Names of the columns the row holds.
        /// </summary>
        public string[] PropertyNames
        {
            get { return this.names.ToArray(); }
        }

        /// <summary>
        /// Identity column of the table, or null when it has none.
        /// </summary>
        public string IdentityColumn
        {
            get
            {
                if (this.metadata == null || !this.metadata.HasIdentity)
                    return null;
                return this.metadata.IdentityColumn.ColumnName;
            }
        }

        /// <summary>
        /// Names of the table's primary key columns.
        /// </summary>
        public string[] PrimaryColumns
        {
            get
            {
                if (this.metadata == null)
                    return new string[0];
                return this.metadata.PrimaryColumns.Select(c => c.ColumnName).ToArray();
            }
        }

        public bool HasPrimaryKey
        {
            get { return this.metadata != null && this.metadata.HasPrimaryKey; }
        }

        public bool HasIdentityKey
        {
            get { return this.metadata != null && this.metadata.HasIdentity; }
        }

        /// <summary>
        /// Description of the table, when known.
        /// </summary>
        internal TableMetadata Metadata
        {
            get { return this.metadata; }
        }

        /// <summary>
        /// Value of a column; null for a column the row does not hold. Setting a column it does
        /// not hold adds it.
        /// </summary>
        public object this[string columnName]
        {
            get
            {
                return this.Value(columnName);
            }
            set
            {
                if (!this.values.ContainsKey(columnName))
                {
                    this.AddColumn(columnName, value != null ? value.GetType() : typeof(object), null);
                }
                else if (object.Equals(this.values[columnName], value))
                {
                    return;
                }

                this.values[columnName] = value;

                if (this.RowState == TableRowState.Original)
                    this.RowState = TableRowState.Updated;

                this.RaisePropertyChanged(this.ColumnName(columnName));
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Value of a column, or null when it is null or not held.
        /// </summary>
        public object Value(string columnName)
        {
            object value;
            return this.values.TryGetValue(columnName, out value) ? value : null;
        }

        /// <summary>
        /// Value of a column as T; the default of T when it is null or not held.
        /// </summary>
        public T Value<T>(string columnName)
        {
            object value = this.Value(columnName);
            if (value == null)
                return default(T);
            if (value is T)
                return (T)value;

            return (T)Convert.ChangeType(value, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T));
        }

        /// <summary>
        /// Type of a column's values.
        /// </summary>
        public Type Type(string columnName)
        {
            Type type;
            return this.types.TryGetValue(columnName, out type) ? type : typeof(object);
        }

        /// <summary>
        /// Adds a column that is not stored in the table, such as a value a screen shows; an
        /// existing column takes the value.
        /// </summary>
        public void Add<T>(string columnName, T value)
        {
            if (this.values.ContainsKey(columnName))
            {
                this.values[columnName] = value;
                this.originalValues[columnName] = value;
                return;
            }

            this.AddColumn(columnName, typeof(T), value);
        }

        /// <summary>
        /// Value of a column as loaded or last accepted.
        /// </summary>
        public object GetOriginalValue(string columnName)
        {
            object value;
            return this.originalValues.TryGetValue(columnName, out value) ? value : null;
        }

        /// <summary>
        /// Takes the current values as the stored ones.
        /// </summary>
        public void AcceptChanges()
        {
            foreach (string name in this.names)
            {
                this.originalValues[name] = this.values[name];
            }

            this.RowState = TableRowState.Original;
        }

        /// <summary>
        /// Puts back the values as loaded or last accepted.
        /// </summary>
        public void RejectChanges()
        {
            foreach (string name in this.names)
            {
                if (!object.Equals(this.values[name], this.originalValues[name]))
                {
                    this.values[name] = this.originalValues[name];
                    this.RaisePropertyChanged(name);
                }
            }

            if (this.RowState == TableRowState.Updated)
                this.RowState = TableRowState.Original;
        }

        /// <summary>
        /// A new row of the same table with the same columns, values and state.
        /// </summary>
        public TableRow Copy()
        {
            TableRow copy = new TableRow(this.TableName);
            copy.metadata = this.metadata;
            foreach (string name in this.names)
            {
                copy.AddColumn(name, this.types[name], this.originalValues[name]);
                copy.values[name] = this.values[name];
            }

            copy.tableAliasName = this.tableAliasName;
            copy.HasDefaultValue = this.HasDefaultValue;
            copy.RowState = this.RowState;
            return copy;
        }

        /// <summary>
        /// True when the column's value, as T, equals the given value.
        /// </summary>
        public bool Equals<T>(string columnName, T value)
        {
            object current = this.Value(columnName);
            if (current == null)
                return value == null;

            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return object.Equals(Convert.ChangeType(current, type), value);
        }

        /// <summary>
        /// True when both columns equal their values.
        /// </summary>
        public bool Equals<T1, T2>(string columnName1, T1 value1, string columnName2, T2 value2)
        {
            return this.Equals<T1>(columnName1, value1) && this.Equals<T2>(columnName2, value2);
        }

        #endregion

        #region Conversions

        /// <summary>
        /// A one-row table holding the row's values.
        /// </summary>
        public static implicit operator DataRow(TableRow row)
        {
            if (row == null)
                return null;

            DataTable table = new DataTable(row.TableName);
            foreach (string name in row.names)
            {
                Type type = row.types[name];
                table.Columns.Add(name, Nullable.GetUnderlyingType(type) ?? type);
            }

            DataRow dataRow = table.NewRow();
            foreach (string name in row.names)
            {
                dataRow[name] = row.values[name] ?? DBNull.Value;
            }

            table.Rows.Add(dataRow);
            return dataRow;
        }

        /// <summary>
        /// A row of the data row's table holding its values.
        /// </summary>
        public static implicit operator TableRow(DataRow dataRow)
        {
            if (dataRow == null)
                return null;

            TableRow row = new TableRow(dataRow.Table.TableName);
            row.metadata = DataContext.Current.GetMetadata(dataRow.Table.TableName);
            foreach (DataColumn column in dataRow.Table.Columns)
            {
                object value = dataRow[column];
                row.AddColumn(column.ColumnName, column.DataType, value is DBNull ? null : value);
            }

            row.RowState = TableRowState.Original;
            return row;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Fills a column read from the database; the row then counts as stored.
        /// </summary>
        internal void Load(string columnName, object value)
        {
            if (!this.values.ContainsKey(columnName))
            {
                ColumnMetadata column = this.metadata != null ? this.metadata.GetColumn(columnName) : null;
                this.AddColumn(column != null ? column.ColumnName : columnName, column != null ? column.MetadataType : (value != null ? value.GetType() : typeof(object)), value);
            }
            else
            {
                this.values[columnName] = value;
                this.originalValues[columnName] = value;
            }
        }

        /// <summary>
        /// Sets a column without a change notice, as the database assigned it.
        /// </summary>
        internal void SetStoredValue(string columnName, object value)
        {
            if (!this.values.ContainsKey(columnName))
                this.AddColumn(columnName, value != null ? value.GetType() : typeof(object), null);
            this.values[columnName] = value;
        }

        /// <summary>
        /// True when the row holds the column.
        /// </summary>
        internal bool Contains(string columnName)
        {
            return this.values.ContainsKey(columnName);
        }

        #endregion

        #region Private Methods

        private void AddColumn(string columnName, Type type, object value)
        {
            this.names.Add(columnName);
            this.types[columnName] = type;
            this.values[columnName] = value;
            this.originalValues[columnName] = value;
        }

        /// <summary>
        /// The column's name as the row holds it.
        /// </summary>
        private string ColumnName(string columnName)
        {
            return this.names.FirstOrDefault(n => string.Equals(n, columnName, StringComparison.OrdinalIgnoreCase)) ?? columnName;
        }

        private void RaisePropertyChanged(string propertyName)
        {
            if (this.IsStopRaiseChange)
                return;

            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
