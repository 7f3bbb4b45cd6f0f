using System.Collections.ObjectModel;
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// The burns assessment of a chart: how it is assessed (total body surface area or rule of nines), the
    /// kind of burn, the signs of an inhalation injury and the burnt shares of the body.
    /// </summary>
    public class BurnsAssessment : Model
    {
        #region Fields

        private bool isTotalBody;
        private bool isRuleOf9;
        private object burnType;
        private object singedNasalHair;
        private object carbonInMouth;
        private object poorVentilation;
        private string coLevel;
        private double tbsa;
        private double firstDegree;
        private double secondDegree;
        private double thirdDegree;
        private ObservableCollection<BurntArea> bodyAnteriorPosterior;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets whether the burns are assessed by the total body surface area.
        /// </summary>
        public bool IsTotalBody
        {
            get
            {
                return this.isTotalBody;
            }
            set
            {
                this.isTotalBody = value;
                this.RaisePropertyChanged("IsTotalBody");
            }
        }

        /// <summary>
        /// Gets or sets whether the burns are assessed by the rule of nines.
        /// </summary>
        public bool IsRuleOf9
        {
            get
            {
                return this.isRuleOf9;
            }
            set
            {
                this.isRuleOf9 = value;
                this.RaisePropertyChanged("IsRuleOf9");
            }
        }

        /// <summary>
        /// Gets or sets the kind of burn (a lookup value).
        /// </summary>
        public object BurnType
        {
            get
            {
                return this.burnType;
            }
            set
            {
                this.burnType = value;
                this.RaisePropertyChanged("BurnType");
            }
        }

        /// <summary>
        /// Gets or sets whether the nasal hair is singed (a lookup value).
        /// </summary>
        public object SingedNasalHair
        {
            get
            {
                return this.singedNasalHair;
            }
            set
            {
                this.singedNasalHair = value;
                this.RaisePropertyChanged("SingedNasalHair");
            }
        }

        /// <summary>
        /// Gets or sets whether there is carbon in the mouth (a lookup value).
        /// </summary>
        public object CarbonInMouth
        {
            get
            {
                return this.carbonInMouth;
            }
            set
            {
                this.carbonInMouth = value;
                this.RaisePropertyChanged("CarbonInMouth");
            }
        }

        /// <summary>
        /// Gets or sets whether the ventilation is poor (a lookup value).
        /// </summary>
        public object PoorVentilation
        {
            get
            {
                return this.poorVentilation;
            }
            set
            {
                this.poorVentilation = value;
                this.RaisePropertyChanged("PoorVentilation");
            }
        }

        /// <summary>
        /// Gets or sets the carbon monoxide level.
        /// </summary>
        public string COLevel
        {
            get
            {
                return this.coLevel;
            }
            set
            {
                this.coLevel = value;
                this.RaisePropertyChanged("COLevel");
            }
        }

        /// <summary>
        /// Gets or sets the share of the body surface burnt, in percent.
        /// </summary>
        public double TBSA
        {
            get
            {
                return this.tbsa;
            }
            set
            {
                this.tbsa = value;
                this.RaisePropertyChanged("TBSA");
            }
        }

        /// <summary>
        /// Gets or sets the share burnt to the first degree, in percent.
        /// </summary>
        public double FirstDegree
        {
            get
            {
                return this.firstDegree;
            }
            set
            {
                this.firstDegree = value;
                this.RaisePropertyChanged("FirstDegree");
            }
        }

        /// <summary>
        /// Gets or sets the share burnt to the second degree, in percent.
        /// </summary>
        public double SecondDegree
        {
            get
            {
                return this.secondDegree;
            }
            set
            {
                this.secondDegree = value;
                this.RaisePropertyChanged("SecondDegree");
            }
        }

        /// <summary>
        /// Gets or sets the share burnt to the third degree, in percent.
        /// </summary>
        public double ThirdDegree
        {
            get
            {
                return this.thirdDegree;
            }
            set
            {
                this.thirdDegree = value;
                this.RaisePropertyChanged("ThirdDegree");
            }
        }

        /// <summary>
        /// Gets or sets the burnt shares of each body area, in front and at the back.
        /// </summary>
        public ObservableCollection<BurntArea> BodyAnteriorPosterior
        {
            get
            {
                return this.bodyAnteriorPosterior;
            }
            set
            {
                this.bodyAnteriorPosterior = value;
                this.RaisePropertyChanged("BodyAnteriorPosterior");
            }
        }

        #endregion
    }
}
