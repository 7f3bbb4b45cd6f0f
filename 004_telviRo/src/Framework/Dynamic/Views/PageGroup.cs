using System.Collections.ObjectModel;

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
        #endregion
    }
}
