using System.Collections.Generic;

namespace telviRo.Framework.Dynamic.Views
{
    /// <summary>
    /// How a lookup of the dynamic pages is read: a query, run once and cached unless it takes
    /// input parameters or is a constant lookup.
    /// </summary>
    public class LookupDefinition
    {
        public string Query { get; set; }

        public bool HasInputParameters { get; set; }

        /// <summary>
        /// Values of the query's parameters, by parameter name.
        /// </summary>
        public Dictionary<string, string> InputParameters { get; set; }

        /// <summary>
        /// True for a lookup whose entries are fixed rather than read from the database.
        /// </summary>
        public bool IsConstantLookup { get; set; }
    }
}
