
/*
 * Holds one medication on the patient's list as bindable properties. It derives from
 * BasePMHXMedsAllergy, which supplies the RaisePropertyChanged that each setter calls with the
 * property's name after storing the value. Coded sits beside CodedName, DoseUnit beside
 * DoseUnitName and Route beside RouteName. Each half of a pair is a separate field, so setting one
 * never updates the other. No setter validates or compares values.
 */
namespace telviRo.Domain
{
    /// <summary>
    /// A medication the patient takes.
    /// </summary>
    public class Meds : BasePMHXMedsAllergy
    {
        #region Fields

        /// <summary>
        /// MedsId, Prid and Ptid are non-nullable, so they read 0 until assigned rather than null.
        /// </summary>
        private int medsId;
        private decimal prid;
        private decimal ptid;
        /// <summary>
        /// MedName is free text kept apart from Coded, and nothing here checks that the two agree.
        /// </summary>
        private string medName;
        private decimal? coded;
        private string codedName;
        /// <summary>
        /// Dose is a nullable decimal, so an unset dose stays null and is distinct from a dose of
        /// 0.
        /// </summary>
        private decimal? dose;
        /// <summary>
        /// DoseUnit and Route are nullable decimals paired with DoseUnitName and RouteName, which a
        /// caller has to fill in alongside them.
        /// </summary>
        private decimal? doseUnit;
        private string doseUnitName;
        private decimal? route;
        private string routeName;

        #endregion

        #region Properties

        public int MedsId
        {
            get
            {
                return this.medsId;
            }
            set
            {
                this.medsId = value;
                this.RaisePropertyChanged("MedsId");
            }
        }

        public decimal Prid
        {
            get
            {
                return this.prid;
            }
            set
            {
                this.prid = value;
                this.RaisePropertyChanged("Prid");
            }
        }

        public decimal Ptid
        {
            get
            {
                return this.ptid;
            }
            set
            {
                this.ptid = value;
                this.RaisePropertyChanged("Ptid");
            }
        }

        public string MedName
        {
            get
            {
                return this.medName;
            }
            set
            {
                this.medName = value;
                this.RaisePropertyChanged("MedName");
            }
        }

        public decimal? Coded
        {
            get
            {
                return this.coded;
            }
            set
            {
                this.coded = value;
                this.RaisePropertyChanged("Coded");
            }
        }

        public string CodedName
        {
            get
            {
                return this.codedName;
            }
            set
            {
                this.codedName = value;
                this.RaisePropertyChanged("CodedName");
            }
        }

        public decimal? Dose
        {
            get
            {
                return this.dose;
            }
            set
            {
                this.dose = value;
                this.RaisePropertyChanged("Dose");
            }
        }

        public decimal? DoseUnit
        {
            get
            {
                return this.doseUnit;
            }
            set
            {
                this.doseUnit = value;
                // Raised even when the same unit is assigned again, because the setter makes no
                // comparison.
                this.RaisePropertyChanged("DoseUnit");
            }
        }

        public string DoseUnitName
        {
            get
            {
                return this.doseUnitName;
            }
            set
            {
                this.doseUnitName = value;
                this.RaisePropertyChanged("DoseUnitName");
            }
        }

        public decimal? Route
        {
            get
            {
                return this.route;
            }
            set
            {
                this.route = value;
                this.RaisePropertyChanged("Route");
            }
        }

        public string RouteName
        {
            get
            {
                return this.routeName;
            }
            set
            {
                this.routeName = value;
                this.RaisePropertyChanged("RouteName");
            }
        }

        #endregion
    }
}
