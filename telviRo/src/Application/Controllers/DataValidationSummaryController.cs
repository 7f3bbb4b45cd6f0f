/*
 * Builds the rows of a data-validation summary dialog and then shows it. ShowWindow checks each
 * validation rule in the shared FenveVoContext whose id has a positive count in the chart's
 * properties. For each such rule it finds the page that highlights it and works out whether that
 * page is visible. Qualifying rules become DataValidationSummaryModel rows in the view model's
 * ValidationRules, which are sorted by PageId before the dialog opens. GetRequireCorrection,
 * IsControlInStaticWindow and GetComp_Operator turn a rule's criteria into the text shown for it.
 */
namespace telviRo.Application.Controllers
{
    using telviRo.Application.ViewModels;
    using telviRo.Data.Repositories;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Data;
    using telviRo.Framework.Dynamic.Views;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// Data Validation Summary Controller
    /// </summary>
    public class DataValidationSummaryController : Controller
    {
        /// <summary>
        /// Holds the view model whose ValidationRules ShowWindow appends to. Nothing here clears
        /// that collection, so rows from an earlier call stay in it and count in the duplicate
        /// check.
        /// </summary>
        private DataValidationSummaryViewModel model;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataValidationSummaryController"/> class.
        /// </summary>
        /// <param name="model">Data Validation Summary Model</param>
        public DataValidationSummaryController(DataValidationSummaryViewModel model)
        {
            this.model = model;
        }

        /// <summary>
        /// Shows the specified window revised.
        /// </summary>
        /// <param name="chartModel">The chart model.</param>
        /// <param name="tables">Tables</param>
        internal void ShowWindow(ChartViewModel chartModel, Dictionary<string, TableRow> tables)
        {
            // A rule is considered only when the chart property named by its upper-cased RuleId
            // reads as an integer greater than zero.
            FenveVoContext.Current.ValidationRules
                .Where(r => chartModel.Properties.GetValue<int>(r.RuleId.ToUpper()) > 0)
                .ForEach(d =>
                {
                    // Stays true when no page highlights the rule or the page is static and
                    // configured visible, and is recomputed only for dynamic pages.
                    bool isVisible = true;

                    // Getting the page by ruleid
                    var currentPage = chartModel.PageGroups.SelectMany(pg => pg.Pages).FirstOrDefault(p => p.HighlightProperties.Contains(d.RuleId));

                    string pageGrpName = string.Empty;
                    if (currentPage != null)
                    {
                        // Finds the page's own group by PageGroupId so its display name can lead
                        // the Path text.
                        pageGrpName = chartModel.PageGroups.FirstOrDefault(pg => pg.PageGroupId.Equals(currentPage.PageGroupId)).DisplayName;
                        if (!currentPage.IsVisibleByConfiguration)
                        {
                            isVisible = false;
                        }
                        else if (currentPage.IsDynamic)
                        {
                            // On a dynamic page, visibility depends on whether the chart
                            // highlights any dynamic control whose HighlightPropertyPath contains
                            // this rule id, given the supplied tables.
                            isVisible = chartModel.GetHighlightForControls(FenveVoContext.Current.AllDynamicControls.Where(dc => dc.HighlightPropertyPath.Contains(d.RuleId)), tables);
                        }
                    }

                    // This header lookup runs before the checks below, so it reads FieldId only
                    // when ActionRequiredField is set.
                    DataRow headerRowData = d.ActionRequiredField != null ? FenveVoContext.Current.DataHighlightRulesAllTableColumn.Select().FirstOrDefault(t => t[ColumnStringDeclarations.ID].GetDecimal().Equals((decimal)d.ActionRequiredField.FieldId)) : null;

                    // A rule qualifies in one of two ways. If its table is a view known to
                    // ApplicationController.isViewExistInMDT, it is added with no visibility or
                    // duplicate check. Otherwise its table must be among the metadata tables, the
                    // page must be visible, and no existing row may already have the same table,
                    // column and where clause, compared case-insensitively.
                    if ((d.ActionRequiredField != null && ApplicationController.isViewExistInMDT(d.ActionRequiredField.TableName))
                        || (d.ActionRequiredField != null && FenveVoContext.Current.MetadataTables.Where(m => m.TableName.Equals(d.ActionRequiredField.TableName, StringComparison.InvariantCultureIgnoreCase)).Count() > 0
                        && isVisible && this.model.ValidationRules.Where(v => v.TableName.Equals(d.ActionRequiredField.TableName, StringComparison.InvariantCultureIgnoreCase) && v.ColumnName.Equals(d.ActionRequiredField.ColumnName, StringComparison.InvariantCultureIgnoreCase) && v.Where_Clause.Equals(d.ActionRequiredField.Custom_Where.ToSafeString(), StringComparison.InvariantCultureIgnoreCase)).Count() == 0))
                    {
                        // Without a header row, Rule falls back to "Table.Column". Without a page,
                        // Path comes from the static-screen lookup and PageId is 100. For example,
                        // a rule with no page gets PageId 100 and sorts after a page with PageId
                        // 5.
                        DataValidationSummaryModel validation = new DataValidationSummaryModel
                        {
                            Rule = headerRowData != null ? headerRowData["DISP_NAME"].ToSafeString() : string.Concat(d.ActionRequiredField.TableName, ".", d.ActionRequiredField.ColumnName),
                            Path = currentPage != null ? string.Format("{0} -> {1} ", pageGrpName, currentPage.DisplayName) : DataValidationSummaryController.IsControlInStaticWindow(d.ActionRequiredField),
                            HighlightId = currentPage != null ? currentPage.IsHighlight : 0,
                            PageId = currentPage != null ? Convert.ToInt32(currentPage.PageId.GetDecimal()) : 100,
                            FieldId = d.ActionRequiredField.FieldId,
                            TableName = d.ActionRequiredField.TableName,
                            ColumnName = d.ActionRequiredField.ColumnName,
                            Com_Operator = DataValidationSummaryController.GetComp_Operator(d.ActionRequiredField.CompOperator),
                            Data_Type = d.ActionRequiredField.Data_Type,
                            Code_Table = d.ActionRequiredField.Code_Table,
                            Require_Correction = this.GetRequireCorrection(d.ActionRequiredField),
                            RuleName = d.RuleName.ToSafeString(),
                            On_Fail = d.ActionOnFail == "R" ? "Require Correction " : "Warning",
                            Where_Clause = d.ActionRequiredField.Custom_Where.ToSafeString(),
                            AltText = d.ActionRequiredField.AltText.ToSafeString()
                        };

                        // Appending here is what makes later rules in the same loop see this row
                        // in the duplicate check above.
                        this.model.ValidationRules.Add(validation);
                    }
                });

            // OrderBy is a stable sort, so rows with equal PageId keep the order in which they
            // were added. The property receives a new collection instance rather than a sorted
            // copy of the old one.
            this.model.ValidationRules = new ObservableCollection<DataValidationSummaryModel>(this.model.ValidationRules.OrderBy(d => d.PageId).Select(d => d));

            this.model.DisplayTitle = "Data Validation Summary";
            // Titles and opens the dialog only after all rows are built and sorted, passing the
            // chart's view.
            this.model.ShowDialog(chartModel.View);
        }

