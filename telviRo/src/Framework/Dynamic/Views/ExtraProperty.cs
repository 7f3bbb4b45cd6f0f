using System.Collections.Generic;

namespace telviRo.Framework.Dynamic.Views
{
    /// <summary>
    /// A property a page definition adds to the chart besides its table columns, shown when its
    /// criteria hold.
    /// </summary>
    public class ExtraProperty
    {
        /// <summary>
        /// Upper-case name of the property.
        /// </summary>
        public string Name { get; set; }

        public string DefaultValue { get; set; }

        public string PropertyDataType { get; set; }

        /// <summary>
        /// Conditions on the chart's rows that make the property apply.
        /// </summary>
        public IEnumerable<CriteriaColumn> CriteriaColumns { get; set; }

        /// <summary>
        /// Table and column whose value the property takes.
        /// </summary>
        public string PropertyTableName { get; set; }

        public string PropertyColumnName { get; set; }
    }
}
