using telviRo.Domain;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// ViewModel for the Procedure
    /// </summary>
    public class ProceduresViewModel : BaseViewModel
    {
        /// <summary>
        /// Selected Procedure
        /// </summary>
        private LookupValue selectedProcedure;

        /// <summary>
        /// Gets or sets the selected Procedure.
        /// </summary>
        public LookupValue SelectedProcedure
        {
            get
            {
                return this.selectedProcedure;
            }
            set
            {
                this.selectedProcedure = value;
                // Raises change notification on every set, even when the same value is assigned
                // again.
                this.RaisePropertyChanged("SelectedProcedure");
            }
        }
    }
}
