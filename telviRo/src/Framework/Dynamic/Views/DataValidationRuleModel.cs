using System.Collections.Generic;

namespace telviRo.Framework.Dynamic.Views
{
    /// <summary>
    /// A data validation (highlight) rule: when all its criteria hold, the required field must be
    /// filled, or ActionOnFail applies.
    /// </summary>
    public class DataValidationRuleModel
    {
        /// <summary>
        /// Identifies the rule for one required field; the chart's highlight property has this
        /// name.
        /// </summary>
        public string RuleId { get; set; }

        /// <summary>
        /// Identifies the rule in the rule tables.
        /// </summary>
        public string BaseRuleId { get; set; }

        public string RuleName { get; set; }

        /// <summary>
        /// What a failed rule does, e.g. "R" (required).
        /// </summary>
        public string ActionOnFail { get; set; }

        public IEnumerable<DataValidationCriteria> RulesCriteriaFields { get; set; }

        public DataValidationCriteria ActionRequiredField { get; set; }

        /// <summary>
        /// Upper-case table and column the rule is kept for.
        /// </summary>
        public string TableName { get; set; }

        public string Column { get; set; }
    }
}