        /// <summary>
        /// Gets the require correction.
        /// </summary>
        /// <param name="dataValidationCriteria">The data validation criteria.</param>
        /// <returns>string</returns>
        private string GetRequireCorrection(DataValidationCriteria dataValidationCriteria)
        {
            // Starts from the operator label, which is returned unchanged when neither special
            // case below produces text.
            string require_Correction = DataValidationSummaryController.GetComp_Operator(dataValidationCriteria.CompOperator);

            // For Negative, CompValue holds the id of the field being subtracted and FieldId the
            // field it is subtracted from. Their display names come from the same header table
            // used for Rule.
            if (dataValidationCriteria.CompOperator == DataValidationCompareOperator.Negative)
            {
                var diffFieldHeaderRowData = FenveVoContext.Current.DataHighlightRulesAllTableColumn.Select().FirstOrDefault(r => r["ID"].ToSafeString().Equals(dataValidationCriteria.CompValue.ToSafeString()));

                var comapareFieldHeaderRowData = FenveVoContext.Current.DataHighlightRulesAllTableColumn.Select().FirstOrDefault(r => r["ID"].Equals(dataValidationCriteria.FieldId));

                if (diffFieldHeaderRowData != null && comapareFieldHeaderRowData != null)
                {
                    // For example, display names "End" and "Start" with a DiffValue of 30 give
                    // "End - Start = 30 minute(s)". If either header row is missing, the text
                    // stays "-".
                    require_Correction = string.Format("{0} - {1} = {2} minute(s)", comapareFieldHeaderRowData["DISP_NAME"], diffFieldHeaderRowData["DISP_NAME"], dataValidationCriteria.DiffValue);
                }
            }
            else if (!string.IsNullOrEmpty(dataValidationCriteria.Code_Table) && dataValidationCriteria.Data_Type.Equals("c", StringComparison.InvariantCultureIgnoreCase))
            {
                // Code-table expansion applies only to character-typed fields ("c") and only to
                // these three operators.
                if (dataValidationCriteria.CompOperator == DataValidationCompareOperator.Equal
                    || dataValidationCriteria.CompOperator == DataValidationCompareOperator.In
                    || dataValidationCriteria.CompOperator == DataValidationCompareOperator.NotIn)
                {
                    // The code table is queried only when the metadata describes a table of that
                    // name with both an ID and a NAME column.
                    if (FenveVoContext.Current.MetadataTables.Any(t =>
                        {
                            if (t.TableName.Equals(dataValidationCriteria.Code_Table, StringComparison.InvariantCultureIgnoreCase))
                            {
                                if (t.Columns.Where(c => c.ColumnName.Equals("ID", StringComparison.InvariantCultureIgnoreCase)).Count() > 0)
                                {
                                    if (t.Columns.Where(c => c.ColumnName.Equals("NAME", StringComparison.InvariantCultureIgnoreCase)).Count() > 0)
                                    {
                                        return true;
                                    }
                                }
                            }

                            return false;
                        }))
                    {
                        // CompValue is split on commas and each piece is matched as an exact
                        // string against row IDs. The names come out in query row order, joined
                        // with commas. For example, In with CompValue "1,3" and rows 1→A, 3→C
                        // gives "Is One Of : A,C", while Equal uses a single space as the
                        // separator.
                        return string.Concat(require_Correction, dataValidationCriteria.CompOperator == DataValidationCompareOperator.In || dataValidationCriteria.CompOperator == DataValidationCompareOperator.NotIn ? " : " : " ",
                                                     DataContext.Current.Query(dataValidationCriteria.Code_Table.ToUpper()).Select("NAME", "ID").AsRows()
                                                     .Where(r => dataValidationCriteria.CompValue.ToSafeString().Split(",".ToCharArray()).Contains(r["ID"].ToSafeString()))
                                                     .Select(t => t["NAME"].ToSafeString()).Join(","));
                    }
                }
            }

            return require_Correction;
        }

