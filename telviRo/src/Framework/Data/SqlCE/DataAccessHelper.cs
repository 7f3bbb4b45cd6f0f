/*
 * Provides factory overloads that create a SqlCeParameter from a name and SqlDbType and set only
 * the optional properties they are given. Command's AddParameter overloads map one to one onto
 * these. A parameter created without a value can get one later through Command.SetValue.
 */
namespace telviRo.Framework.Data.SqlCE
{
    using System.Data;
    using System.Data.SqlServerCe;

    internal static class DataAccessHelper
    {
        #region Helper Methods

        public static SqlCeParameter BuildSqlCeParameter(string parameterName, SqlDbType dbType)
        {
            SqlCeParameter param = new SqlCeParameter(parameterName, dbType);
            return param;
        }

        /// <summary>
        /// Argument order differs between overloads: here isNullable comes before value, while the
        /// size overloads put size before isNullable.
        /// </summary>
        public static SqlCeParameter BuildSqlCeParameter(string parameterName, SqlDbType dbType, bool isNullable, object value)
        {
            SqlCeParameter param = new SqlCeParameter(parameterName, dbType);
            param.IsNullable = isNullable;
            param.Value = value;
            return param;
        }

        /// <summary>
        /// Size is set before Value, so the declared length is already on the parameter when the
        /// value is assigned.
        /// </summary>
        public static SqlCeParameter BuildSqlCeParameter(string parameterName, SqlDbType dbType, int size, bool isNullable, object value)
        {
            SqlCeParameter param = new SqlCeParameter(parameterName, dbType);
            param.IsNullable = isNullable;
            param.Size = size;
            param.Value = value;
            return param;
        }

        public static SqlCeParameter BuildSqlCeParameter(string parameterName, SqlDbType dbType, int size, bool isNullable)
        {
            SqlCeParameter param = new SqlCeParameter(parameterName, dbType);
            param.IsNullable = isNullable;
            param.Size = size;
            return param;
        }

        public static SqlCeParameter BuildSqlCeParameter(string parameterName, SqlDbType dbType, object value)
        {
            SqlCeParameter param = new SqlCeParameter(parameterName, dbType);
            param.Value = value;
            return param;
        }
        #endregion
    }
}
