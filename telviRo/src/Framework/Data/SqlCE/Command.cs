/*
 * Builds a parameterized SQL Server Compact command step by step and runs it through DataAccess in
 * one of four result shapes. Each AddParameter overload appends a SqlCeParameter built by the
 * matching DataAccessHelper overload and returns the same instance, so calls can be chained.
 * SetValue and GetValue then find parameters by name. The stored text, connection and parameter
 * list are passed to DataAccess only when an As... method is called.
 */
namespace telviRo.Framework.Data.SqlCE
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Data.SqlServerCe;
    using System.Linq;

    internal class Command : ICommand
    {
        private string CommandText;
        private SqlCeConnection Connection;
        /// <summary>
        /// Keeps insertion order and does not reject duplicate names; name lookups below use the
        /// first match.
        /// </summary>
        private ICollection<SqlCeParameter> Parameters;

        internal Command(string commandText, SqlCeConnection connection)
        {
            this.Parameters = new Collection<SqlCeParameter>();
            this.CommandText = commandText;
            this.Connection = connection;
        }

        public ICommand AddParameter(string parameterName, SqlDbType dbType)
        {
            SqlCeParameter param = DataAccessHelper.BuildSqlCeParameter(parameterName, dbType);
            this.Parameters.Add(param);
            return this;
        }

        public ICommand AddParameter(string parameterName, SqlDbType dbType, int size, bool isNullable)
        {
            SqlCeParameter param = DataAccessHelper.BuildSqlCeParameter(parameterName, dbType, size, isNullable);
            this.Parameters.Add(param);
            return this;
        }

        public ICommand AddParameter(string parameterName, SqlDbType dbType, object value)
        {
            SqlCeParameter param = DataAccessHelper.BuildSqlCeParameter(parameterName, dbType, value);
            this.Parameters.Add(param);
            return this;
        }

        public ICommand AddParameter(string parameterName, SqlDbType dbType, bool isNullable, object value)
        {
            SqlCeParameter param = DataAccessHelper.BuildSqlCeParameter(parameterName, dbType, isNullable, value);
            this.Parameters.Add(param);
            return this;
        }

        public ICommand AddParameter(string parameterName, SqlDbType dbType, int size, bool isNullable, object value)
        {
            SqlCeParameter param = DataAccessHelper.BuildSqlCeParameter(parameterName, dbType, size, isNullable, value);
            this.Parameters.Add(param);
            return this;
        }

        public ICommand SetValue(string parameterName, object value)
        {
            // The name comparison is exact and case-sensitive; an unknown name is ignored and the
            // chain continues.
            SqlCeParameter param = Parameters.Where(p => p.ParameterName == parameterName).FirstOrDefault();

            if (param != null)
            {
                param.Value = value;
            }

            return this;
        }

        public object GetValue(string parameterName)
        {
            // Returns null both when no parameter has that name and when the parameter's value is
            // null.
            return this.Parameters.Where(p => p.ParameterName == parameterName).Select(p => p.Value).FirstOrDefault();
        }

        public T AsScalar<T>()
        {
            return DataAccess.ExecuteScalar<T>(this.Connection, this.CommandText, this.Parameters.ToArray());
        }

        public int AsNonQuery()
        {
            return DataAccess.ExecuteNonQuery(this.Connection, this.CommandText, this.Parameters.ToArray());
        }

        public IEnumerable<T> AsResult<T>(Func<IDataReader, T> mapper)
        {
            // ToArray forces the lazy Convert iterator to read every row before the using block
            // disposes the reader, so callers get a finished array rather than a sequence bound to
            // a disposed reader.
            using (var reader = DataAccess.ExecuteReader(this.Connection, this.CommandText, this.Parameters.ToArray()))
            {
                return Convert(reader, mapper).ToArray();
            }
        }

        /// <summary>
        /// Yields one mapped value per row; mapper gets the same reader object positioned on the
        /// current row, so it must copy out whatever it needs before the next Read.
        /// </summary>
        IEnumerable<T> Convert<T>(IDataReader reader, Func<IDataReader, T> mapper)
        {
            while (reader.Read())
            {
                yield return mapper.Invoke(reader);
            }
        }

        public DataTable AsDataTable()
        {
            return DataAccess.ExecuteDataTable(this.Connection, this.CommandText, this.Parameters.ToArray());
        }
    }
}