        /// <summary>
        /// View Static Screens Validated Controls
        /// </summary>
        /// <param name="validationCriteria">Validation Controls</param>
        /// <returns>Validation Static Pages</returns>
        private static string IsControlInStaticWindow(DataValidationCriteria validationCriteria)
        {
            // Remains empty when no rule path matches, so Path for that row is empty too.
            string staticPage = string.Empty;

            if (validationCriteria != null)
            {
                // Entries under the "Times" key are dotted paths. Only those with exactly three
                // parts are used: the second part is the table and the third the column, and the
                // first part is ignored.
                FenveVoContext.Current.StaticScreenRulesPath["Times"].ForEach(s =>
                {
                    string[] dotSeparator = s.Split('.');
                    if (dotSeparator.Count() == 3)
                    {
                        if (validationCriteria.TableName.Equals(dotSeparator[1], StringComparison.InvariantCultureIgnoreCase))
                        {
                            if (validationCriteria.ColumnName.Equals(dotSeparator[2], StringComparison.InvariantCultureIgnoreCase))
                            {
                                // Every matching entry sets the same value, so the loop does not
                                // stop at the first match and the result is the same.
                                staticPage = "Times";
                            }
                        }
                    }
                });
            }

            return staticPage;
        }

        /// <summary>
        /// Get the Compare Operator Type
        /// </summary>
        /// <param name="operator_Value">Compare Operator</param>
        /// <returns>Operator Type</returns>
        private static string GetComp_Operator(DataValidationCompareOperator operator_Value)
        {
            // The label map is rebuilt on every call. Negative maps to "-", which
            // GetRequireCorrection may later replace with the full difference text.
            Dictionary<DataValidationCompareOperator, string> operatorLabels = new Dictionary<DataValidationCompareOperator, string>
                                            {
                                                {DataValidationCompareOperator.In, "Is One Of"},
                                                {DataValidationCompareOperator.Equal, "="},
                                                {DataValidationCompareOperator.IsNotNull, "Not Blank"},
                                                {DataValidationCompareOperator.GreaterThen, ">"},
                                                {DataValidationCompareOperator.LessThen, "<"},
                                                {DataValidationCompareOperator.GreaterThenEqual, ">="},
                                                {DataValidationCompareOperator.LessThenEqual, "<="},
                                                {DataValidationCompareOperator.IsNull, "Blank"},
                                                {DataValidationCompareOperator.NotIn, "Not Contains"},
                                                {DataValidationCompareOperator.Like, "Like"},
                                                {DataValidationCompareOperator.Negative, "-"}
                                            };
            if (operatorLabels.ContainsKey(operator_Value))
            {
                return operatorLabels[operator_Value];
            }
            else
            {
                // An operator with no label falls back to its ToSafeString text.
                return operator_Value.ToSafeString();
            }
        }
    }
}
