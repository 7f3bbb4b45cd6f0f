using System;
using System.Collections.ObjectModel;
using System.Linq;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// A protocol category: the protocols it holds as defined (ProtocolMetadata) and the copies of
    /// them in use on the chart (Protocols). The steps of its protocols reach the controller
    /// through its events: OpenProcedure when a step is done, skipped or put off, FindProtocol when
    /// a step leads to another protocol, and AddProtocol when that protocol is to be followed.
    /// </summary>
    public class ProtocolCategoryViewModel : ViewModel
    {
        #region Instance Variables
        private int id;
        private string name;
        private ObservableCollection<ProtocolViewModel> protocolMetadata = new ObservableCollection<ProtocolViewModel>();
        private ObservableCollection<ProtocolViewModel> protocols = new ObservableCollection<ProtocolViewModel>();
        #endregion

        #region Events
        /// <summary>
        /// Raised when a step of one of the category's protocols is done ("skip" and "later" put it
        /// aside); the handler answers whether the step was acted on and saved.
        /// </summary>
        public event Func<object, EventArgs<string>, bool> OpenProcedure;

        /// <summary>
        /// Raised when a protocol is to be followed; "1" adds it to the procedure.
        /// </summary>
        public event EventHandler<EventArgs<string>> AddProtocol;

        /// <summary>
        /// Raised when a step leads to another protocol; the handler gives that protocol.
        /// </summary>
        public event Func<object, EventArgs, object> FindProtocol;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the id of the category, which is also the id of its own protocol.
        /// </summary>
        public int Id
        {
            get { return this.id; }
            set
            {
                this.id = value;
                this.RaisePropertyChanged("Id");
            }
        }

        /// <summary>
        /// Gets or sets the name of the category.
        /// </summary>
        public string Name
        {
            get { return this.name; }
            set
            {
                this.name = value;
                this.RaisePropertyChanged("Name");
            }
        }

        /// <summary>
        /// Gets the protocols of the category as defined.
        /// </summary>
        public ObservableCollection<ProtocolViewModel> ProtocolMetadata
        {
            get { return this.protocolMetadata; }
        }

        /// <summary>
        /// Gets the copies of the category's protocols in use on the chart.
        /// </summary>
        public ObservableCollection<ProtocolViewModel> Protocols
        {
            get { return this.protocols; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Puts in use the category's own protocol (the one with the category's id).
        /// </summary>
        public void SetDefaultProtocol()
        {
            this.SetProtocol(this.ProtocolMetadata.FirstOrDefault(p => p.Id == this.Id));
        }

        /// <summary>
        /// Puts a protocol in use: a protocol as defined is copied (so the definition keeps no
        /// state of the chart), a copy in use is taken as it is.
        /// </summary>
        /// <param name="protocol">The protocol.</param>
        /// <returns>The protocol in use.</returns>
        public ProtocolViewModel SetProtocol(ProtocolViewModel protocol)
        {
            if (protocol == null)
            {
                return null;
            }

            ProtocolViewModel inUse = protocol;
            if (this.ProtocolMetadata.Contains(protocol))
            {
                inUse = protocol.Clone();
                this.AttachEventWithProtocol(inUse);
            }

            return inUse;
        }

        /// <summary>
        /// Makes a protocol in use one of the category's, so its steps reach the category's events.
        /// </summary>
        /// <param name="protocol">The protocol.</param>
        public void AttachEventWithProtocol(ProtocolViewModel protocol)
        {
            protocol.Category = this;
            if (!this.Protocols.Contains(protocol))
            {
                this.Protocols.Add(protocol);
            }
        }

        /// <summary>
        /// Tells the controller that a step was done, skipped ("skip") or put off ("later").
        /// </summary>
        /// <returns>True when the step was acted on and saved.</returns>
        internal bool RaiseOpenProcedure(ProtocolCommandViewModel step, string action)
        {
            return this.OpenProcedure != null && this.OpenProcedure(step, new EventArgs<string>(action));
        }

        /// <summary>
        /// Asks the controller for the protocol a step leads to.
        /// </summary>
        internal ProtocolViewModel RaiseFindProtocol(ProtocolCommandViewModel step)
        {
            return this.FindProtocol != null ? this.FindProtocol(step, EventArgs.Empty) as ProtocolViewModel : null;
        }

        /// <summary>
        /// Tells the controller to follow a protocol in the procedure.
        /// </summary>
        internal void RaiseAddProtocol(ProtocolViewModel protocol)
        {
            if (this.AddProtocol != null)
            {
                this.AddProtocol(protocol, new EventArgs<string>("1"));
            }
        }
        #endregion
    }
}
