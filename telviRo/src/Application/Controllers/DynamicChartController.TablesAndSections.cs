/*
 * Turns an XML page definition into the objects the dynamic chart controller works with: table
 * definitions, extra columns with their criteria, default-value columns, and sections of ordered
 * controls. GetLayoutData visits each top-level Section, and GetSections reads that section's own
 * nested Layout/Sections/Section elements. For each nested section, GetDynamicControls
 * concatenates the lists from per-type builders, which pick Control elements by their Type
 * attribute. Attributes read through GetAttributeValue are optional and become empty strings when
 * missing, while those read directly with Attribute(...).Value are required and throw
 * NullReferenceException when absent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using telviRo.Data.Repositories;
using telviRo.Framework;
using telviRo.Application.ViewModels;
using telviRo.Framework.Dynamic.Views;
namespace telviRo.Application.Controllers
{
    #region DynamicChartController

     public abstract partial class DynamicChartController<T, TView> : Controller where T : BaseViewModel<TView>
        where TView : IView
    {
        /// <summary>
        /// Get all of the tables.
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        private static ObservableCollection<DynamicTableDefinition> GetTables(XElement t, Boolean isPage)
        {
            // A Table element with no Name attribute throws in the Where filter, because Attribute
            // returns null, and one with an empty Name is skipped.
            ObservableCollection<DynamicTableDefinition> tables = new ObservableCollection<DynamicTableDefinition>();
            // AliasName falls back to Name, and HasMultipleRowsForCriteria is false when absent,
            // though bool.Parse throws FormatException on any value other than true or false in
            // any case. FilterCriteria keys are upper-cased, so <TableColumn Name="status"
            // Value="A"/> becomes "STATUS" mapped to "A", and two columns differing only in case
            // make ToDictionary throw ArgumentException. PageName comes from the Table's
            // grandparent, which is t itself (Table, then Tables, then t), and is empty when t has
            // no Name.
            t.Elements("Tables").Elements("Table").Where(x => !String.IsNullOrEmpty(x.Attribute("Name").Value)).
                Select(s => new DynamicTableDefinition
                {
                    AliasName = s.Attribute("AliasName") == null ? s.Attribute("Name").Value : s.Attribute("AliasName").Value,
                    TableName = s.Attribute("Name").Value,
                    HasMultipleRowsForCriteria = s.Attribute("HasMultipleRowsForCriteria") != null && bool.Parse(s.Attribute("HasMultipleRowsForCriteria").Value),
                    Lookup = s.Attribute("Lookup") != null ? s.Attribute("Lookup").Value : null,
                    ValueProperty = s.Attribute("ValueProperty") != null ? s.Attribute("ValueProperty").Value : null,
                    TextProperty = s.Attribute("TextProperty") != null ? s.Attribute("TextProperty").Value : null,
                    Field = s.Attribute("Field") != null ? s.Attribute("Field").Value : null,
                    FilterCriteria = s.Elements("TableColumns").Elements("TableColumn").ToDictionary(c => c.Attribute("Name").Value.ToUpper(), k => (object)k.Attribute("Value").Value),
                    PageName = GetAttributeValue(s.Parent.Parent,"Name")
                }).ToList().ForEach(r => tables.Add(r));

            // When t has no Tables/Table elements, the collection is returned empty rather than
            // null.
            return tables;
        }

       

        /// <summary>
        /// Gets all the extra columns that are to be retrieven from the database.
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        private static IEnumerable<ExtraProperty> GetExtraColumns(XElement source)
        {
            // Only direct ExtraProperty children count, and the Name attribute is required by the
            // filter. Names are upper-cased, so lookups against them must use upper case. ToList
            // makes GetCriteriaColumns run once per property here instead of on each enumeration.
            return source.Elements("ExtraProperty").Where(x => !String.IsNullOrEmpty(x.Attribute("Name").Value)).
                Select(s => new ExtraProperty
                {
                    Name = GetAttributeValue(s, "Name").ToUpper(),
                    DefaultValue = GetAttributeValue(s, "DefaultValue"),
                    PropertyDataType = GetAttributeValue(s, "PropertyDataType"),
                    CriteriaColumns = GetCriteriaColumns(s),
                    PropertyTableName = GetAttributeValue(s, "PropertyTableName"),
                    PropertyColumnName = GetAttributeValue(s, "PropertyColumnName")
                }).ToList();
        }

        /// <summary>
        /// Gets all of the criteria for the extra columns.
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        private static IEnumerable<CriteriaColumn> GetCriteriaColumns(XElement source)
        {
            // TableName and ColumnName are upper-cased while CriteriaValue, ComparisonOperator and
            // the rest keep their written case. A CriteriaColumn without a TableName attribute
            // throws in the filter, and one with an empty TableName is skipped.
            return source.Elements("CriteriaColumns").Elements("CriteriaColumn").Where(x => !String.IsNullOrEmpty(x.Attribute("TableName").Value)).
                Select(s => new CriteriaColumn
                {
                    TableName = GetAttributeValue(s, "TableName").ToUpper(),
                    ColumnName = GetAttributeValue(s, "ColumnName").ToUpper(),
                    CriteriaValue = GetAttributeValue(s, "CriteriaValue"),
                    ComparisonOperator = GetAttributeValue(s, "ComparisonOperator"),
                    CriteriaTypeWithOther = GetAttributeValue(s, "CriteriaTypeWithOther"),
                    SpecialCondition = GetAttributeValue(s, "SpecialCondition"),
                    SpecialParameter = GetAttributeValue(s, "SpecialParameter"),
                    RelatedPageId = GetAttributeValue(s, "RelatedPageId")
                }).ToList();
        }

        /// <summary>
        /// Gets the default value that is to be inserted into a dynamic table/column
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        private static IEnumerable<DefaultValueColumn> GetDefaultValueColumns( XElement source)
        {
            // TableName is required as in the other readers, and IsDependTableColumn is parsed the
            // same way as HasMultipleRowsForCriteria. Besides the table and column names,
            // DependBlankConditionalValue and DefaultValueStyle are upper-cased too, but
            // DefaultValue is kept as written. Missing optional attributes give "", which stays ""
            // after ToUpper.
            return source.Elements("DefaultValueColumn").Where(x => !String.IsNullOrEmpty(x.Attribute("TableName").Value)).
                Select(s => new DefaultValueColumn
                {
                    TableName = GetAttributeValue(s, "TableName").ToUpper(),
                    ColumnName = GetAttributeValue(s, "ColumnName").ToUpper(),
                    IsDependTableColumn = s.Attribute("IsDependTableColumn") != null && bool.Parse(s.Attribute("IsDependTableColumn").Value),
                    DefaultValue = GetAttributeValue(s, "DefaultValue"),
                    DependTableName = GetAttributeValue(s, "DependTableName").ToUpper(),
                    DependColumnName = GetAttributeValue(s, "DependColumnName").ToUpper(),
                    DependBlankConditionalValue = GetAttributeValue(s, "DependBlankConditionalValue").ToUpper(),
                    DefaultValueStyle = GetAttributeValue(s, "DefaultValueStyle").ToUpper()
                }).ToList();
        }
      

        /// <summary>
        /// Gets all of the sections and their respective controls.
        /// </summary>
        /// <param name="p"></param>
        /// <param name="dataSource"></param>
        /// <returns></returns>
        private Dictionary<String, Object> GetSections(XElement p, Object dataSource)
        {
            // Keys are section ids; a nested section without a SectionId attribute is stored under
            // the empty string.
            Dictionary<String, Object> dict = new Dictionary<string, object>();
            try
            {
                // Each SectionControl gets its controls from GetDynamicControls, which receives
                // the same dataSource object for every section.
                var list = p.Elements("Layout").Elements("Sections").Elements("Section").
                    Select(s => new SectionControl
                                    {
                                        SectionId = s.Attribute("SectionId") != null  ? s.Attribute("SectionId").Value : String.Empty,
                                        Controls = GetDynamicControls(s, dataSource)
                                    }).ToList();

                // Before adding we need to sort the controls by ordinal.
                list.ForEach(s => s.Controls.Sort(SortControlOrdinal));

                // We will only add those sections that have controls.
                list.Where(s => s.Controls.Count > 0).ToList().ForEach(s => dict.Add(s.SectionId, s));
            }
            catch(Exception) {throw;}
            
            // Two sections with controls and the same SectionId (including two without one) make
            // dict.Add throw ArgumentException. A page whose sections all lack controls yields an
            // empty dictionary.
            return dict;
        }

        /// <summary>
        /// Gets all of the dynamic controls that on a particular section,
        /// </summary>
        /// <param name="s"></param>
        /// <param name="dataSource"></param>
        /// <returns></returns>
        private List<DynamicControlData> GetDynamicControls(XElement s,Object dataSource)
        {
            // The list returned by GetTextBoxControl is the one the other builders' results are
            // appended to and returned. Before sorting, controls are therefore grouped by builder
            // in the order of these calls.
            var list = GetTextBoxControl(s, dataSource);

            var textboxlabelList = GetTextboxLabelControl(s, dataSource);

            list.AddRange(textboxlabelList);

            var comboboxList = GetComboBoxControl(s, dataSource);

            list.AddRange(comboboxList);

            var listboxList = GetListBoxControl(s, dataSource);

            list.AddRange(listboxList);

            var unitList = GetUnitControl(s, dataSource);

            list.AddRange(unitList);

            // GetDividerControl and, below, GetSpaceControl take no data source, so their controls
            // are not bound to data.
            var dividerList = GetDividerControl(s);

            list.AddRange(dividerList);

            var textblockList = GetTextBlockControl(s, dataSource);

            list.AddRange(textblockList);

            var checkboxList = GetCheckBox(s, dataSource);

            list.AddRange(checkboxList);

            var radioList = GetRadioButton(s, dataSource);

            list.AddRange(radioList);

            var buttonControl = GetButtonControl(s, dataSource);

            list.AddRange(buttonControl);

            var commandbuttonControl = GetCommandButtonControl(s, dataSource);

            list.AddRange(commandbuttonControl);

            var actionbuttonControl = GetActionButtonControl(s, dataSource);

            list.AddRange(actionbuttonControl);

            var spaceControl = GetSpaceControl(s);
            list.AddRange(spaceControl);

            var compositeControls = GetCompositeControls(s, dataSource);

            list.AddRange(compositeControls);

            var multiSelectTextBoxControls = GetMultiSelectTextBoxControls(s, dataSource);
            list.AddRange(multiSelectTextBoxControls);


            var dateTimeControls = GetDateTime(s, dataSource);
            list.AddRange(dateTimeControls);


            var autoCompleteatbControl = GetAutoCompleteComboboxControl(s, dataSource);

            list.AddRange(autoCompleteatbControl);



            var multiSelectGridboxControls = GetMultiSelectGridBoxControls(s, dataSource);

            list.AddRange(multiSelectGridboxControls);

            var pertinentButtonControl = GetPertinentGridButtonControls(s, dataSource);

            list.AddRange(pertinentButtonControl);

            var singleSelectControl = GetPertinentSingleSelectControl(s, dataSource);
            list.AddRange(singleSelectControl);
            
            // GetSections sorts this list by ordinal afterwards. List<T>.Sort is not stable, so
            // controls with equal ordinals may not keep this builder order.
            return list;
        }

        /// <summary>
        /// Gets all space controls that are part of a dynamic section.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        private static List<DynamicControlData> GetSpaceControl(XElement s)
        {
            // Type is compared after ToLower, so "Space" or "SPACE" also match. Any Control
            // without a Type attribute throws here, since the filter reads Type on every Control.
            // LabelLocation, Label, ControlStyle and Ordinal are required, and int.Parse and
            // Convert.ToInt32 both throw FormatException on text such as "first". Ordinal="3"
            // becomes 3 for sorting.
            return s.Elements("Controls").Elements("Control").Where(c => c.Attribute("Type").Value.ToLower() == "space").
                   Select(c => new DynamicControlData()
                   {
                       InternalLabelLocation = int.Parse(c.Attribute("LabelLocation").Value),
                       Label = c.Attribute("Label").Value,
                       LabelType = GetLabeType(c.Attribute("LabelType")),
                       DynamicControlDataType = ControlType.Space,
                       ControlStyle = c.Attribute("ControlStyle").Value,
                       Ordinal = Convert.ToInt32(c.Attribute("Ordinal").Value)

                   }).ToList();
        }

        /// <summary>
        /// Gets all the composite controls that are part of dynamic control.
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        private static List<DynamicControlData> GetCompositeControls(XElement s,Object dataSource)
        {
            // Composite controls require Column, Label, LabelLocation and Ordinal, while Table is
            // optional here. Missing optional attributes give empty TableName, UnitColumn and
            // similar values. DataSource refers to the shared object passed in, so every control
            // built from one call points to the same instance.
            return s.Elements("Controls").Elements("Control").Where(c => c.Attribute("Type").Value.ToLower() == "compositecontrol").
                Select(c => new DynamicControlData()
                               {
                                   InternalLabelLocation = int.Parse(c.Attribute("LabelLocation").Value),
                                   Label = c.Attribute("Label").Value,
                                   LabelType = GetLabeType(c.Attribute("LabelType")),
                                   DynamicControlDataType = ControlType.CompositeControl,
                                   ControlStyle = GetAttributeValue(c, "ControlStyle"),
                                   ButtonLabelStyle = GetAttributeValue(c,"ButtonLabelStyle"),
                                   Ordinal = Convert.ToInt32(c.Attribute("Ordinal").Value),
                                   FieldLength = GetAttributeValue(c, "FieldLength"),
                                   ValidationType = GetAttributeValue(c, "ValidationType"),
                                   MaxValue = GetAttributeValue(c, "MaxValue"),
                                   MinValue = GetAttributeValue(c, "MinValue"),
                                   TableName = GetAttributeValue(c, "Table"),
                                   DataSource = dataSource,
                                   ColumnName = c.Attribute("Column").Value,
                                   ColumnLabel = GetAttributeValue(c, "ColumnLabel"),
                                   UnitColumn = GetAttributeValue(c, "UnitColumn"),
                                   UnitColumnLabel = GetAttributeValue(c, "UnitColumnLabel"),
                                   ControlWidth = GetAttributeValue(c, "ControlWidth"),
                                   LabelTextBinding = GetAttributeValue(c, "LabelTextBinding"),
                                   VisibleCollapsedPropertyPath = GetAttributeValue(c,"VisibleCollapsedPropertyPath")
                               }).ToList();
        }

        /// <summary>
        /// Gets all of the datetime controls that are part of a dynamic control
        /// </summary>
        /// <param name="s"></param>
        /// <param name="dataSource"></param>
        /// <returns></returns>
        private static List<DynamicControlData> GetDateTime(XElement s, Object dataSource)
        {
            // DataSourcePath joins the prefix "Tables." with the table and column, so
            // Table="Vitals" Column="Taken" gives "Tables.Vitals.Taken". Table, Column and
            // ButtonContent must be present, unlike the composite builder, where Table is
            // optional. DefaultValue and the visibility, enable and highlight paths stay empty
            // when absent.
            return s.Elements("Controls").Elements("Control").
                Where(c => c.Attribute("Type").Value.ToLower() == "datetime").
                Select(c => new DynamicControlData
                {
                    InternalLabelLocation = int.Parse(c.Attribute("LabelLocation").Value),
                    DataSourcePath = "Tables." + c.Attribute("Table").Value + "." + c.Attribute("Column").Value,
                    DataSource = dataSource,
                    TableName = c.Attribute("Table").Value,
                    ColumnName = c.Attribute("Column").Value,
                    ButtonContent = c.Attribute("ButtonContent").Value,
                    DynamicControlDataType = ControlType.DateTime,
                    Ordinal = Convert.ToInt32(c.Attribute("Ordinal").Value),
                    VisibleCollapsedPath = GetAttributeValue(c, "VisibleCollapsedPath"),
                    EnableDisablePath = GetAttributeValue(c, "EnableDisablePath"),
                    VisibleCollapsedPropertyPath = GetAttributeValue(c, "VisibleCollapsedPropertyPath"),
                    HighlightPropertyPath = GetAttributeValue(c, "HighlightPropertyPath"),
                    DefaultValue = GetAttributeValue(c, "DefaultValue")
                }).ToList();
        }

        /// <summary>
        /// Gets the value of an optional attribute; a missing attribute gives an empty string.
        /// </summary>
        /// <param name="e">The element.</param>
        /// <param name="attributeName">The attribute name.</param>
        /// <returns>The attribute value, or an empty string.</returns>
        private static string GetAttributeValue(XElement e, string attributeName)
        {
            // A null element gives an empty string as well, so callers such as GetTables can pass
            // a parent that may not exist.
            return e != null && e.Attribute(attributeName) != null ? e.Attribute(attributeName).Value : string.Empty;
        }

        /// <summary>
        /// Gets the kind of a control's label: a Button when the attribute says so, else a Label.
        /// </summary>
        /// <param name="labelType">The LabelType attribute, if any.</param>
        /// <returns>The label type.</returns>
        private static LabelType GetLabeType(XAttribute labelType)
        {
            LabelType type;
            // The parse ignores case and falls back to LabelType.Label when the attribute is
            // missing or names no member. Enum.TryParse also accepts numeric text, so "7" parses
            // even if no member has that value.
            return labelType != null && Enum.TryParse(labelType.Value, true, out type) ? type : LabelType.Label;
        }

        /// <summary>
        /// Gets the layout of a page: for each section of the page, the path that shows or
        /// collapses it and the sections laid out inside it.
        /// </summary>
        /// <param name="p">The page element.</param>
        /// <param name="dataSource">The data source of the controls.</param>
        /// <returns>The layout data.</returns>
        private LayoutData GetLayoutData(XElement p, Object dataSource)
        {
            var layoutData = new LayoutData();
            // Every top-level Section adds one SectionData, even when its nested sections hold no
            // controls. Its Sections comes from GetSections on that section, so controls are read
            // from Section/Layout/Sections/Section, one level below.
            p.Elements("Layout").Elements("Sections").Elements("Section").ForEach(s => layoutData.SectionsData.Add(new SectionData
            {
                SectionId = GetAttributeValue(s, "SectionId"),
                SectionVisibleCollapsedPath = GetAttributeValue(s, "SectionVisibleCollapsedPath"),
                Sections = GetSections(s, dataSource)
            }));
            // A page without Layout/Sections/Section elements returns a LayoutData with no
            // sections added.
            return layoutData;
        }
    }

    #endregion

}
