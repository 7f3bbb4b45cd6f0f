using System.Collections.Generic;

namespace telviRo.Framework.Dynamic.Views
{
    /// <summary>
    /// A table a dynamic chart page reads and saves, as its page definition names it.
    /// </summary>
    public class DynamicTableDefinition
    {
        /// <summary>
        /// Name the page binds the table under ("Tables.AliasName..."); the table name when the
        /// definition gives no alias.
        /// </summary>
        public string AliasName { get; set; }

        /// <summary>
        /// Name of the table in the database.
        /// </summary>
        public string TableName { get; set; }

        /// <summary>
        /// True when the criteria select several rows (a multi-selection table).
        /// </summary>
        public bool HasMultipleRowsForCriteria { get; set; }

        /// <summary>
        /// Lookup whose entries the rows of a multi-selection table hold.
        /// </summary>
        public string Lookup { get; set; }

        /// <summary>
        /// Property holding the selected values of a multi-selection table.
        /// </summary>
        public string ValueProperty { get; set; }

        /// <summary>
        /// Property holding the text of the selected values.
        /// </summary>
        public string TextProperty { get; set; }

        /// <summary>
        /// Column of a multi-selection table that holds the selected value.
        /// </summary>
        public string Field { get; set; }

        /// <summary>
        /// Column values that select the table's rows, by upper-case column name.
        /// </summary>
        public IDictionary<string, object> FilterCriteria { get; set; }

        /// <summary>
        /// Name of the page the table belongs to.
        /// </summary>
        public string PageName { get; set; }
    }
}
