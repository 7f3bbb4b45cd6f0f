namespace telviRo.Framework.Dynamic.Views
{
    /// <summary>
    /// One condition of an extra property: a column of a chart row compared with a value.
    /// </summary>
    public class CriteriaColumn
    {
        /// <summary>
        /// Upper-case table and column names.
        /// </summary>
        public string TableName { get; set; }

        public string ColumnName { get; set; }

        public string CriteriaValue { get; set; }

        public string ComparisonOperator { get; set; }

        /// <summary>
        /// How the condition joins the others of the property.
        /// </summary>
        public string CriteriaTypeWithOther { get; set; }

        public string SpecialCondition { get; set; }

        public string SpecialParameter { get; set; }

        /// <summary>
        /// Page whose data the condition reads.
        /// </summary>
        public string RelatedPageId { get; set; }

        /// <summary>
        /// Whether the condition held when the property was last worked out.
        /// </summary>
        public bool Output { get; set; }
    }
}
