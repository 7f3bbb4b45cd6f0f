using System.Windows.Input;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the infusion calculator of the toolbox: the drug amount in the bag, the bag volume, the dose ordered and the patient weight, and the pump rate worked out from them.
    /// </summary>
    public class MedicalInfusionCalculatorViewModel : ViewModel
    {
        #region Instance Variables
        private decimal? drugAmount;
        private decimal? volume;
        private decimal? doseRate;
        private decimal? weight;
        private decimal? infusionRate;
        private ICommand calculateCommand;
        private ICommand useDoseCommand;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the amount of drug in the bag, in mg.
        /// </summary>
        public decimal? DrugAmount
        {
            get { return this.drugAmount; }
            set
            {
                this.drugAmount = value;
                this.RaisePropertyChanged("DrugAmount");
            }
        }

        /// <summary>
        /// Gets or sets the volume of the bag, in ml.
        /// </summary>
        public decimal? Volume
        {
            get { return this.volume; }
            set
            {
                this.volume = value;
                this.RaisePropertyChanged("Volume");
            }
        }

        /// <summary>
        /// Gets or sets the dose ordered, in mcg/kg/min.
        /// </summary>
        public decimal? DoseRate
        {
            get { return this.doseRate; }
            set
            {
                this.doseRate = value;
                this.RaisePropertyChanged("DoseRate");
            }
        }

        /// <summary>
        /// Gets or sets the patient weight, in kg.
        /// </summary>
        public decimal? Weight
        {
            get { return this.weight; }
            set
            {
                this.weight = value;
                this.RaisePropertyChanged("Weight");
            }
        }

        /// <summary>
        /// Gets or sets the pump rate worked out, in ml/hr.
        /// </summary>
        public decimal? InfusionRate
        {
            get { return this.infusionRate; }
            set
            {
                this.infusionRate = value;
                this.RaisePropertyChanged("InfusionRate");
            }
        }

        /// <summary>
        /// Gets or sets the command that works out the pump rate.
        /// </summary>
        public ICommand CalculateCommand
        {
            get { return this.calculateCommand; }
            set { this.calculateCommand = value; }
        }

        /// <summary>
        /// Gets or sets the command that hands the pump rate to the form that opened the toolbox.
        /// </summary>
        public ICommand UseDoseCommand
        {
            get { return this.useDoseCommand; }
            set { this.useDoseCommand = value; }
        }
        #endregion
    }
}
