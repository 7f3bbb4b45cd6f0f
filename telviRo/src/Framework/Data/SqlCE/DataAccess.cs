/*
 * Runs SQL Server Compact commands for Command on a connection the caller supplies, wrapping each
 * call in a Tracer created with the command text. Each method builds a new SqlCeCommand, copies
 * the parameters into it and executes it. Only ExecuteNonQuery serializes: it holds a shared lock
 * and records the name returned by GetTableName in a static list for the length of the statement.
 */
namespace telviRo.Framework.Data.SqlCE
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlServerCe;
    using System.Threading;

    internal static class DataAccess
    {
        /// <summary>
        /// Names of tables with a non-query in progress; it is read and changed only inside the
        /// lock in ExecuteNonQuery.
        /// </summary>
        private static List<string> tables = new List<string>();
        private static object lockObject = new object();

        public static int ExecuteNonQuery(SqlCeConnection connection, string commandText, params SqlCeParameter[] parameters)
        {
            int ret = 0;
            lock (lockObject)
            {
                try
                {
                    using (Tracer trace = new Tracer(commandText))
                    {
                        string tableName = GetTableName(commandText);

                        while (tables.Exists(s => s.Equals(tableName)))
                        {
                            Thread.Sleep(10);
                        }

                        tables.Add(tableName);

                        try
                        {
                            using (SqlCeCommand command = new SqlCeCommand(commandText, connection))
                            {
                                parameters.ForEach(p => command.Parameters.Add(p));
                                ret = command.ExecuteNonQuery();
                            }
                        }
                        finally
                        {
                            // The finally removes the name even when execution throws, so a failed
                            // statement does not leave its name in the list.
                            tables.Remove(tableName);
                        }
                    }
                }
                catch (AccessViolationException)
                {
                    throw;
                }
            }

            // Returns the number of rows affected by the command.
            return ret;
        }

        /// <summary>
        /// The first column of the first row is cast only if it is already of type T. A null result
        /// (no rows) or DBNull gives default(T), for example 0 for int, and any other value throws
        /// InvalidCastException. No numeric conversion is tried, so a long result requested as int
        /// throws.
        /// </summary>
        public static T ExecuteScalar<T>(SqlCeConnection connection, string commandText, params SqlCeParameter[] parameters)
        {
            using (Tracer trace = new Tracer(commandText))
            {
                using (SqlCeCommand command = new SqlCeCommand(commandText, connection))
                {
                    parameters.ForEach(p => command.Parameters.Add(p));
                    object value = command.ExecuteScalar();

                    if (value is T)
                    {
                        return (T)value;
                    }
                    else if (value == null || value is DBNull)
                    {
                        return default(T);
                    }
                    else
                    {
                        throw new InvalidCastException();
                    }
                }
            }
        }

        /// <summary>
        /// The reader is returned after the command object has been disposed; the caller owns the
        /// reader and must dispose it, as Command.AsResult does.
        /// </summary>
        public static IDataReader ExecuteReader(SqlCeConnection connection, string commandText, params SqlCeParameter[] parameters)
        {
            using (Tracer trace = new Tracer(commandText))
            {
                using (SqlCeCommand command = new SqlCeCommand(commandText, connection))
                {
                    parameters.ForEach(p => command.Parameters.Add(p));
                    return command.ExecuteReader();
                }
            }
        }

        public static DataTable ExecuteDataTable(SqlCeConnection connection, string commandText, params SqlCeParameter[] parameters)
        {
            using (Tracer trace = new Tracer(commandText))
            {
                using (SqlCeCommand command = new SqlCeCommand(commandText, connection))
                {
                    parameters.ForEach(p => command.Parameters.Add(p));

                    // The adapter loads every result row into a new table, so the whole result is
                    // in memory when this returns.
                    var adptr = new SqlCeDataAdapter(command);
                    var table = new DataTable();
                    adptr.Fill(table);
                
                    return table;
                }
            }
        }

        /// <summary>
        /// Upper-cases the text, splits it on single spaces and picks one word. INSERT takes the
        /// third word, so "INSERT INTO ORDERS (ID) ..." gives "ORDERS". UPDATE takes the second, so
        /// "UPDATE ORDERS SET ..." gives "ORDERS". Anything else also takes the third, so "DELETE
        /// FROM ORDERS ..." gives "ORDERS". Contains matches anywhere in the text and INSERT is
        /// tested first. Text with fewer words than the index throws IndexOutOfRangeException.
        /// </summary>
        private static string GetTableName(string commandText)
        {
            string tableName = string.Empty;

            if (commandText.ToUpper().Contains("INSERT"))
            {
                tableName = commandText.ToUpper().Split(' ')[2].ToString();
            }
            else if (commandText.ToUpper().Contains("UPDATE"))
            {
                tableName = commandText.ToUpper().Split(' ')[1].ToString();
            }
            else
            {
                tableName = commandText.ToUpper().Split(' ')[2].ToString();
            }

            return tableName;
        }
    }
}
