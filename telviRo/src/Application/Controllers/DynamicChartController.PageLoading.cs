/*
 * Builds the pages of a dynamic chart from XML metadata and adds computed lookup properties to the
 * view model's dynamic tables. LoadPagesFromXml chooses a metadata file, either the full-chart
 * file or a named template. GetPageGroup and GetPage turn its PageGroup elements into PageGroup
 * and Page objects, filling the controller's TableDictionary and PageGroupName maps as they go,
 * and all pages are then flattened into PageList. AddDatahighlightPropertiesInXmlData then matches
 * controls to the validation rules in FenveVoContext.Current and sets their HighlightPropertyPath,
 * which AddDataHighlightPropertiesInPage rolls up per page. The two AddPropertyFor methods
 * register getter/setter properties that translate between a stored column string and LookupValue
 * entries from Lookups.
 */
namespace telviRo.Application.Controllers
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Windows.Input;
    using System.Xml.Linq;

    using telviRo.Application.ViewModels;
    using telviRo.Data.Repositories;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Dynamic.Models;
    using telviRo.Framework.Dynamic.Views;

    public abstract partial class DynamicChartController<T, TView> : Controller
        where T : BaseViewModel<TView>
        where TView : IView
    {
        /// <summary>
        /// Adds to a table of the view model a property whose value is the list of lookup entries
        /// named by codes stored in one column. Writing the property stores the codes joined by
        /// StringDeclarations.StringDelimiter.
        /// </summary>
        protected void AddPropertyForMultipleSelection(
            DynamicModelBase tables, 
            string tableName, 
            string propertyName, 
            string lookupType, 
            string lookupForProperty)
        {
            // Both names are upper-cased before any lookup, so the table property and the Lookups
            // key are matched in upper case whatever casing the caller passes; propertyName and
            // lookupForProperty are used as given.
            tableName = tableName.ToUpper();

            lookupType = lookupType.ToUpper();

            // does the propert exists at the table level?
            if (
                tables.Properties.Where(p => p.Name == tableName).Count() == 0
            )
            {
                // When the tables model has no property for this table, the method returns without
                // adding anything.
                return;
            }

            DynamicModel table = tables.GetValue<DynamicModel>(tableName);

            if (table == null)
            {
                // A table property that exists but holds null is also skipped.
                return;
            }

            // does the property already exist?
            if (
            table.Properties.Where(p => p.Name == propertyName).Count() > 0
            )
            {
                // A second registration with the same property name is ignored, so the first
                // getter and setter stay in place.
                return;
            }

            table.Property(
                propertyName,
                    typeof(IEnumerable),
                    () =>
                        {
                            // The getter reads through Tables on every call rather than using the
                            // captured table, so it always reflects the column's current stored
                            // value; an empty value gives an empty list.
                            string s = Tables[tableName].Value<object>(lookupForProperty).ToSafeString();

                            if (string.IsNullOrEmpty(s))
                            {
                                return new List<LookupValue>();
                            }

                            // The value is split on the standard delimiter first.
                            string[] splitted =
                                s.Split(
                                    new[] { StringDeclarations.StringDelimiter },
                                    StringSplitOptions.RemoveEmptyEntries);

                            // If the value contains a comma, that split is discarded and commas
                            // are used instead: "A, B" becomes "A" and " B", which are trimmed
                            // below.
                            if (s.Contains(","))
                            {
                                splitted = s.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                            }

                            // Each code is matched against the entries of Lookups[lookupType] with
                            // Compare, and codes with no matching entry are dropped. The array
                            // follows the stored order and can be shorter than the number of
                            // codes.
                            return
                                splitted.Select(v => v.Trim())
                                    .Select(
                                        v =>
                                        Lookups[lookupType].FirstOrDefault(
                                            l => (l as LookupValue).Value.Compare(v))).Where(l => l != null).ToArray();
                        }, 
                    s =>
                        {
                            // The setter joins the Value of each selected entry with
                            // StringDelimiter, skipping null values, and a null selection stores
                            // an empty string. Reads accept commas, but writes always use the
                            // delimiter.
                            Tables[tableName][lookupForProperty] = s != null
                                                                         ? (s as IEnumerable).Cast
                                                                               <LookupValue>()
                                                                               .Select(l => l.Value)
                                                                               .Where(v => v != null)
                                                                               .Select(v => v.ToString())
                                                                               .Join(
                                                                                   StringDeclarations
                                                                                       .StringDelimiter)
                                                                         : string.Empty;
                        });
        }

        /// <summary>
        /// Adds to a table of the view model a property that shows the stored code of a column as
        /// its lookup entry, for a combo box: reads give the entry whose Value matches the column,
        /// writes store the entry's Value, or null when the selection is cleared.
        /// </summary>
        protected void AddPropertyForComboBox(
            DynamicModelBase tables,
            string tableName,
            string propertyName,
            string lookupType,
            string lookupForProperty)
        {
            // The same upper-casing as in the multiple-selection method applies here: only the
            // table name and the lookup key are changed.
            tableName = tableName.ToUpper();

            lookupType = lookupType.ToUpper();

            if (tables.Properties.Where(p => p.Name == tableName).Count() == 0)
            {
                return;
            }

            DynamicModel table = tables.GetValue<DynamicModel>(tableName);

            // A missing table value or an already registered property name both end the method
            // without change.
            if (table == null || table.Properties.Where(p => p.Name == propertyName).Count() > 0)
            {
                return;
            }

            // The getter returns null when lookupType has no lookup list or when no entry's Value
            // compares equal to the stored column value.
            table.Property(
                propertyName,
                typeof(LookupValue),
                () => Lookups.ContainsKey(lookupType) ? Lookups[lookupType].FirstOrDefault(l => (l as LookupValue).Value.Compare(Tables[tableName][lookupForProperty])) : null,
                s =>
                {
                    // Clearing the selection stores null, unlike the multiple-selection setter,
                    // which stores an empty string.
                    Tables[tableName][lookupForProperty] = s != null ? (s as LookupValue).Value : null;
                    // Change notifications are raised for both the lookup property and the raw
                    // column, so bindings to either one refresh.
                    table.RaisePropertyChangedEvent(propertyName);
                    table.RaisePropertyChangedEvent(lookupForProperty);
                });
        }

        /// <summary>
        /// Fills the view model's page groups, extra properties and default value columns, then
        /// rebuilds PageList and the highlight data. The isFullChart flag selects which page-group
        /// collection receives the result.
        /// </summary>
        protected void LoadPagesFromXml(ChartViewModel viewModel, bool isFullChart, LookupValue templateFileName)
        {
            try
            {
                // Without a template in template mode, the view model gets an empty group
                // collection but still goes through the PageList and highlight steps below.
                if (!isFullChart && templateFileName == null)
                {
                    viewModel.TemplatePageGroups = new ObservableCollection<PageGroup>();
                    viewModel.PageGroups = viewModel.TemplatePageGroups;
                }
                else
                {
                    string filePath = string.Empty;
                    if (isFullChart)
                    {
                        // The full chart always reads PageMetadata.xml from the application base
                        // directory.
                        filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PageMetadata.xml");
                    }
                    else
                    {
                        // Templates are read from the Template folder under the base directory,
                        // using the lookup entry's Value as the file name.
                        filePath = Path.Combine(
                            AppDomain.CurrentDomain.BaseDirectory, 
                            "Template", 
                            templateFileName.Value.ToSafeString());
                    }

                    // A missing file or malformed XML throws here, which sends control to the
                    // catch block.
                    XDocument xmlDoc = XDocument.Parse(File.ReadAllText(filePath));
                    // Each PageGroup element is converted eagerly by ToList. GetPageGroup also
                    // records tables in TableDictionary and page ids in PageGroupName, and it
                    // receives the controller's ViewModel as its data source.
                    var pageGroups =
                        xmlDoc.Root.Elements("PageGroup")
                            .Select(pg => GetPageGroup(pg, viewModel.ChangeSectionCommand, ViewModel))
                            .ToList();

                    // SelectMany merges the columns from every ExtraProperties element; a document
                    // with none yields an empty list.
                    viewModel.ExtraProperties =
                        xmlDoc.Root.Elements("ExtraProperties")
                            .SelectMany(pg => GetExtraColumns(pg))
                            .ToList();

                    // Default value columns are merged across all DefaultValueColumns elements in
                    // the same way.
                    viewModel.DefaultValueColumns =
                        xmlDoc.Root.Elements("DefaultValueColumns")
                            .SelectMany(pg => GetDefaultValueColumns(pg))
                            .ToList();

                    // Full-chart and template groups are kept in separate properties, and
                    // PageGroups is pointed at whichever one was just loaded.
                    if (isFullChart)
                    {
                        viewModel.FullChartPageGroups = new ObservableCollection<PageGroup>(pageGroups);
                        viewModel.PageGroups = viewModel.FullChartPageGroups;
                    }
                    else
                    {
                        viewModel.TemplatePageGroups = new ObservableCollection<PageGroup>(pageGroups);
                        viewModel.PageGroups = viewModel.TemplatePageGroups;
                    }
                }

                // PageList is replaced on every load, so pages from an earlier load do not remain.
                this.PageList = new Collection<Page>();

                viewModel.PageGroups.ForEach(pageGroup => PageList.AddRange(pageGroup.Pages));

                // This must run after PageGroups is assigned, because it reads the pages from it.
                AddDatahighlightPropertiesInXmlData(viewModel);
            }
            catch (Exception)
            {
                // In template mode, any failure loads TepmlateBuilderErrorFile.xml from the base
                // directory and repeats the same steps. In full-chart mode, the exception is
                // swallowed, and the view model keeps whatever was assigned before the failure. An
                // exception thrown inside this block propagates to the caller.
                if (!isFullChart)
                {
                    XDocument xmlDoc =
                        XDocument.Parse(
                            File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TepmlateBuilderErrorFile.xml")));

                    var pageGroups =
                        xmlDoc.Root.Elements("PageGroup")
                            .Select(pg => GetPageGroup(pg, viewModel.ChangeSectionCommand, ViewModel))
                            .ToList();

                    viewModel.ExtraProperties =
                        xmlDoc.Root.Elements("ExtraProperties")
                            .SelectMany(pg => GetExtraColumns(pg))
                            .ToList();

                    viewModel.DefaultValueColumns =
                        xmlDoc.Root.Elements("DefaultValueColumns")
                            .SelectMany(pg => GetDefaultValueColumns(pg))
                            .ToList();

                    viewModel.TemplatePageGroups = new ObservableCollection<PageGroup>(pageGroups);
                    viewModel.PageGroups = viewModel.TemplatePageGroups;

                    this.PageList = new Collection<Page>();

                    viewModel.PageGroups.ForEach(pageGroup => PageList.AddRange(pageGroup.Pages));

                    AddDatahighlightPropertiesInXmlData(viewModel);
                }
            }
           
        }

        /// <summary>
        /// Adds the datahighlight properties in xml data.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        private static void AddDatahighlightPropertiesInXmlData(ChartViewModel viewModel)
        {
            using (new Tracer("AddDatahighlightPropertiesInXmlData"))
            {
                // The shared control list is replaced at the start of every call, so repeated
                // loads do not accumulate controls.
                FenveVoContext.Current.AllDynamicControls = new Collection<DynamicControlData>();

                viewModel.PageGroups.SelectMany(pg => pg.Pages).ForEach(
                    p =>
                    {
                        // A section's visibility path is copied onto every control in that
                        // section. Sections whose id is not a key in the page's Sections
                        // dictionary are skipped.
                        p.LayoutData.SectionsData.ForEach(
                            sc =>
                            {
                                if (!string.IsNullOrEmpty(sc.SectionVisibleCollapsedPath) &&
                                    p.Sections.ContainsKey(sc.SectionId))
                                {
                                    (p.Sections[sc.SectionId] as SectionControl).Controls.ForEach(c => c.SectionVisibilityPath = sc.SectionVisibleCollapsedPath);
                                }
                            });
                    });

                // Each control in every section of every page is checked against the validation
                // rules.
                viewModel.PageGroups.SelectMany(
                pg => pg.Pages).SelectMany(p => p.Sections.Values).Cast<SectionControl>().SelectMany(c => c.Controls).ForEach(
                    d =>
                        {
                            string columnName = d.ColumnName.ToSafeString().Trim();
                            string tableName = d.TableName.ToSafeString().Trim();

                            // When the control has no table or column name, both are taken from
                            // DataSourcePath if it has exactly three dot-separated parts. For
                            // example, "X.ORDERS.STATUS" gives table ORDERS and column STATUS; any
                            // other number of parts leaves the names empty.
                            if (string.IsNullOrEmpty(tableName) || string.IsNullOrEmpty(columnName))
                            {
                                if (!string.IsNullOrEmpty(d.DataSourcePath))
                                {
                                    var strings = d.DataSourcePath.Split(".".ToCharArray());

                                    if (strings != null && strings.Length == 3)
                                    {
                                        tableName = strings[1].ToSafeString().Trim();
                                        columnName = strings[2].ToSafeString().Trim();
                                    }
                                }
                            }

                            // A multiple-selection control needs a matching table definition in
                            // the page groups, compared case-sensitively on TableName and Field
                            // without upper-casing.
                            if (d.DynamicControlDataType == ControlType.MultipleSelectionTextBox)
                            {
                                var dynamicTable =
                                    viewModel.PageGroups.SelectMany(pg => pg.Tables)
                                        .FirstOrDefault(t => t.TableName == tableName && t.Field == columnName);

                                if (dynamicTable != null)
                                {
                                    var validationRuleModels = new List<DataValidationRuleModel>();

                                    columnName = dynamicTable.Field;

                                    tableName = dynamicTable.TableName;

                                    FenveVoContext.Current.ValidationRules.ForEach(
                                        y =>
                                            {
                                                // Rules are matched on the exact table and column
                                                // names, again without upper-casing.
                                                if (y.TableName == tableName && y.Column == columnName)
                                                {
                                                    int ruleNumber = 1;
                                                    bool hasActiveRules = false;

                                                    // Properties named Rule1, Rule2 and so on are probed
                                                    // by reflection until one does not exist. A rule
                                                    // model counts only if at least one of them has a
                                                    // non-empty value: with Rule1 "" and Rule2 "x" and
                                                    // no Rule3, the loop runs twice and the model is
                                                    // active.
                                                    while (y.GetType().GetProperty("Rule" + ruleNumber) != null)
                                                    {
                                                        string rule =
                                                            y.GetType().GetProperty("Rule" + ruleNumber).GetValue(y, null).DBToSafeString();

                                                        if (!string.IsNullOrEmpty(rule))
                                                        {
                                                            hasActiveRules = true;
                                                        }

                                                        ruleNumber++;
                                                    }

                                                    if (hasActiveRules)
                                                    {
                                                        validationRuleModels.Add(y);
                                                    }
                                                }
                                            });

                                    if (validationRuleModels.Count > 0)
                                    {
                                        // The path lists each rule as "Properties.<RuleId>",
                                        // comma-separated; rules 7 and 9 give
                                        // "Properties.7,Properties.9". Only controls that get a
                                        // path are added to AllDynamicControls.
                                        d.HighlightPropertyPath =
                                            validationRuleModels.Select(
                                                r => string.Format(
                                                    "{0}.{1}", 
                                                    "Properties", 
                                                    r.RuleId)).Join(",");

                                        FenveVoContext.Current.AllDynamicControls.Add(d);
                                    }
                                }
                            }
                            else
                            {
                                // Other controls compare upper-cased names, and they take every
                                // matching rule whether or not its Rule properties hold values.
                                var validationRule =
                                    FenveVoContext.Current.ValidationRules.Where(
                                        r =>
                                        r.TableName == tableName.ToSafeString().ToUpper()
                                        && r.Column == columnName.ToSafeString().ToUpper());

                                if (validationRule != null && validationRule.Count() > 0)
                                {
                                    d.HighlightPropertyPath =
                                        validationRule.Select(
                                            r => string.Format(
                                                "{0}.{1}", 
                                                "Properties", 
                                                r.RuleId)).Join(",");

                                    FenveVoContext.Current.AllDynamicControls.Add(d);
                                }
                            }
                        });

                // The page roll-up reads the HighlightPropertyPath values set above, so it has to
                // run last.
                AddDataHighlightPropertiesInPage(viewModel);
            }
        }

        /// <summary>
        /// Adds the data highlight properties in page.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        private static void AddDataHighlightPropertiesInPage(ChartViewModel viewModel)
        {
            // Recomputes HighlightProperties for every page from its controls and from the static
            // screen rules.
            viewModel.PageGroups.SelectMany(pg => pg.Pages).ForEach(
                p =>
                    {
                        // Control paths are joined and the "Properties." prefix is removed:
                        // "Properties.7,Properties.9" becomes "7,9". A page whose controls have no
                        // paths gets an empty string.
                        p.HighlightProperties =
                            p.Sections.Values.Cast<SectionControl>().SelectMany(s => s.Controls).Where(
                                c =>
                                !string.IsNullOrEmpty(c.HighlightPropertyPath)).Select(g => g.HighlightPropertyPath).Join(
                                ",").Replace("Properties.", string.Empty);

                        // Static screen rules apply to a page when their Value equals the result
                        // of PageId.GetDouble(); the strings in each matching rule's Key are
                        // flattened and stripped the same way.
                        if (FenveVoContext.Current.StaticScreenRulesCollections.Where(
                            r => r.Value.Equals(p.PageId.GetDouble())).Count() > 0
                        )
                        {
                            if (string.IsNullOrEmpty(p.HighlightProperties))
                            {
                                p.HighlightProperties =
                                    FenveVoContext.Current.StaticScreenRulesCollections.Where(
                                        r => r.Value.Equals(p.PageId.GetDouble())).SelectMany(
                                            k => k.Key).Select(g => g).Join(",").Replace("Properties.", string.Empty);
                            }
                            else
                            {
                                // When the page already has highlight properties, the static rule
                                // ids are appended after a comma; otherwise they replace the empty
                                // value.
                                p.HighlightProperties = String.Format("{0},{1}",p.HighlightProperties,FenveVoContext.Current.StaticScreenRulesCollections.Where(
                                            r => r.Value.Equals(p.PageId.GetDouble())).SelectMany(
                                            k => k.Key).Select(g => g).Join(",").Replace("Properties.", string.Empty));
                            }
                            
                        }
                    });
        }

        /// <summary>
        /// Gets the page group.
        /// </summary>
        /// <param name="pg">The pg.</param>
        /// <param name="changeSectionCommand">The change section command.</param>
        /// <param name="dataSource">The data source.</param>
        /// <returns>Returns the page group for dynamic chart.</returns>
        private PageGroup GetPageGroup(XElement pg, ICommand changeSectionCommand, object dataSource)
        {
            // A missing Name attribute makes Attribute return null, so reading its Value throws.
            // Pages are built immediately when the collection is constructed, which runs GetPage
            // for each Page element.
            var pageGroup = new PageGroup
            {
                DisplayName = pg.Attribute("Name").Value,
                IsVisible = true,
                Tables = new ObservableCollection<DynamicTableDefinition>(),
                PageGroupId = GetAttributeValue(pg, "PageGroupId"),
                Pages = new ObservableCollection<Page>(pg.Elements("Page").Select(p => GetPage(pg, p, changeSectionCommand, dataSource)))
            };

            // The group's tables are the concatenation of its pages' tables and may contain
            // duplicates.
            pageGroup.Pages.ForEach(p => pageGroup.Tables.AddRange(p.Tables));

            // TableDictionary is keyed by PageGroupId and is only added to, never cleared, here.
            // The first table creates the entry, and the Contains check then skips repeats, so
            // tables A, A, B end up as [A, B].
            pageGroup.Tables.ForEach(t =>
                {
                    if (!this.TableDictionary.ContainsKey(pageGroup.PageGroupId))
                    {
                        this.TableDictionary.Add(
                            pageGroup.PageGroupId, new ObservableCollection<DynamicTableDefinition> { t });
                    }

                    if (this.TableDictionary[pageGroup.PageGroupId].Count == 0
                        || !this.TableDictionary[pageGroup.PageGroupId].Contains(t))
                    {
                        this.TableDictionary[pageGroup.PageGroupId].Add(t);
                    }
                });

            // Each page id is mapped to its group id; a page id that appears again in a later
            // group overwrites the earlier mapping.
            pageGroup.Pages.ForEach(p => this.PageGroupName[p.PageId] = pageGroup.PageGroupId);

            return pageGroup;
        }

        /// <summary>
        /// Gets the page.
        /// </summary>
        /// <param name="pg">The pg.</param>
        /// <param name="p">The p.</param>
        /// <param name="changeSectionCommand">The change section command.</param>
        /// <param name="dataSource">The data source.</param>
        /// <returns>Returns the page for dynamic chart.</returns>
        private Page GetPage(XElement pg, XElement p, ICommand changeSectionCommand, object dataSource)
        {
            try
            {
                // IsDynamic is false when the attribute is absent, and bool.Parse throws on text
                // that is not a boolean. The breadcrumb reads "Group > Page", and page tables come
                // from GetTables with true.
                var page = new Page
                {
                    IsDynamic = p.Attribute("IsDynamic") != null && bool.Parse(p.Attribute("IsDynamic").Value),
                    BreadcrumbText = pg.Attribute("Name").Value + " > " + p.Attribute("Name").Value,
                    DisplayName = p.Attribute("Name").Value,
                    ChangeSectionCommand = changeSectionCommand,
                    LayoutData = GetLayoutData(p, dataSource),
                    Sections = GetSections(p, dataSource),
                    IsEnabled = true,
                    VisibleCollapsedPropertyPath = GetAttributeValue(p, "VisibleCollapsedPropertyPath"),
                    PageGroupId = GetAttributeValue(pg, "PageGroupId"),
                    PageId = GetAttributeValue(p, "PageId"),
                    Tables = GetTables(p, true)
                };
                return page;
            }
            catch (Exception)
            {
                // The exception is rethrown unchanged with its stack, and LoadPagesFromXml's catch
                // block handles it.
                throw;
            }
        }

        /// <summary>
        /// Sorts the control ordinal.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>Returns an Int value after comparing.</returns>
        private static int SortControlOrdinal(DynamicControlData x, DynamicControlData y)
        {
            // Comparison-style ordering by Ordinal, ascending: it returns 1, -1 or 0 as x's
            // ordinal is greater than, less than or equal to y's.
            if (x.Ordinal > y.Ordinal)
            {
                return 1;
            }

            if (x.Ordinal < y.Ordinal)
            {
                return -1;
            }

            return 0;
        }
    }
}
