using telviRo.Application.Views.Interfaces;

namespace telviRo.Application.ViewModels
{
    /// <summary>
    /// View model of the pain scale window. Each scale the facility allows is made visible by the controller, which also sets the scale totals as items are chosen; the rows and lookups come through the base.
    /// </summary>
    public class PainScaleViewModel : BaseViewModel<IPainScaleView>
    {
        #region Instance Variables
        private bool isVisibleCries;
        private bool isVisibleWongBaker1;
        private bool isVisibleFLACC;
        private bool isVisiblePIPP;
        private bool isVisibleNVPS;
        private bool isVisibleWongBaker2;
        private bool isVisibleNPASS;
        private decimal? totalCriesScore;
        private decimal? totalWBFaceScore;
        private decimal? totalFLACCScore;
        private decimal? totalWBFace2Score;
        private decimal? totalPIPPScore;
        private decimal? totalNVPSScore;
        private decimal? totalNPASSScore;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the PainScaleViewModel class.
        /// </summary>
        /// <param name="view">IPainScaleView</param>
        public PainScaleViewModel(IPainScaleView view)
            : base(view)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets whether the CRIES scale is shown.
        /// </summary>
        public bool IsVisibleCries
        {
            get { return this.isVisibleCries; }
            set
            {
                this.isVisibleCries = value;
                this.RaisePropertyChanged("IsVisibleCries");
            }
        }

        /// <summary>
        /// Gets or sets whether the first Wong-Baker faces scale is shown.
        /// </summary>
        public bool IsVisibleWongBaker1
        {
            get { return this.isVisibleWongBaker1; }
            set
            {
                this.isVisibleWongBaker1 = value;
                this.RaisePropertyChanged("IsVisibleWongBaker1");
            }
        }

        /// <summary>
        /// Gets or sets whether the FLACC scale is shown.
        /// </summary>
        public bool IsVisibleFLACC
        {
            get { return this.isVisibleFLACC; }
            set
            {
                this.isVisibleFLACC = value;
                this.RaisePropertyChanged("IsVisibleFLACC");
            }
        }

        /// <summary>
        /// Gets or sets whether the PIPP scale is shown.
        /// </summary>
        public bool IsVisiblePIPP
        {
            get { return this.isVisiblePIPP; }
            set
            {
                this.isVisiblePIPP = value;
                this.RaisePropertyChanged("IsVisiblePIPP");
            }
        }

        /// <summary>
        /// Gets or sets whether the NVPS scale is shown.
        /// </summary>
        public bool IsVisibleNVPS
        {
            get { return this.isVisibleNVPS; }
            set
            {
                this.isVisibleNVPS = value;
                this.RaisePropertyChanged("IsVisibleNVPS");
            }
        }

        /// <summary>
        /// Gets or sets whether the second Wong-Baker faces scale is shown.
        /// </summary>
        public bool IsVisibleWongBaker2
        {
            get { return this.isVisibleWongBaker2; }
            set
            {
                this.isVisibleWongBaker2 = value;
                this.RaisePropertyChanged("IsVisibleWongBaker2");
            }
        }

        /// <summary>
        /// Gets or sets whether the N-PASS scale is shown.
        /// </summary>
        public bool IsVisibleNPASS
        {
            get { return this.isVisibleNPASS; }
            set
            {
                this.isVisibleNPASS = value;
                this.RaisePropertyChanged("IsVisibleNPASS");
            }
        }

        /// <summary>
        /// Gets or sets the CRIES total; null while no item is chosen.
        /// </summary>
        public decimal? TotalCriesScore
        {
            get { return this.totalCriesScore; }
            set
            {
                this.totalCriesScore = value;
                this.RaisePropertyChanged("TotalCriesScore");
            }
        }

        /// <summary>
        /// Gets or sets the first Wong-Baker faces score.
        /// </summary>
        public decimal? TotalWBFaceScore
        {
            get { return this.totalWBFaceScore; }
            set
            {
                this.totalWBFaceScore = value;
                this.RaisePropertyChanged("TotalWBFaceScore");
            }
        }

        /// <summary>
        /// Gets or sets the FLACC total.
        /// </summary>
        public decimal? TotalFLACCScore
        {
            get { return this.totalFLACCScore; }
            set
            {
                this.totalFLACCScore = value;
                this.RaisePropertyChanged("TotalFLACCScore");
            }
        }

        /// <summary>
        /// Gets or sets the second Wong-Baker faces score.
        /// </summary>
        public decimal? TotalWBFace2Score
        {
            get { return this.totalWBFace2Score; }
            set
            {
                this.totalWBFace2Score = value;
                this.RaisePropertyChanged("TotalWBFace2Score");
            }
        }

        /// <summary>
        /// Gets or sets the PIPP total.
        /// </summary>
        public decimal? TotalPIPPScore
        {
            get { return this.totalPIPPScore; }
            set
            {
                this.totalPIPPScore = value;
                this.RaisePropertyChanged("TotalPIPPScore");
            }
        }

        /// <summary>
        /// Gets or sets the NVPS total.
        /// </summary>
        public decimal? TotalNVPSScore
        {
            get { return this.totalNVPSScore; }
            set
            {
                this.totalNVPSScore = value;
                this.RaisePropertyChanged("TotalNVPSScore");
            }
        }

        /// <summary>
        /// Gets or sets the N-PASS total.
        /// </summary>
        public decimal? TotalNPASSScore
        {
            get { return this.totalNPASSScore; }
            set
            {
                this.totalNPASSScore = value;
                this.RaisePropertyChanged("TotalNPASSScore");
            }
        }
        #endregion
    }
}
