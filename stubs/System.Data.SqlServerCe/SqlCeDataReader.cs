// Stand-in for SQL Server Compact's SqlCeDataReader (System.Data.SqlServerCe): reads a
// Mono.Data.Sqlite result and gives each column the CLR type SQL Server Compact gives it.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// A forward-only reader over the rows of a SqlCeCommand.
    /// </summary>
    public sealed class SqlCeDataReader : DbDataReader
    {
        private readonly SqliteDataReader reader;
        private readonly SqliteCommand command;
        private readonly SqlCeConnection closeWith;
        private readonly Type[] types;

        internal SqlCeDataReader(SqliteDataReader reader, SqliteCommand command, SqlCeConnection closeWith,
            List<List<SqlCeToken>> selectList, Func<string, string> columnTypes, Func<string, object> parameterValue)
        {
            this.reader = reader;
            this.command = command;
            this.closeWith = closeWith;
            this.types = new Type[reader.FieldCount];
            for (int i = 0; i < this.types.Length; i++)
            {
                string declared = reader.GetDataTypeName(i);
                Type type = string.IsNullOrEmpty(declared) ? null : SqlCeTypes.FromSqlType(declared);
                if (type == null && string.IsNullOrEmpty(declared) && selectList.Count == this.types.Length)
                    type = SqlCeTypes.Infer(selectList[i], columnTypes, parameterValue);
                if (type == null)
                {
                    // Nothing tells the type: SQLite's integers are SQL Server Compact's int.
                    type = reader.GetFieldType(i);
                    if (type == typeof(long)) type = typeof(int);
                }
                this.types[i] = type;
            }
        }

        #region Rows

        public override bool Read()
        {
            try
            {
                return this.reader.Read();
            }
            catch (SqliteException e)
            {
                throw SqlCeException.From(e);
            }
        }

        public override bool NextResult()
        {
            return this.reader.NextResult();
        }

        public override bool HasRows
        {
            get { return this.reader.HasRows; }
        }

        public override int Depth
        {
            get { return 0; }
        }

        public override bool IsClosed
        {
            get { return this.reader.IsClosed; }
        }

        public override int RecordsAffected
        {
            get { return this.reader.RecordsAffected; }
        }

        public override int FieldCount
        {
            get { return this.types.Length; }
        }

        public override void Close()
        {
            if (this.reader.IsClosed) return;
            this.reader.Close();
            this.command.Dispose();
            if (this.closeWith != null) this.closeWith.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) this.Close();
            base.Dispose(disposing);
        }

        public override IEnumerator GetEnumerator()
        {
            return new DbEnumerator(this);
        }

        #endregion

        #region Columns

        public override string GetName(int ordinal)
        {
            return this.reader.GetName(ordinal);
        }

        public override int GetOrdinal(string name)
        {
            return this.reader.GetOrdinal(name);
        }

        public override Type GetFieldType(int ordinal)
        {
            return this.types[ordinal];
        }

        public override string GetDataTypeName(int ordinal)
        {
            string declared = this.reader.GetDataTypeName(ordinal);
            return string.IsNullOrEmpty(declared) ? SqlCeTypes.SqlDbTypeOf(this.types[ordinal]).ToString().ToLowerInvariant() : SqlCeSyntax.BaseType(declared);
        }

        /// <summary>
        /// The result's schema as the command builder reads it, with SQL Server Compact's types and
        /// one-part table names.
        /// </summary>
        public override DataTable GetSchemaTable()
        {
            DataTable schema = this.reader.GetSchemaTable();
            if (schema == null) return null;
            schema.Columns["DataType"].ReadOnly = false;
            foreach (DataRow row in schema.Rows)
            {
                int ordinal = Convert.ToInt32(row["ColumnOrdinal"], CultureInfo.InvariantCulture);
                if (ordinal < this.types.Length) row["DataType"] = this.types[ordinal];
                if (schema.Columns.Contains("BaseCatalogName")) row["BaseCatalogName"] = DBNull.Value;
                if (schema.Columns.Contains("BaseSchemaName")) row["BaseSchemaName"] = DBNull.Value;
            }
            return schema;
        }

        #endregion

        #region Values

        public override object GetValue(int ordinal)
        {
            if (this.reader.IsDBNull(ordinal)) return DBNull.Value;
            return SqlCeTypes.ToClr(this.reader.GetValue(ordinal), this.types[ordinal]);
        }

        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, this.types.Length);
            for (int i = 0; i < count; i++) values[i] = this.GetValue(i);
            return count;
        }

        public override object this[int ordinal]
        {
            get { return this.GetValue(ordinal); }
        }

        public override object this[string name]
        {
            get { return this.GetValue(this.GetOrdinal(name)); }
        }

        public override bool IsDBNull(int ordinal)
        {
            return this.reader.IsDBNull(ordinal);
        }

        /// <summary>
        /// This converts a value of another type to T. SQL Server Compact's reader throws
        /// InvalidCastException when the column's type is not the one asked for.
        /// </summary>
        private T Get<T>(int ordinal)
        {
            object value = this.GetValue(ordinal);
            return value is T ? (T)value : (T)SqlCeTypes.ToClr(value, typeof(T));
        }

        public override bool GetBoolean(int ordinal)
        {
            return this.Get<bool>(ordinal);
        }

        public override byte GetByte(int ordinal)
        {
            return this.Get<byte>(ordinal);
        }

        public override char GetChar(int ordinal)
        {
            return this.Get<string>(ordinal)[0];
        }

        public override DateTime GetDateTime(int ordinal)
        {
            return this.Get<DateTime>(ordinal);
        }

        public override decimal GetDecimal(int ordinal)
        {
            return this.Get<decimal>(ordinal);
        }

        public override double GetDouble(int ordinal)
        {
            return this.Get<double>(ordinal);
        }

        public override float GetFloat(int ordinal)
        {
            return this.Get<float>(ordinal);
        }

        public override Guid GetGuid(int ordinal)
        {
            return this.Get<Guid>(ordinal);
        }

        public override short GetInt16(int ordinal)
        {
            return this.Get<short>(ordinal);
        }

        public override int GetInt32(int ordinal)
        {
            return this.Get<int>(ordinal);
        }

        public override long GetInt64(int ordinal)
        {
            return this.Get<long>(ordinal);
        }

        public override string GetString(int ordinal)
        {
            return this.Get<string>(ordinal);
        }

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            byte[] data = this.Get<byte[]>(ordinal);
            if (buffer == null) return data.Length;
            int count = (int)Math.Max(0, Math.Min(length, data.Length - dataOffset));
            Array.Copy(data, dataOffset, buffer, bufferOffset, count);
            return count;
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            string data = this.Get<string>(ordinal);
            if (buffer == null) return data.Length;
            int count = (int)Math.Max(0, Math.Min(length, data.Length - dataOffset));
            data.CopyTo((int)dataOffset, buffer, bufferOffset, count);
            return count;
        }

        #endregion
    }
}
