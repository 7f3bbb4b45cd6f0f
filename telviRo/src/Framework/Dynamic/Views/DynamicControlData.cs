using System;
using System.Windows.Input;

namespace telviRo.Framework.Dynamic.Views
{
    /// <summary>
    /// Description of one control of a dynamic page section, as the page definition gives it.
    /// The quick action figures of an action button change while the page is shown and notify.
    /// </summary>
    public class DynamicControlData : Model
    {
        #region Data members
        private string majorTitle;
        private string minorTitle;
        private DateTime? timeLast;
        private decimal procCount;
        #endregion

        #region Properties
        /// <summary>
        /// Position of the control in its section.
        /// </summary>
        public int Ordinal { get; set; }

        /// <summary>
        /// Kind of control to build.
        /// </summary>
        public ControlType DynamicControlDataType { get; set; }

        /// <summary>
        /// Where the label goes, as a LabelLocation number.
        /// </summary>
        public int InternalLabelLocation { get; set; }

        public string Label { get; set; }

        public LabelType LabelType { get; set; }

        /// <summary>
        /// Names of the styles of the control and of its label button.
        /// </summary>
        public string ControlStyle { get; set; }

        public string ButtonLabelStyle { get; set; }

        public string ControlWidth { get; set; }

        public string ControlHeight { get; set; }

        /// <summary>
        /// Horizontal alignment of the control, by name (Left, Center, Right, Stretch).
        /// </summary>
        public string ControlHorizontalAlignment { get; set; }

        public string Color { get; set; }

        /// <summary>
        /// Object the control binds to, and the binding path of its value, e.g. "Tables.PR_MAIN.COLUMNVALUE".
        /// </summary>
        public object DataSource { get; set; }

        public string DataSourcePath { get; set; }

        /// <summary>
        /// Table and column the control edits.
        /// </summary>
        public string TableName { get; set; }

        public string ColumnName { get; set; }

        /// <summary>
        /// Upper-case name of the lookup the control offers.
        /// </summary>
        public string Lookup { get; set; }

        public string DefaultValue { get; set; }

        public string FieldLength { get; set; }

        public string ValidationType { get; set; }

        public string MinValue { get; set; }

        public string MaxValue { get; set; }

        public string ValidationDependantPropertyPath { get; set; }

        public string ValidationDependantFieldLength { get; set; }

        public bool IsReadOnly { get; set; }

        public bool IsEditable { get; set; }

        public bool IsUserEntryAllowedForMultiselectTextbox { get; set; }

        /// <summary>
        /// Binding paths deciding whether the control, its section and the whole composite control are shown.
        /// </summary>
        public string VisibleCollapsedPath { get; set; }

        public string VisibleCollapsedPropertyPath { get; set; }

        public string SectionVisibilityPath { get; set; }

        public string CompleteControlVisibleCollapsedPath { get; set; }

        public string CompleteControlSelectedPath { get; set; }

        public string CompleteControlSelectedValue { get; set; }

        public string VisibleValue { get; set; }

        /// <summary>
        /// Binding path deciding whether the control is enabled.
        /// </summary>
        public string EnableDisablePath { get; set; }

        /// <summary>
        /// Highlight properties of the control's field, comma separated.
        /// </summary>
        public string HighlightPropertyPath { get; set; }

        public string LabelTextBinding { get; set; }

        public string TextBlockText { get; set; }

        public string ButtonContent { get; set; }

        public ICommand Command { get; set; }

        public string CheckBoxContent { get; set; }

        /// <summary>
        /// Raw values of the definition.
        /// </summary>
        public string IsCheckBoxChecked { get; set; }

        public string IsCheckBoxEnabled { get; set; }

        public bool IsRadioButtonChecked { get; set; }

        public string MultipleTextBoxTextColumn { get; set; }

        public string PopupDisplayName { get; set; }

        public string EMSProcedure { get; set; }

        /// <summary>
        /// Unit part of a unit control.
        /// </summary>
        public string UnitColumn { get; set; }

        public string UnitColumnLabel { get; set; }

        public string UnitColumnDataSourcePath { get; set; }

        public string UnitTypeLookup { get; set; }

        public string UnitTypeColumnDataSourcePath { get; set; }

        public string ColumnLabel { get; set; }

        /// <summary>
        /// Quick action shown by an action button ("0" for other buttons).
        /// </summary>
        public string CategoryID { get; set; }

        public string QuickActionID { get; set; }

        public ICommand ActionClicked { get; set; }

        public ICommand ShowHistory { get; set; }

        public string ProcedureCategory { get; set; }

        public string ProcedureAction { get; set; }

        public string MajorTitle
        {
            get { return this.majorTitle; }
            set { this.majorTitle = value; RaisePropertyChanged("MajorTitle"); }
        }

        public string MinorTitle
        {
            get { return this.minorTitle; }
            set { this.minorTitle = value; RaisePropertyChanged("MinorTitle"); }
        }

        public DateTime? TimeLast
        {
            get { return this.timeLast; }
            set { this.timeLast = value; RaisePropertyChanged("TimeLast"); }
        }

        public decimal ProcCount
        {
            get { return this.procCount; }
            set { this.procCount = value; RaisePropertyChanged("ProcCount"); }
        }
        #endregion
    }
}
