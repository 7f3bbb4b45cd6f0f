using System.Collections.ObjectModel;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// A node of the ICD-9 history tree that the search window shows: a history entry with the entries under it, expanded and shown as the search text finds its leaves.
    /// </summary>
    public class PmhxXmlNode : Model
    {
        #region Instance Variables
        private string name;
        private decimal value;
        private decimal parentId;
        private string scode;
        private decimal hidden;
        private bool isLeaf;
        private PmhxXmlNode parent;
        private ObservableCollection<PmhxXmlNode> childs;
        private bool isExpanded;
        private bool isVisible = true;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the name of the entry.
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
        /// Gets or sets the id of the entry.
        /// </summary>
        public decimal Value
        {
            get { return this.value; }
            set
            {
                this.value = value;
                this.RaisePropertyChanged("Value");
            }
        }

        /// <summary>
        /// Gets or sets the id of the entry above (0 for a root).
        /// </summary>
        public decimal ParentId
        {
            get { return this.parentId; }
            set
            {
                this.parentId = value;
                this.RaisePropertyChanged("ParentId");
            }
        }

        /// <summary>
        /// Gets or sets the code of the entry.
        /// </summary>
        public string Scode
        {
            get { return this.scode; }
            set
            {
                this.scode = value;
                this.RaisePropertyChanged("Scode");
            }
        }

        /// <summary>
        /// Gets or sets whether the entry is hidden (1).
        /// </summary>
        public decimal Hidden
        {
            get { return this.hidden; }
            set
            {
                this.hidden = value;
                this.RaisePropertyChanged("Hidden");
            }
        }

        /// <summary>
        /// Gets or sets whether the entry has no entries under it.
        /// </summary>
        public bool IsLeaf
        {
            get { return this.isLeaf; }
            set
            {
                this.isLeaf = value;
                this.RaisePropertyChanged("IsLeaf");
            }
        }

        /// <summary>
        /// Gets or sets the entry above.
        /// </summary>
        public PmhxXmlNode Parent
        {
            get { return this.parent; }
            set
            {
                this.parent = value;
                this.RaisePropertyChanged("Parent");
            }
        }

        /// <summary>
        /// Gets or sets the entries under it.
        /// </summary>
        public ObservableCollection<PmhxXmlNode> Childs
        {
            get { return this.childs; }
            set
            {
                this.childs = value;
                this.RaisePropertyChanged("Childs");
            }
        }

        /// <summary>
        /// Gets or sets whether the entries under it are shown.
        /// </summary>
        public bool IsExpanded
        {
            get { return this.isExpanded; }
            set
            {
                this.isExpanded = value;
                this.RaisePropertyChanged("IsExpanded");
            }
        }

        /// <summary>
        /// Gets or sets whether the entry is shown.
        /// </summary>
        public bool IsVisible
        {
            get { return this.isVisible; }
            set
            {
                this.isVisible = value;
                this.RaisePropertyChanged("IsVisible");
            }
        }
        #endregion
    }
}
