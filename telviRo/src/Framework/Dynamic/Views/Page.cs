using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace telviRo.Framework.Dynamic.Views
{
    /// <summary>
    /// One page of the chart, as its page definition describes it. Its visibility, enabled and
    /// checked states change while the chart is open and notify the page list.
    /// </summary>
    public class Page : Model, ILayout
    {
        #region Data members
        private bool isVisible = true;
        private bool isVisibleByConfiguration = true;
        private bool isEnabled;
        private bool isChecked;
        private int isHighlight;
        #endregion

        #region Properties
        public string PageId { get; set; }

        public string PageGroupId { get; set; }

        public string DisplayName { get; set; }

        /// <summary>
        /// "Page group > Page", shown above the page.
        /// </summary>
        public string BreadcrumbText { get; set; }

        /// <summary>
        /// True for a page built from its definition; false for a page with its own view.
        /// </summary>
        public bool IsDynamic { get; set; }

        /// <summary>
        /// Command that moves to one of the page's sections.
        /// </summary>
        public ICommand ChangeSectionCommand { get; set; }

        public LayoutData LayoutData { get; set; }

        /// <summary>
        /// The page's sections (SectionControl), by section id.
        /// </summary>
        public Dictionary<string, object> Sections { get; set; }

        public ObservableCollection<DynamicTableDefinition> Tables { get; set; }

        /// <summary>
        /// Binding path that decides whether the page is shown.
        /// </summary>
        public string VisibleCollapsedPropertyPath { get; set; }

        /// <summary>
        /// Highlight properties of the page's fields, comma separated.
        /// </summary>
        public string HighlightProperties { get; set; }

        public bool IsVisible
        {
            get { return this.isVisible; }
            set { this.isVisible = value; RaisePropertyChanged("IsVisible"); }
        }

        /// <summary>
        /// False when the service's configuration hides the page.
        /// </summary>
        public bool IsVisibleByConfiguration
        {
            get { return this.isVisibleByConfiguration; }
            set { this.isVisibleByConfiguration = value; RaisePropertyChanged("IsVisibleByConfiguration"); }
        }

        public bool IsEnabled
        {
            get { return this.isEnabled; }
            set { this.isEnabled = value; RaisePropertyChanged("IsEnabled"); }
        }

        /// <summary>
        /// True for the page shown now.
        /// </summary>
        public bool IsChecked
        {
            get { return this.isChecked; }
            set { this.isChecked = value; RaisePropertyChanged("IsChecked"); }
        }

        /// <summary>
        /// Highest highlight level of the page's fields that fail a data validation rule; 0 when
        /// none fails.
        /// </summary>
        public int IsHighlight
        {
            get { return this.isHighlight; }
            set { this.isHighlight = value; RaisePropertyChanged("IsHighlight"); }
        }
        #endregion
    }
}
