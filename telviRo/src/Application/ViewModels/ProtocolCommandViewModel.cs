using System;
using System.Windows.Input;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// A command step of a protocol's chart: a procedure or vitals to enter, or another protocol to
    /// follow. Done, skipped or put off through its command, it is saved on the chart by the
    /// controller that handles its category's events.
    /// </summary>
    public class ProtocolCommandViewModel : ProtocolStepViewModel
    {
        #region Instance Variables
        private string command;
        private string commandParameter;
        private string procedureAction;
        private int decisionProtocol;
        private string procedureComments;
        private ProtocolViewModel protocol;
        private DateTime? dateTimeWhenRecurringButtonClosed;
        private ICommand executeCommand;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the ProtocolCommandViewModel class.
        /// </summary>
        /// <param name="chart">The protocol whose chart holds the step.</param>
        public ProtocolCommandViewModel(ProtocolViewModel chart)
            : base(chart)
        {
            // The parameter is "skip" or "later" to put the step aside; anything else does it.
            this.executeCommand = new RelayCommand<object>(o => this.Execute(o.ToSafeString()));
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets what the step does: Procedure, Vitals, Protocol or Comment.
        /// </summary>
        public string Command
        {
            get { return this.command; }
            set
            {
                this.command = value;
                this.RaisePropertyChanged("Command");
            }
        }

        /// <summary>
        /// Gets or sets the procedure the step enters.
        /// </summary>
        public string CommandParameter
        {
            get { return this.commandParameter; }
            set
            {
                this.commandParameter = value;
                this.RaisePropertyChanged("CommandParameter");
            }
        }

        /// <summary>
        /// Gets or sets the action (or medication) of the procedure the step enters.
        /// </summary>
        public string ProcedureAction
        {
            get { return this.procedureAction; }
            set
            {
                this.procedureAction = value;
                this.RaisePropertyChanged("ProcedureAction");
            }
        }

        /// <summary>
        /// Gets or sets the protocol the step leads to (0 for none).
        /// </summary>
        public int DecisionProtocol
        {
            get { return this.decisionProtocol; }
            set
            {
                this.decisionProtocol = value;
                this.RaisePropertyChanged("DecisionProtocol");
            }
        }

        /// <summary>
        /// Gets or sets the comments of the step's procedure.
        /// </summary>
        public string ProcedureComments
        {
            get { return this.procedureComments; }
            set
            {
                this.procedureComments = value;
                this.RaisePropertyChanged("ProcedureComments");
            }
        }

        /// <summary>
        /// Gets or sets the protocol the step led to in the procedure.
        /// </summary>
        public ProtocolViewModel Protocol
        {
            get { return this.protocol; }
            set
            {
                this.protocol = value;
                this.RaisePropertyChanged("Protocol");
            }
        }

        /// <summary>
        /// Gets or sets when a recurring step's last entry was closed by a new one (null while
        /// open).
        /// </summary>
        public DateTime? DateTimeWhenRecurringButtonClosed
        {
            get { return this.dateTimeWhenRecurringButtonClosed; }
            set
            {
                this.dateTimeWhenRecurringButtonClosed = value;
                this.RaisePropertyChanged("DateTimeWhenRecurringButtonClosed");
            }
        }

        /// <summary>
        /// Gets the command that does the step, or with "skip" or "later" puts it aside.
        /// </summary>
        public ICommand ExecuteCommand
        {
            get { return this.executeCommand; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Shows the step as saved: in the state saved for it, its protocol saved on the chart.
        /// </summary>
        public void Save()
        {
            BlockState savedState;
            if (Enum.TryParse(this.DatabaseState, true, out savedState))
            {
                this.State = savedState;
            }

            if (this.Chart != null)
            {
                this.Chart.IsSaved = true;
            }
        }

        /// <summary>
        /// A copy of the step, as defined and not done, in another chart.
        /// </summary>
        public override ProtocolStepViewModel Clone(ProtocolViewModel chart)
        {
            return this.CopyCommandTo(new ProtocolCommandViewModel(chart));
        }

        /// <summary>
        /// Copies the definition of the command onto its copy.
        /// </summary>
        protected T CopyCommandTo<T>(T copy) where T : ProtocolCommandViewModel
        {
            this.CopyDefinitionTo(copy);
            copy.Command = this.Command;
            copy.CommandParameter = this.CommandParameter;
            copy.ProcedureAction = this.ProcedureAction;
            copy.DecisionProtocol = this.DecisionProtocol;
            copy.ProcedureComments = this.ProcedureComments;
            return copy;
        }

        /// <summary>
        /// Does the step: a step leading to another protocol asks for that protocol and follows
        /// it; any other step is handed to the controller, which enters and saves it.
        /// </summary>
        private void Execute(string action)
        {
            ProtocolCategoryViewModel category = this.Chart != null ? this.Chart.Category : null;
            if (category == null)
            {
                return;
            }

            bool isPutAside = action.Equals("skip", StringComparison.InvariantCultureIgnoreCase) || action.Equals("later", StringComparison.InvariantCultureIgnoreCase);
            if (!isPutAside && StringDeclarations.Protocol.Equals(this.Command, StringComparison.InvariantCultureIgnoreCase))
            {
                // The link is saved with the first step done in the protocol it leads to.
                ProtocolViewModel next = category.RaiseFindProtocol(this);
                if (next != null)
                {
                    ProtocolViewModel inUse = next.Category != null ? next.Category.SetProtocol(next) : next;
                    this.Protocol = inUse;
                    this.State = BlockState.Processed;
                    (inUse.Category ?? category).RaiseAddProtocol(inUse);
                }

                return;
            }

            if (category.RaiseOpenProcedure(this, isPutAside ? action : this.Command))
            {
                this.Save();
            }
        }
        #endregion
    }
}
