namespace System.Data
{
    /// <summary>
    /// Defines the <see cref="DataReaderExtensions" />
    /// </summary>
    public static class DataReaderExtensions
    {
        #region Public Methods

        /// <summary>
        /// The GetValue
        /// </summary>
        /// <param name="reader">The reader<see cref="IDataRecord"/></param>
        /// <param name="index">The index<see cref="int"/></param>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <returns>The <see cref="T"/></returns>
        public static T GetValue<T>(this IDataRecord reader, int index)
        {
            // DBNull is mapped to default(T), so a nullable T gets null and an int gets 0.
            if (reader.IsDBNull(index))
                return default(T);

            // This is a direct unboxing cast, so T must match the column's exact type; for
            // example, reading an int column as long throws.
            return (T)reader.GetValue(index);
        }

        #endregion
    }
}
