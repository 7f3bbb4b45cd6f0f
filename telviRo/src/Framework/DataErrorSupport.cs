using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace telviRo.Framework
{
    /// <summary>
    /// Helper class which implements data validation support (IDataErrorInfo).
    /// </summary>
    public class DataErrorSupport : IDataErrorInfo
    {
        /// <summary>
        /// Rules are keyed by member name. The empty-string key holds the object-wide rules.
        /// </summary>
        private readonly Dictionary<string, List<Func<string>>> validationRules;

        private readonly List<Func<string>> validationRuleList;

        public DataErrorSupport()
        {
            this.validationRuleList = new List<Func<string>>();
            this.validationRules = new Dictionary<string, List<Func<string>>>();
        }

        public string Error
        {
            get { return this[string.Empty]; }
        }

        public string this[string columnName]
        {
            get
            {
                // if null create string Empty
                columnName = columnName ?? string.Empty;
                string result = string.Empty;

                if (string.IsNullOrEmpty(columnName))
                {
                    // validate entire object's properties.
                    result = ExecuteValidationRules(this.validationRules.ContainsKey(string.Empty) ? this.validationRules[string.Empty] : this.validationRuleList, columnName);
                }
                else
                {
                    // validate specifed property
                    var validationRules = new List<Func<string>>();
                    // A named member runs its own rules first, then the object-wide ones. With
                    // neither, the result is an empty string.
                    if (this.validationRules.ContainsKey(columnName))
                    {
                        validationRules.AddRange(this.validationRules[columnName]);
                    }
                    if (this.validationRules.ContainsKey(string.Empty))
                    {
                        validationRules.AddRange(this.validationRules[string.Empty]);
                    }

                    result = ExecuteValidationRules(validationRules, columnName);
                }

                return result;
            }
        }

        private static string ExecuteValidationRules(IEnumerable<Func<string>> validationRules, string memberName)
        {
            // Every rule is invoked on each lookup, in insertion order, so rules should be cheap
            // and free of side effects. Null or empty results are dropped, and the rest are passed
            // to Join with NewLine as separator.
            return validationRules.Select(r => r())
                                  .Where(e => !string.IsNullOrEmpty(e))
                                  .Join(Environment.NewLine);
        }

        /// <summary>
        /// <param name="memberName">The name of the property that will be validated using this rule. 
        /// Pass string.Empty to validate the entire object.</param>
        /// <param name="validationRule">The rule to be executed when validating.</param>
        /// <returns>Caller</returns>
        /// </summary>
        public DataErrorSupport AddValidationRule(string memberName, IEnumerable<Func<string>> validationRule)
        {
            // A null member name files the rules under the object-wide key.
            memberName = memberName ?? string.Empty;
            var rules = new List<Func<string>>();

            // Rules accumulate. Adding the same delegate twice makes it run twice.
            if (this.validationRules.ContainsKey(memberName))
            {
                rules = this.validationRules[memberName];
            }
            else
            {
                this.validationRules.Add(memberName, rules);
            }

            // A null sequence throws ArgumentNullException here.
            rules.AddRange(validationRule);

            return this;
        }

        /// <summary>
        /// <param name="memberName">The name of the property that will be validated using this rule. 
        /// Pass string.Empty to validate the entire object.</param>
        /// <param name="validationRule">The rule to be executed when validating.</param>
        /// <returns>Caller</returns>
        /// </summary>
        public DataErrorSupport AddValidationRule(string memberName, Func<string> validationRule)
        {
            // A null rule is ignored, and the method still returns this for chaining.
            if (validationRule != null)
            {
                return AddValidationRule(memberName, new Func<string>[] { validationRule });
            }
            return this;
        }

        public void RemoveValidationRule(string memberName, Func<string> validationRule)
        {
            if (validationRule == null)
            {
                return;
            }

            memberName = memberName ?? string.Empty;
            var rules = new List<Func<string>>();

            if (this.validationRules.ContainsKey(memberName))
            {
                rules = this.validationRules[memberName];
            }
            else
            {
                this.validationRules.Add(memberName, rules);
            }

            // Matching uses delegate equality (same method and target), and only the first equal
            // rule is removed.
            if (rules.Contains(validationRule))
            {
                rules.Remove(validationRule);
            }

        }
    }
}
