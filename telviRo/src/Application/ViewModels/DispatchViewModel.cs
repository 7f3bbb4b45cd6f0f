using System.Collections.ObjectModel;
using System.Windows.Input;
using telviRo.Domain;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the dispatch (CAD) page of the home screen: the dispatch calls, filtered by the unit and base chosen, and the state of the CAD link.
    /// </summary>
    public class DispatchViewModel : ViewModel
    {
        #region Instance Variables
        private string cadstatus;
        private ObservableCollection<DispatchCallDetails> dispatchCalls = new ObservableCollection<DispatchCallDetails>();
        private DispatchCallDetails selectedDispatchCallDetail;
        private ObservableCollection<LookupValue> units;
        private LookupValue selectedUnit;
        private ObservableCollection<LookupValue> bases;
        private LookupValue selectedBase;
        private ICommand refreshCommand;
        private ICommand createChartCommand;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the state of the CAD link ("Online" or "Offline").
        /// </summary>
        public string CADStatus
        {
            get { return this.cadstatus; }
            set
            {
                this.cadstatus = value;
                this.RaisePropertyChanged("CADStatus");
            }
        }

        /// <summary>
        /// Gets or sets the dispatch calls; the list is refilled in place, so a filter on its default view holds.
        /// </summary>
        public ObservableCollection<DispatchCallDetails> DispatchCalls
        {
            get { return this.dispatchCalls; }
            set
            {
                this.dispatchCalls = value;
                this.RaisePropertyChanged("DispatchCalls");
            }
        }

        /// <summary>
        /// Gets or sets the dispatch call chosen.
        /// </summary>
        public DispatchCallDetails SelectedDispatchCallDetail
        {
            get { return this.selectedDispatchCallDetail; }
            set
            {
                this.selectedDispatchCallDetail = value;
                this.RaisePropertyChanged("SelectedDispatchCallDetail");
            }
        }

        /// <summary>
        /// Gets or sets the units to filter by; the first is blank.
        /// </summary>
        public ObservableCollection<LookupValue> Units
        {
            get { return this.units; }
            set
            {
                this.units = value;
                this.RaisePropertyChanged("Units");
            }
        }

        /// <summary>
        /// Gets or sets the unit the calls are filtered by.
        /// </summary>
        public LookupValue SelectedUnit
        {
            get { return this.selectedUnit; }
            set
            {
                this.selectedUnit = value;
                this.RaisePropertyChanged("SelectedUnit");
            }
        }

        /// <summary>
        /// Gets or sets the bases to filter by; the first is blank.
        /// </summary>
        public ObservableCollection<LookupValue> Bases
        {
            get { return this.bases; }
            set
            {
                this.bases = value;
                this.RaisePropertyChanged("Bases");
            }
        }

        /// <summary>
        /// Gets or sets the base the calls are filtered by.
        /// </summary>
        public LookupValue SelectedBase
        {
            get { return this.selectedBase; }
            set
            {
                this.selectedBase = value;
                this.RaisePropertyChanged("SelectedBase");
            }
        }

        /// <summary>
        /// Gets or sets the command that reloads the calls.
        /// </summary>
        public ICommand RefreshCommand
        {
            get { return this.refreshCommand; }
            set { this.refreshCommand = value; }
        }

        /// <summary>
        /// Gets or sets the command that starts a chart from the chosen call.
        /// </summary>
        public ICommand CreateChartCommand
        {
            get { return this.createChartCommand; }
            set { this.createChartCommand = value; }
        }
        #endregion
    }
}
