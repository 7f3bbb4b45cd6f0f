using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// The burnt share of one body area, in front and at the back, by the rule of nines.
    /// </summary>
    public class BurntArea : Model
    {
        #region Fields

        private BurntBodyArea bodyPart;
        private double anterior;
        private double posterior;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the body area.
        /// </summary>
        public BurntBodyArea BodyPart
        {
            get
            {
                return this.bodyPart;
            }
            set
            {
                this.bodyPart = value;
                this.RaisePropertyChanged("BodyPart");
            }
        }

        /// <summary>
        /// Gets or sets the burnt share in front, in percent.
        /// </summary>
        public double Anterior
        {
            get
            {
                return this.anterior;
            }
            set
            {
                this.anterior = value;
                this.RaisePropertyChanged("Anterior");
            }
        }

        /// <summary>
        /// Gets or sets the burnt share at the back, in percent.
        /// </summary>
        public double Posterior
        {
            get
            {
                return this.posterior;
            }
            set
            {
                this.posterior = value;
                this.RaisePropertyChanged("Posterior");
            }
        }

        #endregion
    }
}
