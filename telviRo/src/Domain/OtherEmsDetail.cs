/*
 * Describes one other EMS agency recorded at a scene as a bindable set of properties. Each setter
 * stores its value in the matching field and calls RaisePropertyChanged from the Model base class
 * with the property name. No setter validates, compares or derives anything. The numeric
 * TypeofService and the text Type_of_service_Name are held apart, so a caller must set both for
 * them to agree.
 */
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// An other EMS agency at the scene.
    /// </summary>
    public class OtherEmsDetail : Model
    {
        #region Fields

        /// <summary>
        /// Id is a decimal and SqlId a separate int, and setting one leaves the other unchanged.
        /// </summary>
        private decimal id;
        private string name;
        /// <summary>
        /// Scode is plain text, so values other than those described on the property can be stored,
        /// and nothing here checks it.
        /// </summary>
        private string scode;
        private decimal prid;
        /// <summary>
        /// EventId, TypeofService, Coded and UnitId are nullable decimals that read null until
        /// assigned, which keeps an unset value distinct from 0.
        /// </summary>
        private decimal? eventId;
        /// <summary>
        /// AgencyNumber is text, so leading zeros or letters are kept exactly as assigned.
        /// </summary>
        private string agencyNumber;
        /// <summary>
        /// Type_of_service_Name is a text field separate from TypeofService, and assigning either
        /// leaves the other as it was.
        /// </summary>
        private string type_of_service_Name;
        private decimal? typeofService;
        private int sqlId;
        private decimal? coded;
        /// <summary>
        /// EmsName and Name are separate strings, and neither is filled from the other.
        /// </summary>
        private string emsName;
        private decimal? unitId;

        #endregion

        #region Properties

        public decimal Id
        {
            get
            {
                return this.id;
            }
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
        /// "u" for a unit, "e" for an agency entered by hand.
        /// </summary>
        public string Scode
        {
            get
            {
                return this.scode;
            }
            set
            {
                this.scode = value;
                this.RaisePropertyChanged("Scode");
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

        public decimal? EventId
        {
            get
            {
                return this.eventId;
            }
            set
            {
                this.eventId = value;
                this.RaisePropertyChanged("EventId");
            }
        }

        public string AgencyNumber
        {
            get
            {
                return this.agencyNumber;
            }
            set
            {
                this.agencyNumber = value;
                this.RaisePropertyChanged("AgencyNumber");
            }
        }

        public string Type_of_service_Name
        {
            get
            {
                return this.type_of_service_Name;
            }
            set
            {
                this.type_of_service_Name = value;
                this.RaisePropertyChanged("Type_of_service_Name");
            }
        }

        public decimal? TypeofService
        {
            get
            {
                return this.typeofService;
            }
            set
            {
                this.typeofService = value;
                this.RaisePropertyChanged("TypeofService");
            }
        }

        public int SqlId
        {
            get
            {
                return this.sqlId;
            }
            set
            {
                this.sqlId = value;
                this.RaisePropertyChanged("SqlId");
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

        public string EmsName
        {
            get
            {
                return this.emsName;
            }
            set
            {
                this.emsName = value;
                this.RaisePropertyChanged("EmsName");
            }
        }

        public decimal? UnitId
        {
            get
            {
                return this.unitId;
            }
            set
            {
                this.unitId = value;
                this.RaisePropertyChanged("UnitId");
            }
        }

        #endregion
    }
}
