using telviRo.Framework;
using telviRo.Framework.Dynamic.Models;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// Base for the view models of chart pages and of the parts of a screen. Views bind to the
    /// dynamic Tables, Lookups, Properties and Commands the controllers fill, e.g.
    /// "Tables.PR_MAIN.PRID".
    /// </summary>
    public abstract class BaseViewModel : ViewModel
    {
        #region Data members
        private TableModelList tables = new TableModelList();
        private DynamicModel lookups = new DynamicModel();
        private DynamicModel properties = new DynamicModel();
        private DynamicModel commands = new DynamicModel();
        private ChartViewModel chartModel;
        #endregion

        #region Properties
        /// <summary>
        /// One property per table, holding a model of the row's columns.
        /// </summary>
        public TableModelList Tables
        {
            get { return this.tables; }
            set { this.tables = value; RaisePropertyChanged("Tables"); }
        }

        /// <summary>
        /// One property per lookup, holding the lookup list.
        /// </summary>
        public DynamicModel Lookups
        {
            get { return this.lookups; }
            set { this.lookups = value; RaisePropertyChanged("Lookups"); }
        }

        /// <summary>
        /// Computed properties (visibility, captions) added by the controllers. Static chart pages
        /// share the chart's instance.
        /// </summary>
        public DynamicModel Properties
        {
            get { return this.properties; }
            set { this.properties = value; RaisePropertyChanged("Properties"); }
        }

        /// <summary>
        /// One property per command, holding the ICommand.
        /// </summary>
        public DynamicModel Commands
        {
            get { return this.commands; }
            set { this.commands = value; RaisePropertyChanged("Commands"); }
        }

        /// <summary>
        /// The chart the page belongs to; its highlight rules run when the page's rows change.
        /// </summary>
        public ChartViewModel ChartModel
        {
            get { return this.chartModel; }
            set { this.chartModel = value; RaisePropertyChanged("ChartModel"); }
        }
        #endregion
    }
}
