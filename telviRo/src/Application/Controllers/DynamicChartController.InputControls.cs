/*
 * Builds lists of DynamicControlData descriptors from an XML section element, with one private
 * static helper per control kind. Each helper walks every "Controls" child of the section and
 * every "Control" beneath it. It keeps the controls whose Type attribute, lowercased, equals one
 * fixed name, and copies their attributes into a new descriptor tagged with the matching
 * ControlType. Data-bound kinds also receive the caller's dataSource object and a binding path of
 * the form "Tables.<Table>.<Column>", with or without a "VALUE" suffix depending on the kind. The
 * helpers share no state and can be called in any order.
 */
#region Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using telviRo.Data.Repositories;
using telviRo.Framework;
using telviRo.Framework.Dynamic.Views;
using telviRo.Application.ViewModels;

#endregion

namespace telviRo.Application.Controllers
{
    public abstract partial class DynamicChartController<T, TView> : Controller
        where T : BaseViewModel<TView>
        where TView : IView
    {
        #region Utility Functions

        /// <summary>
        /// Collects divider controls, which carry only a label, style, ordering and visibility
        /// settings. No data source or binding path is set, so the method takes no dataSource.
        /// </summary>
        private static List<DynamicControlData> GetDividerControl(XElement s)
        {
            // This query shape is shared by every helper here: a section may hold several
            // "Controls" groups, and results follow document order across them. The Type test
            // calls .Value directly, so any Control element in these groups without a Type
            // attribute throws NullReferenceException, even one meant for another helper.
            var dividers = from cs in s.Elements("Controls")
                           from c in cs.Elements("Control")
                           where c.Attribute("Type").Value.ToLower() == "divider"
                           select new DynamicControlData
                           {
                               
                               // Attributes read with .Value (LabelLocation, Label, ControlStyle,
                               // Ordinal) must be present or the query throws. int.Parse and
                               // Convert.ToInt32 throw FormatException on non-numeric text such as
                               // "2a". GetLabeType receives the XAttribute itself, which is null
                               // when LabelType is absent.
                               InternalLabelLocation = int.Parse(c.Attribute("LabelLocation").Value),
                               Label = c.Attribute("Label").Value,
                               LabelType = GetLabeType(c.Attribute("LabelType")),
                               DynamicControlDataType = ControlType.Divider,
                               ControlStyle = c.Attribute("ControlStyle").Value,
                               Ordinal = Convert.ToInt32(c.Attribute("Ordinal").Value),
                               VisibleCollapsedPath = GetAttributeValue(s, "VisibleCollapsedPath"),
                               VisibleCollapsedPropertyPath = GetAttributeValue(c, "VisibleCollapsedPropertyPath"),
                               HighlightPropertyPath = GetAttributeValue(c, "HighlightPropertyPath")
                           };

            // ToList runs the deferred query now, so parse and missing-attribute errors surface
            // inside this call rather than later when the caller enumerates.
            return dividers.ToList();
        }

        /// <summary>
        /// Collects unit controls, which bind two columns of one table: a value column and a
        /// unit-type column, each with its own path. The UnitTypeLookup is kept exactly as written,
        /// not uppercased.
        /// </summary>
        private static List<DynamicControlData> GetUnitControl(XElement s, object dataSource)
        {
            // Uses the same traversal and Type test as the divider query, matching "unitcontrol".
            // A Type of "UnitControl" also matches because the comparison lowercases it.
            var unitControl = from cs in s.Elements("Controls")
                              from c in cs.Elements("Control")
                              where c.Attribute("Type").Value.ToLower() == "unitcontrol"
                              select new DynamicControlData
                              {
                                  // Table, UnitColumn, UnitTypeColumn, UnitTypeLookup,
                                  // ControlStyle and ButtonLabelStyle are required here. Each path
                                  // gets "VALUE" appended straight onto the column name with no
                                  // separator: Table "Vitals", UnitColumn "Temp" and
                                  // UnitTypeColumn "TempUnit" give "Tables.Vitals.TempVALUE" and
                                  // "Tables.Vitals.TempUnitVALUE". ColumnName keeps the bare
                                  // UnitColumn name, and no DataSourcePath is set.
                                  InternalLabelLocation = int.Parse(c.Attribute("LabelLocation").Value),
                                  Label = c.Attribute("Label").Value,
                                  LabelType = GetLabeType(c.Attribute("LabelType")),
                                  DynamicControlDataType = ControlType.UnitControl,
                                  UnitColumnDataSourcePath = "Tables." + c.Attribute("Table").Value + "." + c.Attribute("UnitColumn").Value + "VALUE",
                                  TableName = c.Attribute("Table").Value,
                                  ColumnName = c.Attribute("UnitColumn").Value,
                                  UnitTypeColumnDataSourcePath =
                                      "Tables." + c.Attribute("Table").Value + "." + c.Attribute("UnitTypeColumn").Value + "VALUE",
                                  DataSource = dataSource,
                                  UnitTypeLookup = c.Attribute("UnitTypeLookup").Value,
                                  ControlStyle = c.Attribute("ControlStyle").Value,
                                  ButtonLabelStyle = c.Attribute("ButtonLabelStyle").Value,
                                  Ordinal = Convert.ToInt32(c.Attribute("Ordinal").Value),
                                  VisibleCollapsedPropertyPath = GetAttributeValue(c, "VisibleCollapsedPropertyPath"),
                                  HighlightPropertyPath = GetAttributeValue(c, "HighlightPropertyPath")
                              };

            // Materialized immediately, so each call re-reads the XML and returns a new list of
            // new descriptors.
            return unitControl.ToList();
        }

        /// <summary>
        /// Collects list-box controls bound to one table column with a lookup. Unlike the combo-box
        /// helpers, it requires ControlHeight and reads a DefaultValue.
        /// </summary>
        private static List<DynamicControlData> GetListBoxControl(XElement s, object dataSource)
        {
            // Matches Type "listbox" in any letter case.
            var listBoxes = from cs in s.Elements("Controls")
                            from c in cs.Elements("Control")
                            where c.Attribute("Type").Value.ToLower() == "listbox"
                            select new DynamicControlData
                            {
                                // DataSourcePath appends "VALUE" to the column name, so Table
                                // "Orders" and Column "Status" yield "Tables.Orders.StatusVALUE",
                                // while ColumnName stays "Status". Lookup is uppercased, so
                                // "colors" is stored as "COLORS". Lookup, ControlStyle,
                                // ButtonLabelStyle and ControlHeight are required; ControlWidth
                                // and DefaultValue go through GetAttributeValue.
                                InternalLabelLocation = int.Parse(c.Attribute("LabelLocation").Value),
                                Label = c.Attribute("Label").Value,
                                LabelType = GetLabeType(c.Attribute("LabelType")),
                                DynamicControlDataType = ControlType.ListBox,
                                DataSourcePath = "Tables." + c.Attribute("Table").Value + "." + c.Attribute("Column").Value + "VALUE",
                                DataSource = dataSource,
                                TableName = c.Attribute("Table").Value,
                                ColumnName = c.Attribute("Column").Value,
                                Lookup = c.Attribute("Lookup").Value.ToUpper(),
                                ControlStyle = c.Attribute("ControlStyle").Value,
                                ButtonLabelStyle = c.Attribute("ButtonLabelStyle").Value,
                                ControlHeight = c.Attribute("ControlHeight").Value,
                                Ordinal = Convert.ToInt32(c.Attribute("Ordinal").Value),
                                ControlWidth = GetAttributeValue(c, "ControlWidth"),
                                VisibleCollapsedPropertyPath = GetAttributeValue(c, "VisibleCollapsedPropertyPath"),
                                HighlightPropertyPath = GetAttributeValue(c, "HighlightPropertyPath"),
                                DefaultValue = GetAttributeValue(c, "DefaultValue")
                            };

            // Forces the query so errors from any matching control are raised here.
            return listBoxes.ToList();
        }

        /// <summary>
        /// Collects combo-box controls. The projection is the same as in the pertinent
        /// single-select and autocomplete combo-box helpers below; the three differ only in the
        /// Type string matched and the ControlType assigned. A new attribute therefore usually has
        /// to be added to all three.
        /// </summary>
        private static List<DynamicControlData> GetComboBoxControl(XElement s, object dataSource)
        {
            // Matches Type "combobox" in any letter case. "autocompletecombobox" is a different
            // string and is not picked up here.
            var comboBoxes = from cs in s.Elements("Controls")
                             from c in cs.Elements("Control")
                             where c.Attribute("Type").Value.ToLower() == "combobox"
                             select new DynamicControlData
                             {
                                 // Uses the same "VALUE"-suffixed path and uppercased Lookup as
                                 // the list box, without ControlHeight or DefaultValue but with
                                 // the enable, visibility and selection path attributes.
                                 // IsEditable is false when the attribute is absent. When it is
                                 // present, bool.Parse accepts "true" or "False" in any case and
                                 // throws FormatException on values such as "1" or "yes".
                                 InternalLabelLocation = int.Parse(c.Attribute("LabelLocation").Value),
                                 Label = c.Attribute("Label").Value,
                                 LabelType = GetLabeType(c.Attribute("LabelType")),
                                 DynamicControlDataType = ControlType.ComboBox,
                                 DataSourcePath = "Tables." + c.Attribute("Table").Value + "." + c.Attribute("Column").Value + "VALUE",
                                 DataSource = dataSource,
                                 TableName = c.Attribute("Table").Value,
                                 ColumnName = c.Attribute("Column").Value,
                                 Lookup = c.Attribute("Lookup").Value.ToUpper(),
                                 ControlStyle = c.Attribute("ControlStyle").Value,
                                 ButtonLabelStyle = c.Attribute("ButtonLabelStyle").Value,
                                 Ordinal = Convert.ToInt32(c.Attribute("Ordinal").Value),
                                 EnableDisablePath = GetAttributeValue(c, "EnableDisablePath"),
                                 VisibleCollapsedPath = GetAttributeValue(c, "VisibleCollapsedPath"),
                                 CompleteControlSelectedPath = GetAttributeValue(c, "CompleteControlSelectedPath"),
                                 ControlWidth = GetAttributeValue(c, "ControlWidth"),
                                 //This is in here to match the textbox control version of this function, used for the dropdown list
                                 //underneath the combobox and advanced dropdown
                                 CompleteControlVisibleCollapsedPath = GetAttributeValue(c, "CompleteControlVisibleCollapsedPath"),
                                 VisibleValue = GetAttributeValue(c, "VisibleValue"),
                                 VisibleCollapsedPropertyPath = GetAttributeValue(c, "VisibleCollapsedPropertyPath"),
                                 HighlightPropertyPath = GetAttributeValue(c, "HighlightPropertyPath"),
                                 IsEditable = c.Attribute("IsEditable") != null && bool.Parse(c.Attribute("IsEditable").Value)
                             };

            // Materializes the matching combo boxes in document order.
            return comboBoxes.ToList();
        }

        /// <summary>
        /// Collects controls whose Type is "pertinentsingleselect", described with the combo-box
        /// attribute set but tagged ControlType.PertinentSingleSelect.
        /// </summary>
        private static List<DynamicControlData> GetPertinentSingleSelectControl(XElement s, object dataSource)
        {
            // Same traversal and Type lowercasing as the other helpers.
            var pertinentsingleselect= from cs in s.Elements("Controls")
                             from c in cs.Elements("Control")
                             where c.Attribute("Type").Value.ToLower() == "pertinentsingleselect"
                             select new DynamicControlData
                             {
                                 // Required and optional attributes match GetComboBoxControl one
                                 // for one, including the absent-means-false rule for IsEditable.
                                 InternalLabelLocation = int.Parse(c.Attribute("LabelLocation").Value),
                                 Label = c.Attribute("Label").Value,
                                 LabelType = GetLabeType(c.Attribute("LabelType")),
                                 DynamicControlDataType = ControlType.PertinentSingleSelect,
                                 DataSourcePath = "Tables." + c.Attribute("Table").Value + "." + c.Attribute("Column").Value + "VALUE",
                                 DataSource = dataSource,
                                 TableName = c.Attribute("Table").Value,
                                 ColumnName = c.Attribute("Column").Value,
                                 Lookup = c.Attribute("Lookup").Value.ToUpper(),
                                 ControlStyle = c.Attribute("ControlStyle").Value,
                                 ButtonLabelStyle = c.Attribute("ButtonLabelStyle").Value,
                                 Ordinal = Convert.ToInt32(c.Attribute("Ordinal").Value),
                                 EnableDisablePath = GetAttributeValue(c, "EnableDisablePath"),
                                 VisibleCollapsedPath = GetAttributeValue(c, "VisibleCollapsedPath"),
                                 CompleteControlSelectedPath = GetAttributeValue(c, "CompleteControlSelectedPath"),
                                 ControlWidth = GetAttributeValue(c, "ControlWidth"),
                                 //This is in here to match the textbox control version of this function, used for the dropdown list
                                 //underneath the combobox and advanced dropdown
                                 CompleteControlVisibleCollapsedPath = GetAttributeValue(c, "CompleteControlVisibleCollapsedPath"),
                                 VisibleValue = GetAttributeValue(c, "VisibleValue"),
                                 VisibleCollapsedPropertyPath = GetAttributeValue(c, "VisibleCollapsedPropertyPath"),
                                 HighlightPropertyPath = GetAttributeValue(c, "HighlightPropertyPath"),
                                 IsEditable = c.Attribute("IsEditable") != null && bool.Parse(c.Attribute("IsEditable").Value)
                             };

            // Returns a new list. A section with no matching controls gives an empty list rather
            // than null.
            return pertinentsingleselect.ToList();
        }

        /// <summary>
        /// Collects controls whose Type is "autocompletecombobox", with the same projection as
        /// GetComboBoxControl but tagged ControlType.AutoCompleteComboBox.
        /// </summary>
        private static List<DynamicControlData> GetAutoCompleteComboboxControl(XElement s, object dataSource)
        {
            // The comparison is exact string equality after lowercasing, so "AutoCompleteComboBox"
            // matches but "autocomplete" does not.
            var comboBoxes = from cs in s.Elements("Controls")
                             from c in cs.Elements("Control")
                             where c.Attribute("Type").Value.ToLower() == "autocompletecombobox"
                             select new DynamicControlData
                             {
                                 // Binding path, uppercased Lookup and IsEditable handling follow
                                 // the combo-box rules: Table "T" and Column "C" give
                                 // "Tables.T.CVALUE".
                                 InternalLabelLocation = int.Parse(c.Attribute("LabelLocation").Value),
                                 Label = c.Attribute("Label").Value,
                                 LabelType = GetLabeType(c.Attribute("LabelType")),
                                 DynamicControlDataType = ControlType.AutoCompleteComboBox,
                                 DataSourcePath = "Tables." + c.Attribute("Table").Value + "." + c.Attribute("Column").Value + "VALUE",
                                 DataSource = dataSource,
                                 TableName = c.Attribute("Table").Value,
                                 ColumnName = c.Attribute("Column").Value,
                                 Lookup = c.Attribute("Lookup").Value.ToUpper(),
                                 ControlStyle = c.Attribute("ControlStyle").Value,
                                 ButtonLabelStyle = c.Attribute("ButtonLabelStyle").Value,
                                 Ordinal = Convert.ToInt32(c.Attribute("Ordinal").Value),
                                 EnableDisablePath = GetAttributeValue(c, "EnableDisablePath"),
                                 VisibleCollapsedPath = GetAttributeValue(c, "VisibleCollapsedPath"),
                                 CompleteControlSelectedPath = GetAttributeValue(c, "CompleteControlSelectedPath"),
                                 ControlWidth = GetAttributeValue(c, "ControlWidth"),
                                 //This is in here to match the textbox control version of this function, used for the dropdown list
                                 //underneath the combobox and advanced dropdown
                                 CompleteControlVisibleCollapsedPath = GetAttributeValue(c, "CompleteControlVisibleCollapsedPath"),
                                 VisibleValue = GetAttributeValue(c, "VisibleValue"),
                                 VisibleCollapsedPropertyPath = GetAttributeValue(c, "VisibleCollapsedPropertyPath"),
                                 HighlightPropertyPath = GetAttributeValue(c, "HighlightPropertyPath"),
                                 IsEditable = c.Attribute("IsEditable") != null && bool.Parse(c.Attribute("IsEditable").Value)
                             };

            // Materializes the query so attribute errors are raised within this call.
            return comboBoxes.ToList();
        }

        /// <summary>
        /// Collects text-box-label controls. These bind directly to the column with no "VALUE"
        /// suffix and set no TableName, ColumnName or Lookup. ControlStyle and ButtonLabelStyle go
        /// through GetAttributeValue rather than being read with .Value.
        /// </summary>
        private static List<DynamicControlData> GetTextboxLabelControl(XElement s, object dataSource)
        {
            // Matches Type "textboxlabel". A plain "textbox" Control is left to GetTextBoxControl,
            // since the comparison is exact equality.
            var textboxLabels = from cs in s.Elements("Controls")
                                from c in cs.Elements("Control")
                                where c.Attribute("Type").Value.ToLower() == "textboxlabel"
                                select new DynamicControlData
                                {
                                    // Table, Column, LabelLocation, Label and Ordinal are the
                                    // attributes read with .Value here. For Table "Orders" and
                                    // Column "Status", DataSourcePath is "Tables.Orders.Status".
                                    // UnitColumnLabel, LabelTextBinding and the validation
                                    // attributes are read through GetAttributeValue.
                                    InternalLabelLocation = int.Parse(c.Attribute("LabelLocation").Value),
                                    Label = c.Attribute("Label").Value,
                                    LabelType = GetLabeType(c.Attribute("LabelType")),
                                    DynamicControlDataType = ControlType.TextBoxLabel,
                                    DataSourcePath = "Tables." + c.Attribute("Table").Value + "." + c.Attribute("Column").Value,
                                    DataSource = dataSource,
                                    ControlStyle = GetAttributeValue(c, "ControlStyle"),
                                    ButtonLabelStyle = GetAttributeValue(c, "ButtonLabelStyle"),
                                    Ordinal = Convert.ToInt32(c.Attribute("Ordinal").Value),
                                    EnableDisablePath = GetAttributeValue(c, "EnableDisablePath"),
                                    CompleteControlSelectedPath = GetAttributeValue(c, "CompleteControlSelectedPath"),
                                    FieldLength = GetAttributeValue(c, "FieldLength"),
                                    ValidationType = GetAttributeValue(c, "ValidationType"),
                                    CompleteControlVisibleCollapsedPath = GetAttributeValue(c, "CompleteControlVisibleCollapsedPath"),
                                    VisibleValue = GetAttributeValue(c, "VisibleValue"),
                                    UnitColumnLabel = GetAttributeValue(c, "UnitColumnLabel"),
                                    LabelTextBinding = GetAttributeValue(c, "LabelTextBinding"),
                                    VisibleCollapsedPropertyPath = GetAttributeValue(c, "VisibleCollapsedPropertyPath"),
                                    HighlightPropertyPath = GetAttributeValue(c, "HighlightPropertyPath"),
                                    ValidationDependantPropertyPath = GetAttributeValue(c, "ValidationDependantPropertyPath")
                                };

            // Materializes the text-box labels in document order.
            return textboxLabels.ToList();
        }

        /// <summary>
        /// Collects plain text-box controls, bound like text-box labels but with extra range,
        /// height, selected-value and dependent-validation attributes.
        /// </summary>
        private static List<DynamicControlData> GetTextBoxControl(XElement s, object dataSource)
        {
            // Matches Type "textbox" in any letter case.
            var textBoxes = from cs in s.Elements("Controls")
                            from c in cs.Elements("Control")
                            where c.Attribute("Type").Value.ToLower() == "textbox"
                            select new DynamicControlData
                            {
                                // Uses the same attributes read with .Value as
                                // GetTextboxLabelControl and the same unsuffixed path,
                                // "Tables.<Table>.<Column>". MinValue and MaxValue are kept as
                                // strings from GetAttributeValue and are not parsed here. Unlike
                                // the label variant, it also reads CompleteControlSelectedValue,
                                // ControlHeight, VisibleCollapsedPath and
                                // ValidationDependantFieldLength, but not UnitColumnLabel.
                                InternalLabelLocation = int.Parse(c.Attribute("LabelLocation").Value),
                                Label = c.Attribute("Label").Value,
                                LabelType = GetLabeType(c.Attribute("LabelType")),
                                DynamicControlDataType = ControlType.TextBox,
                                DataSourcePath = "Tables." + c.Attribute("Table").Value + "." + c.Attribute("Column").Value,
                                DataSource = dataSource,
                                ControlStyle = GetAttributeValue(c, "ControlStyle"),
                                ButtonLabelStyle = GetAttributeValue(c, "ButtonLabelStyle"),
                                Ordinal = Convert.ToInt32(c.Attribute("Ordinal").Value),
                                EnableDisablePath = GetAttributeValue(c, "EnableDisablePath"),
                                CompleteControlSelectedPath = GetAttributeValue(c, "CompleteControlSelectedPath"),
                                CompleteControlSelectedValue = GetAttributeValue(c, "CompleteControlSelectedValue"),
                                FieldLength = GetAttributeValue(c, "FieldLength"),
                                ValidationType = GetAttributeValue(c, "ValidationType"),
                                MaxValue = GetAttributeValue(c, "MaxValue"),
                                MinValue = GetAttributeValue(c, "MinValue"),
                                CompleteControlVisibleCollapsedPath = GetAttributeValue(c, "CompleteControlVisibleCollapsedPath"),
                                VisibleValue = GetAttributeValue(c, "VisibleValue"),
                                ControlHeight = GetAttributeValue(c, "ControlHeight"),
                                LabelTextBinding = GetAttributeValue(c, "LabelTextBinding"),
                                VisibleCollapsedPath = GetAttributeValue(c, "VisibleCollapsedPath"),
                                VisibleCollapsedPropertyPath = GetAttributeValue(c, "VisibleCollapsedPropertyPath"),
                                HighlightPropertyPath = GetAttributeValue(c, "HighlightPropertyPath"),
                                ValidationDependantPropertyPath = GetAttributeValue(c, "ValidationDependantPropertyPath"),
                                ValidationDependantFieldLength = GetAttributeValue(c, "ValidationDependantFieldLength")
                            };

            // Materializes the text boxes so any attribute error is raised within this call.
            return textBoxes.ToList();
        }

        #endregion
    }
}
