using System;
using System.Linq;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// A protocol: a chart of steps (its Block is the first), followed in a procedure of a chart.
    /// </summary>
    public class ProtocolViewModel : ViewModel
    {
        #region Instance Variables
        private int id;
        private string name;
        private ProtocolCategoryViewModel category;
        private ProtocolStepViewModel block;
        private Guid processId;
        private bool isSaved;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the id of the protocol.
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
        /// Gets or sets the name of the protocol.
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
        /// Gets or sets the category of the protocol.
        /// </summary>
        public ProtocolCategoryViewModel Category
        {
            get { return this.category; }
            set
            {
                this.category = value;
                this.RaisePropertyChanged("Category");
            }
        }

        /// <summary>
        /// Gets or sets the first step of the protocol's chart.
        /// </summary>
        public ProtocolStepViewModel Block
        {
            get { return this.block; }
            set
            {
                this.block = value;
                this.RaisePropertyChanged("Block");
            }
        }

        /// <summary>
        /// Gets or sets the process id of the procedure the protocol is followed in.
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
        /// Gets or sets whether a step of the protocol has been saved on the chart.
        /// </summary>
        public bool IsSaved
        {
            get { return this.isSaved; }
            set
            {
                this.isSaved = value;
                this.RaisePropertyChanged("IsSaved");
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// A copy of the protocol with a copy of its chart, none of whose steps is done.
        /// </summary>
        /// <returns>The copy.</returns>
        public ProtocolViewModel Clone()
        {
            var copy = new ProtocolViewModel { Id = this.Id, Name = this.Name, Category = this.Category };
            if (this.Block != null)
            {
                copy.Block = CloneStep(this.Block, null, copy);
            }

            return copy;
        }

        /// <summary>
        /// Copies a step and the steps under it into another chart.
        /// </summary>
        private static ProtocolStepViewModel CloneStep(ProtocolStepViewModel step, ProtocolStepViewModel parent, ProtocolViewModel chart)
        {
            ProtocolStepViewModel copy = step.Clone(chart);
            copy.Parent = parent;
            step.Childrens.ToList().ForEach(c => copy.Childrens.Add(CloneStep(c, copy, chart)));
            return copy;
        }
        #endregion
    }
}
