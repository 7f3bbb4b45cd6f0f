/*
 * Declares a fluent database command. Each AddParameter overload and SetValue returns an ICommand,
 * so calls can be chained, and one of the As methods then runs it and returns a scalar, an int,
 * mapped results or a DataTable.
 */
using System.Collections.Generic;
using System.Data;

namespace telviRo.Framework.Data.SqlCE
{
    interface ICommand
    {
        ICommand AddParameter(string parameterName, System.Data.SqlDbType dbType);

        ICommand AddParameter(string parameterName, System.Data.SqlDbType dbType, int size, bool isNullable);

        ICommand AddParameter(string parameterName, System.Data.SqlDbType dbType, object value);

        ICommand AddParameter(string parameterName, System.Data.SqlDbType dbType, bool isNullable, object value);

        ICommand AddParameter(string parameterName, System.Data.SqlDbType dbType, int size, bool isNullable, object value);

        ICommand SetValue(string parameterName, object value);

        object GetValue(string parameterName);

        T AsScalar<T>();

        int AsNonQuery();

        /// <summary>
        /// mapper turns each IDataReader row into a T.
        /// </summary>
        IEnumerable<T> AsResult<T>(System.Func<IDataReader, T> mapper);

        DataTable AsDataTable();
    }
}
