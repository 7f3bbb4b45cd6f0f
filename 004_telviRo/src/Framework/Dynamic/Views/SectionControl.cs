using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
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
                case ControlType.MultipleSelectionGridBox:
                case ControlType.PertinentGridButton:
                    control = Bind(Bind(new MultipleSelectionListBoxNormal { DisplayMemberPath = "Display", MaxHeight = 160 }, ItemsControl.ItemsSourceProperty, d, "Lookups." + d.Lookup), MultipleSelectionListBoxNormal.MultipleSelectItemsProperty, d, d.DataSourcePath);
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
