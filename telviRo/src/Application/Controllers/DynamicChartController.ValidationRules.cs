using telviRo.Application.Data;
using telviRo.Application.ViewModels;
using telviRo.Communication.Common;
using telviRo.Framework;
using telviRo.Framework.Dynamic.EntityModels;
using telviRo.Framework.Dynamic.Views;
using telviRo.Framework.Fragments;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using telviRo.Framework.Models;
using telviRo.Framework.Dynamic;
using telviRo.Package.Access;
using telviRo.Framework.Enums;
using telviRo.EventLogger;
using telviRo.Package.Signatures;
using telviRo.EventLogger.Communication;
using telviRo.Framework.Configuration;
using telviRo.Package.Util;
using log4net;
using telviRo.Application.Model.Edit.Events;
using TelviRo.Framework.Controllers;
using telviRo.Package.LogEntry;
using telviRo.Package.LogEntry.Framework;
using telviRo.Package.LogEntry.Framework.Enums;
using telviRo.Framework.Dynamic.Builders;
using meldaRel.Component.Medical.Drug;

namespace telviRo.Application.Controllers
{
    public abstract partial class DynamicChartController<T, TView> : Controller 
        where T : BaseViewModel<TView> where TView : IView
    {

        #region Functions to process rules

        /// <summary>
        /// Gets the Entity information of which table and column the current dynamic control is dependetn on. Then it looks up into 
        /// the Custom_Conditional_Rule structure to check if that field is available in that structure. If yes, finally it uses the 
        /// information described in that structure to attach the validation rule to the control.
        /// </summary>
        private void ValidateDataOfControl(BaseDynamicControl dynControl)
        {
            // Traces each call with the dynamic view's name, so log lines can be matched to the
            // screen that produced them.
            Log(Common.EventLogLevel.TRACE_FUNCTION_CALLS, "ValidateDataOfControl(BaseDynamicControl dynControl) [" + ViewSetting.DynamicViewName + "]");

            //only process this element if it has Rules attached to it
            if (dynamicTableRulesInformation.ContainsKey(dynControl.DBKeyString))
            {
                List<DataValidationRuleModel> rulesToAttached = new List<DataValidationRuleModel>();

                #region multi-selection-list
                ///NOTE!!!//
                //this multi-selection type of list and its related rules are deprecated and shouldn't be used anymore
                //instead the RULE-BUILDER should be used now!!!

                if ((dynControl is DynamicMultipleSelectionList) || (dynControl is DynamicCheckBox))
                {
                    // Checkboxes never get rules attached here. Returning early also skips
                    // ProcessExisitingBusinessRules for them.
                    if (dynControl is DynamicCheckBox)
                        return;

                    DynamicMultipleSelectionList l = dynControl as DynamicMultipleSelectionList;
                    if (!l.SelectScriptAddon.Equals(String.Empty))
                    {
                        // When the list has a select-script addon, every rule stored under this
                        // key is attached without checking table, column or filter.
                        rulesToAttached.AddRange(dynamicTableRulesInformation[dynControl.DBKeyString]);
                    }
                    else
                    {
                        foreach (DataValidationRuleModel r in dynamicTableRulesInformation[dynControl.DBKeyString])
                        {
                            {
                                if (!r.ActionRequiredField.MultiSelectScriptForAddon.Equals(String.Empty))
                                {
                                    // Each rule that has its own MultiSelectScriptForAddon adds
                                    // the whole rule list again, so several such rules under one
                                    // key put the same rules into the list more than once.
                                    rulesToAttached.AddRange(dynamicTableRulesInformation[dynControl.DBKeyString]);
                                }
                                else
                                {
                                    //normal handling of this "MultiSelection-List"
                                    //Good practice as general shortcut to use simple lists and have a SQL that sends back more than one columns with different true/false conditions for the list and its sub-table
                                }

                            }
                        }
                    }
                } //end of multi-selection check
                else 
                #endregion
                {

                    #region checking if multi-selection or single-selection criteria footprint of rules in "Custom_Validations" table
                    // The list from the dictionary is the stored instance, so the flag and
                    // table/column changes below stay on these rule objects after this call.
                    List<DataValidationRuleModel> allCurrentlyAvailableRules = dynamicTableRulesInformation[dynControl.DBKeyString];
                    allCurrentlyAvailableRules.ForEach(r =>
                    {
                        // Table and column names are compared ignoring case with the invariant
                        // culture. A rule stored under a key whose field names a different column
                        // is skipped.
                        if (r.ActionRequiredField.TableName.Equals(dynControl.tableName, StringComparison.InvariantCultureIgnoreCase)
                            && r.ActionRequiredField.ColumnName.Equals(dynControl.columnName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // A condition only counts as a filter match when its column is one of
                            // the table's FilterCriteria keys. If none of the rule's conditions
                            // name such a column, the rule applies whatever filter values the
                            // screen holds.
                            var filterMatches = r.ActionRequiredField.Custom_Where_Conditions.Where(con1 => dynamicTable.FilterCriteria.Keys.Contains(con1.ColumnName)); //note that it is important too split FilterCriteria of DynamicTable into Keys and Values. And then call "contains" on Keys
                            if (filterMatches.Count() > 0)
                            {
                                // Of the conditions whose column is a filter key, this keeps the
                                // ones whose CompValue equals the screen's value for that column.
                                // One equal value is enough for the rule to attach, even if other
                                // filter-key columns differ.
                                var con2 = r.ActionRequiredField.Custom_Where_Conditions.Where(con1 => dynamicTable.FilterCriteria.Keys.Contains(con1.ColumnName) && dynamicTable.FilterCriteria[con1.ColumnName].Equals(con1.CompValue));
                                if (con2.Count() > 0)
                                {
                                    //#single-selection criteria combination based on structure of "Custom_Validations" table
                                    //this is the new single line based handling of the filter criteria
                                    r.ActionRequiredField.IsMultiSelectTableColumn = true;
                                    // Before the rule is attached, it is bound to the control's
                                    // own table and column taken from d, so the rule points at
                                    // this control.
                                    r.ActionRequiredField.MultiSelectTableName = dynControl.d.TableName;
                                    r.ActionRequiredField.MultiSelectColumnName = dynControl.d.ColumnName;
                                    rulesToAttached.Add(r);
                                }
                            }
                            else
                            {
                                //#only one criterium in query
                                r.ActionRequiredField.IsMultiSelectTableColumn = true;
                                // Here the rule has no filter-key conditions, so it is bound and
                                // attached as soon as table and column match.
                                r.ActionRequiredField.MultiSelectTableName = dynControl.d.TableName;
                                r.ActionRequiredField.MultiSelectColumnName = dynControl.d.ColumnName;
                                rulesToAttached.Add(r);
                            }
                        }
                    });
                    #endregion

                }

                // This runs even when no rule matched, so an empty list is passed through.
                dynamicControl.ProcessExisitingBusinessRules(rulesToAttached);
            }
        }
        #endregion
    }
}
