using System.Collections.ObjectModel;
using System.Linq;

namespace telviRo.Framework.Dynamic.Views
{
    /// <summary>
    /// A group of chart pages, shown as one entry of the chart's page tree.
    /// </summary>
    public class PageGroup : Model
    {
        #region Data members
        private bool isVisible;
        private bool isSelected;
        private bool isExpanded;
        private int isHighlight;
        #endregion

        #region Properties
        public string PageGroupId { get; set; }

        public string DisplayName { get; set; }

        public ObservableCollection<Page> Pages { get; set; }

        /// <summary>
        /// The tables of all the group's pages.
        /// </summary>
        public ObservableCollection<DynamicTableDefinition> Tables { get; set; }

        public bool IsVisible
        {
            get { return this.isVisible; }
            set { this.isVisible = value; RaisePropertyChanged("IsVisible"); }
        }

        public bool IsSelected
        {
            get { return this.isSelected; }
            set { this.isSelected = value; RaisePropertyChanged("IsSelected"); }
        }

        public bool IsExpanded
        {
            get { return this.isExpanded; }
            set { this.isExpanded = value; RaisePropertyChanged("IsExpanded"); }
        }

        /// <summary>
        /// Highest highlight level of the group's shown pages.
        /// </summary>
        public int IsHighlight
        {
            get { return this.isHighlight; }
            set { this.isHighlight = value; RaisePropertyChanged("IsHighlight"); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Takes the highest highlight level of the group's shown pages, after the pages' levels
        /// were worked out. The group shown now (currentPageGroup) is set the same way, so its
        /// entry in the page tree agrees with its pages.
        /// </summary>
        public void SetHighlightStatus(string currentPageGroup)
        {
            this.IsHighlight = this.Pages == null ? 0 : this.Pages.Where(p => p.IsVisible && p.IsVisibleByConfiguration).Select(p => p.IsHighlight).DefaultIfEmpty(0).Max();
        }
        #endregion
    }
}
