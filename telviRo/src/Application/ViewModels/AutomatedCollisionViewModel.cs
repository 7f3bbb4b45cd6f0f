using System.Windows.Input;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the motor vehicle (automated collision) page of a chart: the vehicle fields, with the manufacturers, makes and models picked through the search window.
    /// </summary>
    public class AutomatedCollisionViewModel : BaseViewModel
    {
        #region Instance Variables
        private string vehicalMfgText;
        private string vehicalMakeText;
        private string vehicalModelText;
        private ICommand searchCommandMfg;
        private ICommand searchCommandMake;
        private ICommand searchCommandModel;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the vehicle manufacturers chosen, joined with commas.
        /// </summary>
        public string VehicalMfgText
        {
            get { return this.vehicalMfgText; }
            set
            {
                this.vehicalMfgText = value;
                this.RaisePropertyChanged("VehicalMfgText");
            }
        }

        /// <summary>
        /// Gets or sets the vehicle makes chosen, joined with commas.
        /// </summary>
        public string VehicalMakeText
        {
            get { return this.vehicalMakeText; }
            set
            {
                this.vehicalMakeText = value;
                this.RaisePropertyChanged("VehicalMakeText");
            }
        }

        /// <summary>
        /// Gets or sets the vehicle models chosen, joined with commas.
        /// </summary>
        public string VehicalModelText
        {
            get { return this.vehicalModelText; }
            set
            {
                this.vehicalModelText = value;
                this.RaisePropertyChanged("VehicalModelText");
            }
        }

        /// <summary>
        /// Gets or sets the command that searches vehicle manufacturers.
        /// </summary>
        public ICommand SearchCommandMfg
        {
            get { return this.searchCommandMfg; }
            set { this.searchCommandMfg = value; }
        }

        /// <summary>
        /// Gets or sets the command that searches vehicle makes.
        /// </summary>
        public ICommand SearchCommandMake
        {
            get { return this.searchCommandMake; }
            set { this.searchCommandMake = value; }
        }

        /// <summary>
        /// Gets or sets the command that searches vehicle models.
        /// </summary>
        public ICommand SearchCommandModel
        {
            get { return this.searchCommandModel; }
            set { this.searchCommandModel = value; }
        }
        #endregion
    }
}
