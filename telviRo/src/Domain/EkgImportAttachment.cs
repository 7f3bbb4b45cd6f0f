/*
 * Holds one attachment entry as an id, a name and a tick state, each stored in a field and passed
 * to RaisePropertyChanged from the Model base whenever its setter runs.
 */
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// An EKG file attached to a chart.
    /// </summary>
    public class EkgImportAttachment : Model
    {
        #region Fields

        /// <summary>
        /// Reads 0 until Id is assigned.
        /// </summary>
        private decimal id;
        private string name;
        private bool isChecked;

        #endregion

        #region Properties

        public decimal Id
        {
            get
            {
                return this.id;
            }
            // The setter calls RaisePropertyChanged on every assignment without comparing old and
            // new values, so reassigning the same id still notifies.
            set
            {
                this.id = value;
                this.RaisePropertyChanged("Id");
            }
        }

        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
                this.RaisePropertyChanged("Name");
            }
        }

        /// <summary>
        /// True while the attachment is ticked in the list.
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return this.isChecked;
            }
            set
            {
                this.isChecked = value;
                this.RaisePropertyChanged("IsChecked");
            }
        }

        #endregion
    }
}
