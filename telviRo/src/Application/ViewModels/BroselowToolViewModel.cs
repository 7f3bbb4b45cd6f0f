using System.Collections.Generic;
using System.Windows.Input;
using telviRo.Domain;
using telviRo.Framework;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the Broselow tape of the toolbox: the patient length (or weight), the colour zone they fall in and the doses and sizes listed for that colour.
    /// </summary>
    public class BroselowToolViewModel : ViewModel
    {
        #region Instance Variables
        private decimal? height;
        private decimal? weight;
        private BroselowColorModel color;
        private List<BroselowToolModel> procedures;
        private ICommand findColorCommand;
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the patient length, in cm.
        /// </summary>
        public decimal? Height
        {
            get { return this.height; }
            set
            {
                this.height = value;
                this.RaisePropertyChanged("Height");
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
        /// Gets or sets the colour zone found.
        /// </summary>
        public BroselowColorModel Color
        {
            get { return this.color; }
            set
            {
                this.color = value;
                this.RaisePropertyChanged("Color");
            }
        }

        /// <summary>
        /// Gets or sets the doses and sizes of the colour zone.
        /// </summary>
        public List<BroselowToolModel> Procedures
        {
            get { return this.procedures; }
            set
            {
                this.procedures = value;
                this.RaisePropertyChanged("Procedures");
            }
        }

        /// <summary>
        /// Gets or sets the command that finds the colour zone.
        /// </summary>
        public ICommand FindColorCommand
        {
            get { return this.findColorCommand; }
            set { this.findColorCommand = value; }
        }
        #endregion
    }
}
