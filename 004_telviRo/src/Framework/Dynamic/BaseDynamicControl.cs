using System.Collections.Generic;
using System.Linq;
using telviRo.Framework.Dynamic.Views;

namespace telviRo.Framework.Dynamic
{
    /// <summary>
    /// A control of a dynamic chart page as the data validation rules see it: the description it
    /// is built from, the table and column it edits and the rules attached to it.
    /// </summary>
    public class BaseDynamicControl
    {
        #region Constructor
        public BaseDynamicControl(DynamicControlData d)
        {
            this.d = d;
            this.tableName = d.TableName;
            this.columnName = d.ColumnName;
            this.Rules = new List<DataValidationRuleModel>();
        }
        #endregion

        #region Properties
        /// <summary>
        /// The description of the control on its page.
        /// </summary>
        public DynamicControlData d { get; private set; }

        public string tableName { get; private set; }

        public string columnName { get; private set; }

        /// <summary>
        /// "TABLE.COLUMN" in upper case: the key the rules of the control are kept under.
        /// </summary>
        public string DBKeyString
        {
            get { return (this.tableName + "." + this.columnName).ToUpper(); }
        }

        /// <summary>
        /// The rules attached to the control.
        /// </summary>
        public List<DataValidationRuleModel> Rules { get; private set; }
        #endregion

        #region Methods
        /// <summary>
        /// Attaches the rules to the control: the control is highlighted by each of them, through
        /// the properties named by their rule ids ("Properties.5,Properties.9").
        /// </summary>
        public void ProcessExisitingBusinessRules(List<DataValidationRuleModel> rules)
        {
            this.Rules = rules;
            this.d.HighlightPropertyPath = rules.Select(r => string.Format("{0}.{1}", "Properties", r.RuleId)).Join(",");
        }
        #endregion
    }
}
