using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using telviRo.Application;
using telviRo.Domain;
using telviRo.Presentation.UserControls;

namespace telviRo.Framework.Dynamic.Views
{
    /// <summary>
    /// One section of a dynamic chart page. Its items are the descriptions of the section's
    /// controls; each is shown as its label and the control its type names, bound to the
    /// description's DataSource through its binding paths ("Tables.PR_MAIN.UNIT_IDVALUE",
    /// "Lookups.UNIT", "Properties.ISSHIFTVISIBLE").
    /// </summary>
    public class SectionControl : ItemsControl
    {
        #region Data members
        private static readonly IValueConverter VisibleWhenTrue = new BooleanToVisibilityConverter();
        private List<DynamicControlData> controls;
        #endregion

        #region Properties
        public string SectionId { get; set; }

        /// <summary>
        /// The descriptions of the section's controls, shown in list order (the page builder
        /// sorts them by Ordinal).
        /// </summary>
        public List<DynamicControlData> Controls
        {
            get { return this.controls; }
            set
            {
                this.controls = value;
                this.ItemsSource = value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Shows the control a description stands for in place of the description.
        /// </summary>
        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            var data = item as DynamicControlData;
            var presenter = element as ContentPresenter;
            if (data != null && presenter != null)
            {
                presenter.Content = CreateControl(data);
            }
        }

        private static FrameworkElement CreateControl(DynamicControlData d)
        {
            FrameworkElement control;
            switch (d.DynamicControlDataType)
            {
                case ControlType.TextBox:
                case ControlType.TextBoxLabel:
                case ControlType.DateTime:
                    control = Bind(new TextBox { IsReadOnly = d.IsReadOnly, MinWidth = 160 }, TextBox.TextProperty, d, d.DataSourcePath);
                    break;
                case ControlType.ComboBox:
                case ControlType.AutoCompleteComboBox:
                case ControlType.PertinentSingleSelect:
                case ControlType.RadioButton:
                    control = Bind(Bind(new ComboBox { DisplayMemberPath = "Display", MinWidth = 160 }, ItemsControl.ItemsSourceProperty, d, "Lookups." + d.Lookup), Selector.SelectedItemProperty, d, d.DataSourcePath);
                    break;
                case ControlType.ListBox:
                case ControlType.MultipleSelectionTextBox:
                    control = Bind(Bind(new MultipleSelectionListBoxNormal { DisplayMemberPath = "Display", MaxHeight = 160 }, ItemsControl.ItemsSourceProperty, d, "Lookups." + d.Lookup), MultipleSelectionListBoxNormal.MultipleSelectItemsProperty, d, d.DataSourcePath);
                    break;
                case ControlType.MultipleSelectionGridBox:
                case ControlType.PertinentGridButton:
                    control = GridBox(d);
                    break;
                case ControlType.UnitControl:
                    var unit = new StackPanel { Orientation = Orientation.Horizontal };
                    unit.Children.Add(Bind(new TextBox { MinWidth = 80 }, TextBox.TextProperty, d, "Tables." + d.TableName + "." + d.ColumnName));
                    unit.Children.Add(Bind(Bind(new ComboBox { DisplayMemberPath = "Display", MinWidth = 80 }, ItemsControl.ItemsSourceProperty, d, "Lookups." + d.UnitTypeLookup), Selector.SelectedItemProperty, d, d.UnitTypeColumnDataSourcePath));
                    control = unit;
                    break;
                case ControlType.CheckBox:
                    control = Bind(new CheckBox { Content = d.CheckBoxContent }, ToggleButton.IsCheckedProperty, d, d.DataSourcePath);
                    break;
                case ControlType.Button:
                    return Visible(new Button { Content = d.ButtonContent, Command = d.Command, HorizontalAlignment = HorizontalAlignment.Left, Margin = new Thickness(2) }, d);
                case ControlType.Divider:
                    return Visible(new TextBlock { Text = d.Label, FontWeight = FontWeights.Bold, Margin = new Thickness(0, 8, 0, 2) }, d);
                case ControlType.TextBlock:
                    var text = new TextBlock { Text = d.TextBlockText, TextWrapping = TextWrapping.Wrap };
                    return Visible(string.IsNullOrEmpty(d.LabelTextBinding) ? text : Bind(text, TextBlock.TextProperty, d, d.LabelTextBinding), d);
                default:
                    return new TextBlock();
            }

            if (!string.IsNullOrEmpty(d.EnableDisablePath))
            {
                Bind(control, UIElement.IsEnabledProperty, d, d.EnableDisablePath);
            }

            var row = new StackPanel { Margin = new Thickness(0, 1, 0, 1) };
            row.Orientation = d.InternalLabelLocation == (int)LabelLocation.Left || d.InternalLabelLocation == (int)LabelLocation.Right ? Orientation.Horizontal : Orientation.Vertical;
            var label = new TextBlock { Text = d.Label ?? d.ButtonContent, MinWidth = row.Orientation == Orientation.Horizontal ? 140 : 0, VerticalAlignment = VerticalAlignment.Center };
            if (d.InternalLabelLocation != (int)LabelLocation.None && d.InternalLabelLocation != (int)LabelLocation.Right && d.InternalLabelLocation != (int)LabelLocation.Bottom)
            {
                row.Children.Add(label);
            }

            row.Children.Add(control);
            if (d.InternalLabelLocation == (int)LabelLocation.Right || d.InternalLabelLocation == (int)LabelLocation.Bottom)
            {
                row.Children.Add(label);
            }

            return Visible(row, d);
        }

        /// <summary>
        /// The grid box shows the choices its table's row holds as GRIDBOXTABLE (MultiSelectionTable
        /// items, which the grid-box saves read), each with a check box per flag the save reads:
        /// Primary, Secondary and Other, or Present and NotPresent for the pertinent button. A click
        /// hands the row the list anew, which starts the save; the save's new list comes back
        /// through the same binding. A table without GRIDBOXTABLE (the pertinent lists while the
        /// service keeps no pertinent negatives) shows the lookup's list, whose picks the save reads
        /// from the column as values joined with ";".
        /// </summary>
        private static FrameworkElement GridBox(DynamicControlData d)
        {
            var choice = new FrameworkElementFactory(typeof(StackPanel));
            choice.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            var name = new FrameworkElementFactory(typeof(TextBlock));
            name.SetValue(FrameworkElement.MinWidthProperty, 160.0);
            name.SetBinding(TextBlock.TextProperty, new Binding("Name"));
            choice.AppendChild(name);
            foreach (string flag in d.DynamicControlDataType == ControlType.PertinentGridButton ? new[] { "Present", "NotPresent" } : new[] { "Primary", "Secondary", "Other" })
            {
                var check = new FrameworkElementFactory(typeof(CheckBox));
                check.SetValue(ContentControl.ContentProperty, flag);
                check.SetBinding(ToggleButton.IsCheckedProperty, new Binding(flag));
                choice.AppendChild(check);
            }

            var grid = new ListBox { ItemTemplate = new DataTemplate { VisualTree = choice }, MaxHeight = 160 };
            grid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("Tables." + d.TableName + "." + PropertyStringDeclarations.GRIDBOXTABLE) { Source = d.DataSource, Mode = BindingMode.TwoWay });
            if (grid.ItemsSource != null)
            {
                grid.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((s, e) => grid.SetCurrentValue(ItemsControl.ItemsSourceProperty, grid.ItemsSource.Cast<MultiSelectionTable>().ToArray())));
                return grid;
            }

