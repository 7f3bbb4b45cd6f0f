/*
 * Builds the chart's selection and button controls from the XML layout of one section. Each
 * builder takes the section element, collects every Control child under its Controls elements
 * whose Type matches one kind, and turns it into a DynamicControlData bound to the given data
 * source. Plain and command buttons find a view model command by reflection when clicked. Action
 * buttons send taps and history requests to the concrete chart's abstract ActionCommand and
 * ShowHistory, and load their titles and last-tap time from the quick action service. Action
 * buttons with a last-tap time join a list that a single timer refreshes, and both the list and
 * the timer belong to the controller instance, so every section it builds shares them.
 */
namespace telviRo.Application.Controllers
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Xml.Linq;

    using telviRo.Application.Services.Interfaces;
    using telviRo.Application.ViewModels;
    using telviRo.Data.Repositories;
    using telviRo.Domain;
    using telviRo.Framework;
    using telviRo.Framework.Dynamic.Views;

    #endregion

    public abstract partial class DynamicChartController<T, TView> : Controller where T : BaseViewModel<TView>
        where TView : IView
    {
        /// <summary>
        /// The action buttons of every section whose time since the last tap the shared timer
        /// refreshes.
        /// </summary>
        private readonly List<DynamicControlData> timedActionButtons = new List<DynamicControlData>();

        #region Methods

        /// <summary>
        /// Builds one multiple-selection text box per matching Control. Every Control under
        /// Controls must carry a Type attribute, because the filter reads it before matching; the
        /// match is case-insensitive, so "MultipleSelectionTextBox" counts. LabelLocation, Label,
        /// Ordinal, Table, Column and Lookup are read through .Value, so each must be present, and
        /// LabelLocation and Ordinal must parse as integers, or building the section throws.
        /// </summary>
        private static List<DynamicControlData> GetMultiSelectTextBoxControls(
            XElement s, object dataSource)
        {
            // ToList runs the query at once, so a bad attribute throws here. The bound path joins
            // table and column with a VALUE suffix: Table="Vitals", Column="Pulse" gives
            // "Tables.Vitals.PulseVALUE". With no IsReadOnly attribute the box is read-only, and
            // with no IsUserEntryAllowedForMultiselectTextbox attribute user entry is off. Lookup
            // is upper-cased, and EMSProcedure takes whatever emsproceduretext holds when the
            // section is built.
            return s.Elements("Controls")
                .SelectMany(cs => cs.Elements("Control"))
                .Where(c => c.Attribute("Type").Value.ToLower() == "multipleselectiontextbox")
                .Select(
                    c =>
                    new DynamicControlData
                        {
                            InternalLabelLocation = int.Parse(c.Attribute("LabelLocation").Value),
                            Label = c.Attribute("Label").Value,
                            LabelType = GetLabeType(c.Attribute("LabelType")),
                            DynamicControlDataType = ControlType.MultipleSelectionTextBox,
                            ControlStyle = GetAttributeValue(c, "ControlStyle"),
                            ButtonLabelStyle = GetAttributeValue(c, "ButtonLabelStyle"),
                            Ordinal = Convert.ToInt32(c.Attribute("Ordinal").Value),
                            FieldLength = GetAttributeValue(c, "FieldLength"),
                            ValidationType = GetAttributeValue(c, "ValidationType"),
                            TableName = GetAttributeValue(c, "Table"),
                            DataSource = dataSource,
                            DataSourcePath = "Tables." + c.Attribute("Table").Value + "." + c.Attribute("Column").Value + "VALUE",
                            Lookup = c.Attribute("Lookup").Value.ToUpper(),
                            ColumnName = c.Attribute("Column").Value,
                            ControlWidth = GetAttributeValue(c, "ControlWidth"),
                            MultipleTextBoxTextColumn = GetAttributeValue(c, "MultipleTextBoxTextColumn"),
                            PopupDisplayName = GetAttributeValue(c, "PopUpDisplayName"),
                            VisibleCollapsedPath = GetAttributeValue(c, "VisibleCollapsedPath"),
                            VisibleCollapsedPropertyPath = GetAttributeValue(c, "VisibleCollapsedPropertyPath"),
                            HighlightPropertyPath = GetAttributeValue(c, "HighlightPropertyPath"),
                            IsReadOnly = c.Attribute("IsReadOnly") == null || bool.Parse(c.Attribute("IsReadOnly").Value),
                            IsUserEntryAllowedForMultiselectTextbox =
                                    c.Attribute("IsUserEntryAllowedForMultiselectTextbox") != null
                                    && bool.Parse(c.Attribute("IsUserEntryAllowedForMultiselectTextbox").Value),
                            EMSProcedure = emsproceduretext
                        })
                .ToList();
        }

        /// <summary>
        /// Builds multiple-selection grid boxes with the same attributes, required fields and
        /// defaults as the text box builder, except that each carries a DefaultValue taken from its
        /// attribute and no EMSProcedure.
        /// </summary>
        private static List<DynamicControlData> GetMultiSelectGridBoxControls(
            XElement s, object dataSource)
        {
            // The grid box keeps the text box's user-entry flag, which is false unless the
            // attribute is present and parses as true.
            return s.Elements("Controls")
                .SelectMany(cs => cs.Elements("Control"))
                .Where(c => c.Attribute("Type").Value.ToLower() == "multipleselectiongridbox")
                .Select(
                    c =>
                    new DynamicControlData
                        {
                            InternalLabelLocation = int.Parse(c.Attribute("LabelLocation").Value),
                            Label = c.Attribute("Label").Value,
                            LabelType = GetLabeType(c.Attribute("LabelType")),
                            DynamicControlDataType = ControlType.MultipleSelectionGridBox,
                            ControlStyle = GetAttributeValue(c, "ControlStyle"),
                            ButtonLabelStyle = GetAttributeValue(c, "ButtonLabelStyle"),
                            Ordinal = Convert.ToInt32(c.Attribute("Ordinal").Value),
                            FieldLength = GetAttributeValue(c, "FieldLength"),
                            ValidationType = GetAttributeValue(c, "ValidationType"),
                            TableName = GetAttributeValue(c, "Table"),
                            DataSource = dataSource,
                            DataSourcePath = "Tables." + c.Attribute("Table").Value + "." + c.Attribute("Column").Value + "VALUE",
                            Lookup = c.Attribute("Lookup").Value.ToUpper(),
                            ColumnName = c.Attribute("Column").Value,
                            ControlWidth = GetAttributeValue(c, "ControlWidth"),
                            MultipleTextBoxTextColumn = GetAttributeValue(c, "MultipleTextBoxTextColumn"),
                            PopupDisplayName = GetAttributeValue(c, "PopUpDisplayName"),
                            VisibleCollapsedPath = GetAttributeValue(c, "VisibleCollapsedPath"),
                            VisibleCollapsedPropertyPath = GetAttributeValue(c, "VisibleCollapsedPropertyPath"),
                            HighlightPropertyPath = GetAttributeValue(c, "HighlightPropertyPath"),
                            IsReadOnly = c.Attribute("IsReadOnly") == null || bool.Parse(c.Attribute("IsReadOnly").Value),
                            IsUserEntryAllowedForMultiselectTextbox =
                                    c.Attribute("IsUserEntryAllowedForMultiselectTextbox") != null
                                    && bool.Parse(c.Attribute("IsUserEntryAllowedForMultiselectTextbox").Value),
                            DefaultValue = GetAttributeValue(c, "DefaultValue")
                        })
                .ToList();
        }

        /// <summary>
        /// Builds pertinent grid buttons from the same attributes as the multiple-selection
        /// controls, but without the user-entry flag, DefaultValue or EMSProcedure. IsReadOnly
        /// still defaults to true when the attribute is missing.
        /// </summary>
        private static List<DynamicControlData> GetPertinentGridButtonControls(XElement s, object dataSource)
        {
            // Table, Column, Lookup, Label, LabelLocation and Ordinal must be present, as for the
            // multiple-selection builders.
            return s.Elements("Controls")
                .SelectMany(cs => cs.Elements("Control"))
                .Where(c => c.Attribute("Type").Value.ToLower() == "pertinentgridbutton")
                .Select(
                    c =>
                    new DynamicControlData
                    {
                        InternalLabelLocation = int.Parse(c.Attribute("LabelLocation").Value),
                        Label = c.Attribute("Label").Value,
                        LabelType = GetLabeType(c.Attribute("LabelType")),
                        DynamicControlDataType = ControlType.PertinentGridButton,
                        ControlStyle = GetAttributeValue(c, "ControlStyle"),
                        ButtonLabelStyle = GetAttributeValue(c, "ButtonLabelStyle"),
                        Ordinal = Convert.ToInt32(c.Attribute("Ordinal").Value),
                        FieldLength = GetAttributeValue(c, "FieldLength"),
                        ValidationType = GetAttributeValue(c, "ValidationType"),
                        TableName = GetAttributeValue(c, "Table"),
                        DataSource = dataSource,
                        DataSourcePath = "Tables." + c.Attribute("Table").Value + "." + c.Attribute("Column").Value + "VALUE",
                        Lookup = c.Attribute("Lookup").Value.ToUpper(),
                        ColumnName = c.Attribute("Column").Value,
                        ControlWidth = GetAttributeValue(c, "ControlWidth"),
                        MultipleTextBoxTextColumn = GetAttributeValue(c, "MultipleTextBoxTextColumn"),
                        PopupDisplayName = GetAttributeValue(c, "PopUpDisplayName"),
                        VisibleCollapsedPath = GetAttributeValue(c, "VisibleCollapsedPath"),
                        VisibleCollapsedPropertyPath = GetAttributeValue(c, "VisibleCollapsedPropertyPath"),
                        HighlightPropertyPath = GetAttributeValue(c, "HighlightPropertyPath"),
                        IsReadOnly = c.Attribute("IsReadOnly") == null || bool.Parse(c.Attribute("IsReadOnly").Value)
                    })
                .ToList();
        }

        /// <summary>
        /// An instance method because each button's command calls back into this controller.
        /// ControlStyle, ButtonContent, LabelLocation and Ordinal are read through .Value and must
        /// be present; buttons have no label, table or bound column.
        /// </summary>
        private List<DynamicControlData> GetButtonControl(XElement s, object dataSource)
        {
            // The click lambda keeps the Control element and reads ButtonContent again at click
            // time, so the command it runs is the button's visible content, passed to
            // OnButtonClick.
            return
                s.Elements("Controls")
                 .SelectMany(cs => cs.Elements("Control"))
                 .Where(c => c.Attribute("Type").Value.ToLower() == "button")
                 .Select(
                     c =>
                     new DynamicControlData
                         {
                             InternalLabelLocation = int.Parse(c.Attribute("LabelLocation").Value),
                             DataSource = dataSource,
                             DynamicControlDataType = ControlType.Button,
                             ControlStyle = c.Attribute("ControlStyle").Value,
                             Ordinal = Convert.ToInt32(c.Attribute("Ordinal").Value),
                             ButtonContent = c.Attribute("ButtonContent").Value,
                             EnableDisablePath = GetAttributeValue(c, "EnableDisablePath"),
                             ControlWidth = GetAttributeValue(c, "ControlWidth"),
                             Command = new RelayCommand<object>(o => this.OnButtonClick(c.Attribute("ButtonContent").Value)),
                             VisibleCollapsedPropertyPath = GetAttributeValue(c, "VisibleCollapsedPropertyPath"),
                             HighlightPropertyPath = GetAttributeValue(c, "HighlightPropertyPath")
                         })
                 .ToList();
        }

        /// <summary>
        /// Controls of Type "commandbutton" get the same ControlType.Button as plain buttons; they
        /// differ only in what a click runs: the Command attribute rather than the button content.
        /// </summary>
        private List<DynamicControlData> GetCommandButtonControl(XElement s, object dataSource)
        {
            // The Command attribute is read only inside the click lambda, so a command button
            // without it builds without error and throws only when clicked.
            return
                s.Elements("Controls")
                 .SelectMany(cs => cs.Elements("Control"))
                 .Where(c => c.Attribute("Type").Value.ToLower() == "commandbutton")
                 .Select(
                     c =>
                     new DynamicControlData
                         {
                             InternalLabelLocation = int.Parse(c.Attribute("LabelLocation").Value),
                             DataSource = dataSource,
                             DynamicControlDataType = ControlType.Button,
                             ControlStyle = c.Attribute("ControlStyle").Value,
                             Ordinal = Convert.ToInt32(c.Attribute("Ordinal").Value),
                             ButtonContent = c.Attribute("ButtonContent").Value,
                             EnableDisablePath = GetAttributeValue(c, "EnableDisablePath"),
                             ControlWidth = GetAttributeValue(c, "ControlWidth"),
                             Command =
                                     new RelayCommand<object>(o => this.OnCommandButtonClick(c.Attribute("Command").Value)),
                             VisibleCollapsedPropertyPath = GetAttributeValue(c, "VisibleCollapsedPropertyPath"),
                             HighlightPropertyPath = GetAttributeValue(c, "HighlightPropertyPath")
                         })
                 .ToList();
        }

        /// <summary>
        /// Builds action buttons, wires their tap and history commands, fills them from the quick
        /// action service and registers those with a last-tap time on the shared timer. Every
        /// action button needs a Command attribute, because both IDs test it.
        /// </summary>
        private List<DynamicControlData> GetActionButtonControl(XElement s, object dataSource)
        {
            // Only a Command of exactly "QUICKACTIONCOMMAND", case included, takes CategoryID and
            // QuickActionID from attributes. Command="QUICKACTIONCOMMAND" with QuickActionID="12"
            // gives "12"; any other command gives "0" for both.
            var actionbuttons =
                s.Elements("Controls")
                 .SelectMany(cs => cs.Elements("Control"))
                 .Where(c => c.Attribute("Type").Value.ToLower() == "actionbutton")
                 .Select(
                     c =>
                     new DynamicControlData
                         {
                             InternalLabelLocation = int.Parse(c.Attribute("LabelLocation").Value),
                             DataSource = dataSource,
                             DynamicControlDataType = ControlType.Button,
                             ControlStyle = c.Attribute("ControlStyle").Value,
                             Ordinal = Convert.ToInt32(c.Attribute("Ordinal").Value),
                             EnableDisablePath = GetAttributeValue(c, "EnableDisablePath"),
                             VisibleCollapsedPropertyPath = GetAttributeValue(c, "VisibleCollapsedPropertyPath"),
                             HighlightPropertyPath = GetAttributeValue(c, "HighlightPropertyPath"),
                             CategoryID = c.Attribute("Command").Value == "QUICKACTIONCOMMAND" ? GetAttributeValue(c, "CategoryID")
                                                  : "0",
                             QuickActionID = c.Attribute("Command").Value == "QUICKACTIONCOMMAND"
                                                 ? GetAttributeValue(c, "QuickActionID") : "0"
                         })
                 .ToList();

            // Each pass builds closures over item; since C# 5 a foreach variable is new on each
            // pass, so every button's commands act on that button's own data.
            foreach (DynamicControlData item in actionbuttons)
            {
                // A tap hands this button's data to the concrete chart's ActionCommand.
                item.ActionClicked = new RelayCommand<object>(
                        o =>
                        this.ActionCommand(item));
                // The history command hands the same data to the concrete chart's ShowHistory.
                item.ShowHistory = new RelayCommand<object>(
                        o => this.ShowHistory(item));
                // One service call per action button, keyed by the quick action ID as a decimal
                // ("12" becomes 12m, "0" becomes 0m) and the current chart's PRID. FirstOrDefault
                // keeps the first match and gives null when there is none.
                var actionbutton =
                    this.quickActionService.GetQuickActionDetailsByID(
                        Convert.ToDecimal(item.QuickActionID),
                        this.ChartDetails.PRID).FirstOrDefault();
                // With no match, the button keeps its default titles and time, is not added to the
                // timer list, and is still returned.
                if (actionbutton != null)
                {
                    item.MajorTitle = actionbutton.MajorTitle;
                    item.MinorTitle = actionbutton.MinorTitle;
                    item.TimeLast = actionbutton.TimeLast;
                    item.ProcCount = actionbutton.ProcCount;
                    item.ProcedureCategory = actionbutton.ProcedureCategory;
                    // ProcedureAction takes the major title as well, not a separate field of the
                    // quick action.
                    item.ProcedureAction = actionbutton.MajorTitle;
                    // One shared timer refreshes each listed button's time-since value. The first
                    // tick comes after 1000 ms, then one every 1000 ms, on a thread-pool thread.
                    lock (this.timedActionButtons)
                    {
                        // The lock keeps this Add and the timer's loop from overlapping; changing
                        // a List while another thread enumerates it makes the enumeration throw
                        // InvalidOperationException.
                        this.timedActionButtons.Add(item);
                    }

                    // Refreshes the new button at once, so it shows the current time since its
                    // last tap before the first tick.
                    updateTimeSince(item);
                }
            }

            // The timer is made once, for the first listed button; the buttons of later sections
            // join its list.
            if (this.threadTimer == null && this.timedActionButtons.Count > 0)
            {
                // The timer is kept in a field; a System.Threading.Timer that nothing references
                // can be garbage collected and stop firing. Its state argument is null, and the
                // callback ignores it.
                this.threadTimer = new Timer(
                    o =>
                        {
                            // Same lock as the Add above, held for the whole loop, so buttons
                            // added by a later section wait until this tick ends.
                            lock (this.timedActionButtons)
                            {
                                foreach (DynamicControlData timed in this.timedActionButtons)
                                {
                                    // Each tick re-sets TimeLast on every registered button, so
                                    // its shown time since the last tap moves forward without new
                                    // data.
                                    updateTimeSince(timed);
                                }
                            }
                        },
                    null,
                    1000,
                    1000);
            }

            // Returns every action button of the section, including those the service had no
            // details for, which show no titles and are never refreshed.
            return actionbuttons;
        }

        /// <summary>
        /// Builds check boxes. Unlike the other builders it reads no LabelLocation or LabelType.
        /// Label, Table, Column, ControlStyle and Ordinal are required. IsCheckBoxChecked and
        /// IsCheckBoxEnabled stay attribute strings here and are not parsed to booleans.
        /// </summary>
        private static List<DynamicControlData> GetCheckBox(XElement s, object dataSource)
        {
            // The bound path has the VALUE suffix: Table="Vitals", Column="Pulse" gives
            // "Tables.Vitals.PulseVALUE".
            return
                s.Elements("Controls")
                 .SelectMany(cs => cs.Elements("Control"))
                 .Where(c => c.Attribute("Type").Value.ToLower() == "checkbox")
                 .Select(
                     c =>
                     new DynamicControlData
                         {
                             Label = c.Attribute("Label").Value,
                             DataSourcePath = "Tables." + c.Attribute("Table").Value + "." + c.Attribute("Column").Value
                                              + "VALUE",
                             DataSource = dataSource,
                             TableName = c.Attribute("Table").Value,
                             ColumnName = c.Attribute("Column").Value,
                             DynamicControlDataType = ControlType.CheckBox,
                             ControlStyle = c.Attribute("ControlStyle").Value,
                             Ordinal = Convert.ToInt32(c.Attribute("Ordinal").Value),
                             CheckBoxContent = GetAttributeValue(c, "CheckBoxContent"),
                             IsCheckBoxChecked = GetAttributeValue(c, "IsCheckBoxChecked"),
                             IsCheckBoxEnabled = GetAttributeValue(c, "IsCheckBoxEnabled")
                         })
                 .ToList();
        }

        /// <summary>
        /// Builds radio buttons. LabelLocation, Label, Table, Column, Lookup, ButtonLabelStyle,
        /// ControlStyle, Ordinal and Isboolean are read through .Value and must be present.
        /// </summary>
        private static List<DynamicControlData> GetRadioButton(XElement s, object dataSource)
        {
            // IsRadioButtonChecked is a case-sensitive string test: Isboolean="true" checks the
            // button, while "True" or "1" leaves it unchecked.
            return
                s.Elements("Controls")
                 .SelectMany(cs => cs.Elements("Control"))
                 .Where(c => c.Attribute("Type").Value.ToLower() == "radiobutton")
                 .Select(
                     c =>
                     new DynamicControlData
                         {
                             InternalLabelLocation = int.Parse(c.Attribute("LabelLocation").Value),
                             Label = c.Attribute("Label").Value,
                             LabelType = GetLabeType(c.Attribute("LabelType")),
                             DataSourcePath =
                                     "Tables." + c.Attribute("Table").Value + "." + c.Attribute("Column").Value + "VALUE",
                             DataSource = dataSource,
                             Lookup = c.Attribute("Lookup").Value.ToUpper(),
                             TableName = c.Attribute("Table").Value,
                             ColumnName = c.Attribute("Column").Value,
                             DynamicControlDataType = ControlType.RadioButton,
                             ButtonLabelStyle = c.Attribute("ButtonLabelStyle").Value,
                             ControlStyle = c.Attribute("ControlStyle").Value,
                             Ordinal = Convert.ToInt32(c.Attribute("Ordinal").Value),
                             IsRadioButtonChecked = c.Attribute("Isboolean").Value == "true"
                         })
                 .ToList();
        }

        /// <summary>
        /// Builds text blocks. Their bound path has no VALUE suffix, so Table="Vitals",
        /// Column="Pulse" gives "Tables.Vitals.Pulse", not "Tables.Vitals.PulseVALUE" as for the
        /// input controls.
        /// </summary>
        private static List<DynamicControlData> GetTextBlockControl(XElement s, object dataSource)
        {
            // TextBlockText, ControlStyle, ButtonLabelStyle, Table, Column, Label, LabelLocation
            // and Ordinal must be present. The alignment attribute is reduced to a valid name by
            // GetHorizontalAlignment.
            return
                s.Elements("Controls")
                 .SelectMany(cs => cs.Elements("Control"))
                 .Where(c => c.Attribute("Type").Value.ToLower() == "textblock")
                 .Select(
                     c =>
                     new DynamicControlData
                         {
                             InternalLabelLocation = int.Parse(c.Attribute("LabelLocation").Value),
                             DataSourcePath =
                                     "Tables." + c.Attribute("Table").Value + "." + c.Attribute("Column").Value,
                             DataSource = dataSource,
                             Label = c.Attribute("Label").Value,
                             LabelType = GetLabeType(c.Attribute("LabelType")),
                             TextBlockText = c.Attribute("TextBlockText").Value,
                             DynamicControlDataType = ControlType.TextBlock,
                             ControlStyle = c.Attribute("ControlStyle").Value,
                             ButtonLabelStyle = c.Attribute("ButtonLabelStyle").Value,
                             Ordinal = Convert.ToInt32(c.Attribute("Ordinal").Value),
                             VisibleCollapsedPath = GetAttributeValue(c, "VisibleCollapsedPath"),
                             ControlHorizontalAlignment =
                                     GetHorizontalAlignment(GetAttributeValue(c, "ControlHorizontalAlignment")),
                             Color = GetAttributeValue(c, "Color"),
                             VisibleCollapsedPropertyPath = GetAttributeValue(c, "VisibleCollapsedPropertyPath"),
                             HighlightPropertyPath = GetAttributeValue(c, "HighlightPropertyPath")
                         })
                 .ToList();
        }

        /// <summary>
        /// Gets the horizontal alignment of a text block: one of the WPF alignments, Left when the
        /// attribute is missing or holds anything else.
        /// </summary>
        private static string GetHorizontalAlignment(string alignment)
        {
            // Enum.TryParse with ignoreCase true accepts any casing: "center" gives "Center" and
            // "STRETCH" gives "Stretch".
            System.Windows.HorizontalAlignment value;
            // A null or unknown value such as "middle" makes TryParse return false, which yields
            // "Left".
            return Enum.TryParse(alignment, true, out value) ? value.ToString() : System.Windows.HorizontalAlignment.Left.ToString();
        }

        /// <summary>
        /// Brings the time since the last tap of an action button up to date: setting TimeLast
        /// again raises its change, and the button shows the time from then to now.
        /// </summary>
        /// <param name="state">The action button's control data.</param>
        private static void updateTimeSince(object state)
        {
            // Takes object so it matches a timer callback's state parameter; anything that is not
            // a DynamicControlData becomes null and is ignored.
            var item = state as DynamicControlData;
            // A button whose last-tap time is unknown has nothing to count from, so it is left
            // alone.
            if (item != null && item.TimeLast.HasValue)
            {
                item.TimeLast = item.TimeLast;
            }
        }

        /// <summary>
        /// A plain button runs the chart command its content names.
        /// </summary>
        private void OnButtonClick(string buttonContent)
        {
            // The content is both the caption and the command name, so content "Show Vitals
            // Activity Command" reaches ShowVitalsActivityCommand once the spaces are removed.
            this.ExecuteViewModelCommand(buttonContent);
        }

        /// <summary>
        /// A command button runs the chart command its Command attribute names.
        /// </summary>
        private void OnCommandButtonClick(string command)
        {
            // The name comes from the Command attribute, read when the button was clicked.
            this.ExecuteViewModelCommand(command);
        }

        /// <summary>
        /// Runs the command of the view model with the given property name, e.g.
        /// ShowVitalsActivityCommand; a name the view model has no command for does nothing.
        /// </summary>
        private void ExecuteViewModelCommand(string commandName)
        {
            // A null or empty name skips the lookup. After spaces are removed, GetProperty(string)
            // finds only public properties and matches case-sensitively, so
            // "showVitalsActivityCommand" finds nothing.
            var property = string.IsNullOrEmpty(commandName) ? null : this.ViewModel.GetType().GetProperty(commandName.Replace(" ", string.Empty));
            // A property that is not an ICommand, or that holds null, yields no command, and the
            // click does nothing.
            var command = property != null ? property.GetValue(this.ViewModel, null) as System.Windows.Input.ICommand : null;
            // A command whose CanExecute(null) is false is skipped silently, so a disabled command
            // never runs from these buttons.
            if (command != null && command.CanExecute(null))
            {
                // Runs the command with a null parameter on the thread that handled the click.
                command.Execute(null);
            }
        }

        /// <summary>
        /// Counts and saves a tap on an action button of a page, as a tap on the same quick action.
        /// </summary>
        protected abstract void ActionCommand(DynamicControlData item);

        /// <summary>
        /// Shows the history of the quick action of an action button of a page.
        /// </summary>
        protected abstract void ShowHistory(DynamicControlData item);
        #endregion
    }
}
