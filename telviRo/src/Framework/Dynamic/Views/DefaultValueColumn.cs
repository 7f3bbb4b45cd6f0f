namespace telviRo.Framework.Dynamic.Views
{
    /// <summary>
    /// A value a new chart writes into a column, optionally only while another column is blank.
    /// </summary>
    public class DefaultValueColumn
    {
        /// <summary>
        /// Upper-case table and column the value goes to.
        /// </summary>
        public string TableName { get; set; }

        public string ColumnName { get; set; }

        /// <summary>
        /// True when the value depends on another column.
        /// </summary>
        public bool IsDependTableColumn { get; set; }

        public string DefaultValue { get; set; }

        /// <summary>
        /// Upper-case table and column the value depends on.
        /// </summary>
        public string DependTableName { get; set; }

        public string DependColumnName { get; set; }

        /// <summary>
        /// Upper-case value of the depended-on column that counts as blank.
        /// </summary>
        public string DependBlankConditionalValue { get; set; }

        /// <summary>
        /// Upper-case kind of default value (how DefaultValue is to be read).
        /// </summary>
        public string DefaultValueStyle { get; set; }
    }
}
