using System;
using System.Collections.ObjectModel;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// A step of a protocol's chart (a decision, a comment or a command), with the steps under it,
    /// and, once saved on the chart, the row and event it was saved with.
    /// </summary>
    public abstract class ProtocolStepViewModel : ViewModel
    {
        #region Instance Variables
        private int id;
        private int parentId;
        private ProtocolStepViewModel parent;
        private string nodeType;
        private string text;
        private int height;
        private int width;
        private BlockState state;
        private decimal procedureEventId;
        private DateTime dateTimeDatabase;
        private string processId;
        private int sqlPTProtocolActionId;
        private string databaseState;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the ProtocolStepViewModel class.
        /// </summary>
        /// <param name="chart">The protocol whose chart holds the step.</param>
        protected ProtocolStepViewModel(ProtocolViewModel chart)
        {
            this.Chart = chart;
            this.Childrens = new ObservableCollection<ProtocolStepViewModel>();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the protocol whose chart holds the step.
        /// </summary>
        public ProtocolViewModel Chart { get; private set; }

        /// <summary>
        /// Gets the steps under this one.
        /// </summary>
        public ObservableCollection<ProtocolStepViewModel> Childrens { get; private set; }

        /// <summary>
        /// Gets or sets the id of the step (its button).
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
        /// Gets or sets the id of the step above (0 for the first).
        /// </summary>
        public int ParentId
        {
            get { return this.parentId; }
            set
            {
                this.parentId = value;
                this.RaisePropertyChanged("ParentId");
            }
        }

        /// <summary>
        /// Gets or sets the step above.
        /// </summary>
        public ProtocolStepViewModel Parent
        {
            get { return this.parent; }
            set
            {
                this.parent = value;
                this.RaisePropertyChanged("Parent");
            }
        }

        /// <summary>
        /// Gets or sets the button type of the step.
        /// </summary>
        public string NodeType
        {
            get { return this.nodeType; }
            set
            {
                this.nodeType = value;
                this.RaisePropertyChanged("NodeType");
            }
        }

        /// <summary>
        /// Gets or sets the text of the step.
        /// </summary>
        public string Text
        {
            get { return this.text; }
            set
            {
                this.text = value;
                this.RaisePropertyChanged("Text");
            }
        }

        /// <summary>
        /// Gets or sets the height of the step's button.
        /// </summary>
        public int Height
        {
            get { return this.height; }
            set
            {
                this.height = value;
                this.RaisePropertyChanged("Height");
            }
        }

        /// <summary>
        /// Gets or sets the width of the step's button.
        /// </summary>
        public int Width
        {
            get { return this.width; }
            set
            {
                this.width = value;
                this.RaisePropertyChanged("Width");
            }
        }

        /// <summary>
        /// Gets or sets the state of the step as shown.
        /// </summary>
        public BlockState State
        {
            get { return this.state; }
            set
            {
                this.state = value;
                this.RaisePropertyChanged("State");
            }
        }

        /// <summary>
        /// Gets or sets the event (procedure, vitals or protocol) the step was saved with.
        /// </summary>
        public decimal ProcedureEventId
        {
            get { return this.procedureEventId; }
            set
            {
                this.procedureEventId = value;
                this.RaisePropertyChanged("ProcedureEventId");
            }
        }

        /// <summary>
        /// Gets or sets the time the step was saved.
        /// </summary>
        public DateTime DateTimeDatabase
        {
            get { return this.dateTimeDatabase; }
            set
            {
                this.dateTimeDatabase = value;
                this.RaisePropertyChanged("DateTimeDatabase");
            }
        }

        /// <summary>
        /// Gets or sets the process id of the procedure the step was saved in.
        /// </summary>
        public string ProcessId
        {
            get { return this.processId; }
            set
            {
                this.processId = value;
                this.RaisePropertyChanged("ProcessId");
            }
        }

        /// <summary>
        /// Gets or sets the row the step was saved in (0 while unsaved).
        /// </summary>
        public int SqlPTProtocolActionId
        {
            get { return this.sqlPTProtocolActionId; }
            set
            {
                this.sqlPTProtocolActionId = value;
                this.RaisePropertyChanged("SqlPTProtocolActionId");
            }
        }

        /// <summary>
        /// Gets or sets the state saved for the step (a BlockState name).
        /// </summary>
        public string DatabaseState
        {
            get { return this.databaseState; }
            set
            {
                this.databaseState = value;
                this.RaisePropertyChanged("DatabaseState");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Shows the step as skipped.
        /// </summary>
        public void SetSkip()
        {
            this.State = BlockState.Skip;
        }

        /// <summary>
        /// Shows the step as put off.
        /// </summary>
        public void SetLater()
        {
            this.State = BlockState.Later;
        }

        /// <summary>
        /// A copy of the step, as defined and not done, in another chart (without the steps under
        /// it).
        /// </summary>
        /// <param name="chart">The chart of the copy.</param>
        /// <returns>The copy.</returns>
        public abstract ProtocolStepViewModel Clone(ProtocolViewModel chart);

        /// <summary>
        /// Copies the definition of the step onto its copy.
        /// </summary>
        protected T CopyDefinitionTo<T>(T copy) where T : ProtocolStepViewModel
        {
            copy.Id = this.Id;
            copy.ParentId = this.ParentId;
            copy.NodeType = this.NodeType;
            copy.Text = this.Text;
            copy.Height = this.Height;
            copy.Width = this.Width;
            copy.State = BlockState.Unprocessed;
            return copy;
        }
        #endregion
    }
}
