using System;
using System.Collections.ObjectModel;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// A procedure run on a chart: the chain of protocols followed in it, one leading to the next, under one process id.
    /// </summary>
    public class ProtocolProcedureViewModel : ViewModel
    {
        #region Instance Variables
        private Guid processId;
        private ObservableCollection<ProtocolViewModel> protocols = new ObservableCollection<ProtocolViewModel>();
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the process id of the procedure.
        /// </summary>
        public Guid ProcessId
        {
            get { return this.processId; }
            set
            {
                this.processId = value;
                this.RaisePropertyChanged("ProcessId");
            }
        }

        /// <summary>
        /// Gets or sets the protocols followed, in order.
        /// </summary>
        public ObservableCollection<ProtocolViewModel> Protocols
        {
            get { return this.protocols; }
            set
            {
                this.protocols = value;
                this.RaisePropertyChanged("Protocols");
            }
        }
        #endregion
    }
}
