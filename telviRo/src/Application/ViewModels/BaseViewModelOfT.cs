using telviRo.Framework;
using telviRo.Framework.Dynamic.Models;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// Base for the view model of a window: the view handling of ViewModel&lt;T&gt; with the
    /// dynamic Tables, Lookups, Properties and Commands of BaseViewModel.
    /// </summary>
    /// <typeparam name="T">The view interface.</typeparam>
    public abstract class BaseViewModel<T> : ViewModel<T> where T : IView
    {
        #region Data members
        private DynamicModel tables = new DynamicModel();
        private DynamicModel lookups = new DynamicModel();
        private DynamicModel properties = new DynamicModel();
        private DynamicModel commands = new DynamicModel();
        private ChartViewModel chartModel;
        #endregion

        #region Constructors
        protected BaseViewModel(T view)
            : base(view)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// One property per table, holding a model of the row's columns.
        /// </summary>
        public DynamicModel Tables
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
        /// Computed properties (visibility, captions) added by the controller.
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
        /// The chart the window belongs to; its highlight rules run when the window's rows change.
        /// </summary>
        public ChartViewModel ChartModel
        {
            get { return this.chartModel; }
            set { this.chartModel = value; RaisePropertyChanged("ChartModel"); }
        }
        #endregion
    }
}
