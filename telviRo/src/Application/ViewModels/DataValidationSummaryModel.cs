namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// A validation rule that the chart fails, as the data validation summary lists it.
    /// </summary>
    public class DataValidationSummaryModel
    {
        /// <summary>
        /// Gets or sets the name of the field the rule checks.
        /// </summary>
        public string Rule { get; set; }

        /// <summary>
        /// Gets or sets where the field is: page group and page, or the static screen.
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Gets or sets the highlight level of the page.
        /// </summary>
        public int HighlightId { get; set; }

        /// <summary>
        /// Gets or sets the page id; rules on no page get 100.
        /// </summary>
        public int PageId { get; set; }

        /// <summary>
        /// Gets or sets the id of the field.
        /// </summary>
        public int FieldId { get; set; }

        /// <summary>
        /// Gets or sets the table of the field.
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// Gets or sets the column of the field.
        /// </summary>
        public string ColumnName { get; set; }

        /// <summary>
        /// Gets or sets the compare operator, as text.
        /// </summary>
        public string Com_Operator { get; set; }

        /// <summary>
        /// Gets or sets the data type of the field.
        /// </summary>
        public string Data_Type { get; set; }

        /// <summary>
        /// Gets or sets the code table of the field.
        /// </summary>
        public string Code_Table { get; set; }

        /// <summary>
        /// Gets or sets what the field must hold to pass.
        /// </summary>
        public string Require_Correction { get; set; }

        /// <summary>
        /// Gets or sets the name of the rule.
        /// </summary>
        public string RuleName { get; set; }

        /// <summary>
        /// Gets or sets what a failure does: require a correction or warn.
        /// </summary>
        public string On_Fail { get; set; }

        /// <summary>
        /// Gets or sets the custom where clause of the rule.
        /// </summary>
        public string Where_Clause { get; set; }

        /// <summary>
        /// Gets or sets the alternative text of the rule.
        /// </summary>
        public string AltText { get; set; }
    }
}
