using System.Collections.Generic;

namespace telviRo.Framework.Dynamic.Views
{
    /// <summary>
    /// One condition of a data validation (highlight) rule: a column compared with a value, or
    /// the field the rule requires.
    /// </summary>
    public class DataValidationCriteria
    {
        /// <summary>
        /// Upper-case table and column names.
        /// </summary>
        public string TableName { get; set; }

        public string ColumnName { get; set; }

        /// <summary>
        /// The operator as the rule tables store it, e.g. "IS NOT NULL".
        /// </summary>
        public string CompOperatorDatabase { get; set; }

        public DataValidationCompareOperator CompOperator { get; set; }

        public object CompValue { get; set; }

        /// <summary>
        /// Data type of the column, as the table metadata gives it.
        /// </summary>
        public string CompValueDataType { get; set; }

        public int FieldId { get; set; }

        public string DiffValue { get; set; }

        public string Data_Type { get; set; }

        public string Code_Table { get; set; }

        /// <summary>
        /// Extra where clause of the rule, with the table name filled in.
        /// </summary>
        public string Custom_Where { get; set; }

        /// <summary>
        /// The extra where clause split into conditions.
        /// </summary>
        public List<DataValidationCriteria> Custom_Where_Conditions { get; set; }

        /// <summary>
        /// "PRID" or "PTID": the column that ties the table's rows to the chart.
        /// </summary>
        public string PrIdorPtIdColumnName { get; set; }

        /// <summary>
        /// Text shown for the required field.
        /// </summary>
        public string AltText { get; set; }

        /// <summary>
        /// True when the required field is the column of a multi-selection table.
        /// </summary>
        public bool IsMultiSelectTableColumn { get; set; }

        public string MultiSelectTableName { get; set; }

        public string MultiSelectColumnName { get; set; }

        /// <summary>
        /// Whether the condition held when the rule was last checked.
        /// </summary>
        public bool Result { get; set; }
    }
}