            var list = Bind(new MultipleSelectionListBoxNormal { DisplayMemberPath = "Display", MaxHeight = 160 }, ItemsControl.ItemsSourceProperty, d, "Lookups." + d.Lookup);
            var chosen = new MultiBinding { Converter = new LookupValuesConverter(), Mode = BindingMode.TwoWay };
            chosen.Bindings.Add(new Binding("Tables." + d.TableName + "." + d.ColumnName) { Source = d.DataSource });
            chosen.Bindings.Add(new Binding("Lookups." + d.Lookup) { Source = d.DataSource });
            list.SetBinding(MultipleSelectionListBoxNormal.MultipleSelectItemsProperty, chosen);
            return list;
        }

        /// <summary>
        /// Shows the element only while the description's visibility path reads true.
        /// </summary>
        private static FrameworkElement Visible(FrameworkElement element, DynamicControlData d)
        {
            string path = string.IsNullOrEmpty(d.VisibleCollapsedPropertyPath) ? d.VisibleCollapsedPath : d.VisibleCollapsedPropertyPath;
            if (!string.IsNullOrEmpty(path))
            {
                element.SetBinding(UIElement.VisibilityProperty, new Binding(path) { Source = d.DataSource, Converter = VisibleWhenTrue });
            }

            return element;
        }

        private static T Bind<T>(T element, DependencyProperty property, DynamicControlData d, string path) where T : FrameworkElement
        {
            element.SetBinding(property, new Binding(path) { Source = d.DataSource, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            return element;
        }
        #endregion
    }
}
