using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;

using telviRo.Application.ViewModels;
using telviRo.Application.Views.Interfaces;
using telviRo.Framework.Dynamic.Views;
using JHVirtualKeyboard;
using telviRo.Presentation.Services;

namespace telviRo.Application.Views
{
    /// <summary>
    /// Chart window: the page groups on the left, the current section in the middle, and the
    /// protocol and chart defaults panels on the right. Implements <see cref="IChartView"/>; its
    /// view model makes itself the DataContext.
    /// </summary>
    public partial class ChartView : Window, IChartView, IVirtualKeyboardInjectable
    {
        public ChartView()
        {
            this.InitializeComponent();
            VirtualKeyboardService.Attach(this);
        }

        /// <summary>
        /// Set by the view model when the window is opened as a dialog of another window.
        /// </summary>
        public bool IsWithinSameProcess { get; set; }

        /// <summary>
        /// Set when the user resizes the window; cleared by the chart when it maximises a new
        /// chart.
        /// </summary>
        public bool IsWindowSizeChanged { get; set; }

        #region IVirtualKeyboardInjectable Members

        /// <summary>
        /// The focused field of this window, which the on-screen keyboard types into.
        /// </summary>
        public Control ControlToInjectInto
        {
            get { return FocusManager.GetFocusedElement(this) as Control; }
        }

        /// <summary>
        /// Caps lock of the on-screen keyboard, kept for the next time it opens.
        /// </summary>
        public bool CapsOnStatus { get; set; }

        /// <summary>
        /// Whether the on-screen keyboard is open for this window.
        /// </summary>
        public bool KeyboardVisibleStatus { get; set; }

        #endregion

        #region IChartView Members

        /// <summary>
        /// Shows the name of the selected page group above the section.
        /// </summary>
        public void SetGroupTab(string groupName)
        {
            this.groupTab.Text = groupName;
        }

        /// <summary>
        /// Scrolls the section back to its top.
        /// </summary>
        public void ResetScrollViewer()
        {
            this.chartScrollViewer.ScrollToHome();
        }

        /// <summary>
        /// Shows or hides the protocol panel.
        /// </summary>
        public void OnShowProtocol(bool isShow)
        {
            this.protocolPanel.Visibility = isShow ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Paints the left panel entry of the given page group with the given brush, e.g.
        /// "#FFC0C0C0".
        /// </summary>
        public void ChangeLeftPanelSelectedColor(string selectedHeader, string brush)
        {
            var background = (Brush)new BrushConverter().ConvertFromString(brush);
            foreach (var pageGroup in this.leftPanel.Items.OfType<PageGroup>())
            {
                var container = this.leftPanel.ItemContainerGenerator.ContainerFromItem(pageGroup) as ContentPresenter;
                if (container != null && pageGroup.DisplayName == selectedHeader)
                {
                    var expander = VisualTreeHelper.GetChildrenCount(container) > 0 ? VisualTreeHelper.GetChild(container, 0) as Expander : null;
                    if (expander != null)
                    {
                        expander.Background = background;
                    }
                }
            }
        }

        /// <summary>
        /// Shows or hides the chart defaults panel with its splitter.
        /// </summary>
        public void OnShowCBDefaults(bool isShow)
        {
            this.cbDefaultsPanel.Visibility = isShow ? Visibility.Visible : Visibility.Collapsed;
            this.cbSplitter.Visibility = this.cbDefaultsPanel.Visibility;
        }

        /// <summary>
        /// Hides the splitter beside the chart defaults panel.
        /// </summary>
        public void HideCBSplitter()
        {
            this.cbSplitter.Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Opens or closes the chart defaults over the section.
        /// </summary>
        public void OnShowCBDefaultsWindow(bool isShow)
        {
            this.cbDefaultsWindow.IsOpen = isShow;
        }

        /// <summary>
        /// Lays the window out again at its current size, as after a resize.
        /// </summary>
        public void RaiseSizeChangeEvent()
        {
            this.InvalidateMeasure();
            this.UpdateLayout();
        }

        #endregion

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.IsWindowSizeChanged = true;
        }

        /// <summary>
        /// Opening a page group shows its first visible page.
        /// </summary>
        private void PageGroup_Expanded(object sender, RoutedEventArgs e)
        {
            var model = this.DataContext as ChartViewModel;
            var pageGroup = (sender as FrameworkElement).DataContext as PageGroup;
            if (model != null && pageGroup != null && model.OnPageGroupSelection != null)
            {
                model.OnPageGroupSelection(pageGroup);
            }
        }
    }
}
