/*
 * Holds one crew entry of a chart: record and slot ids, a level and its state, a primary or
 * secondary mark, a role, certificate details, four selected-user ids and free text. Each setter
 * stores its field and then raises a change notice with the property's name. It performs no check
 * on the value and no comparison with the old one. An entry can carry further Crew objects in
 * MultipleRoles, so entries can nest.
 */
using System.Collections.Generic;
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// A crew member of a chart: the crew slot, the member's certificate, role and primary or secondary flag.
    /// </summary>
    public class Crew : Model
    {
        #region Fields

        /// <summary>
        /// Id is a decimal, while CrewId and PRID are ints. Copying between them needs an explicit
        /// conversion, and that conversion overflows for decimal values outside the int range.
        /// </summary>
        private decimal id;
        private int crewId;
        private string crewLevel;
        private string levelState;
        private string ps;
        /// <summary>
        /// Role is a decimal that defaults to 0, so this class alone cannot tell an entry with no
        /// role apart from one whose role is 0.
        /// </summary>
        private decimal role;
        private int prid;
        /// <summary>
        /// The MultipleRoles setter replaces the whole sequence reference and raises a single
        /// notice. Adding to or removing from the sequence afterwards raises nothing from Crew. A
        /// null sequence is stored as is, so readers must check for null before enumerating.
        /// </summary>
        private IEnumerable<Crew> multipleRoles;
        /// <summary>
        /// CertificateUserExportId is an int and CertificateId is a string, and this class does not
        /// link the two. CertificateName and CertificateState are likewise plain strings stored as
        /// given.
        /// </summary>
        private int certificateUserExportId;
        private string certificateId;
        private string certificateName;
        private string certificateState;
        /// <summary>
        /// The four selected-user ids are separate decimal fields, one per slot, rather than a
        /// list. An unselected slot reads 0, and adding another slot means adding a new field and
        /// property.
        /// </summary>
        private decimal selectedCrew1User;
        private decimal selectedCrew2User;
        private decimal selectedCrew3User;
        private decimal selectedCrew4User;
        private string crewOther;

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

        public int CrewId
        {
            get
            {
                return this.crewId;
            }
            set
            {
                this.crewId = value;
                this.RaisePropertyChanged("CrewId");
            }
        }

        public string CrewLevel
        {
            get
            {
                return this.crewLevel;
            }
            set
            {
                this.crewLevel = value;
                this.RaisePropertyChanged("CrewLevel");
            }
        }

        public string LevelState
        {
            get
            {
                return this.levelState;
            }
            set
            {
                this.levelState = value;
                this.RaisePropertyChanged("LevelState");
            }
        }

        /// <summary>
        /// "P" for primary, "S" for secondary.
        /// </summary>
        public string PS
        {
            get
            {
                return this.ps;
            }
            set
            {
                // The setter accepts any string, including null, and does nothing to limit it to
                // the two marks.
                this.ps = value;
                this.RaisePropertyChanged("PS");
            }
        }

        public decimal Role
        {
            get
            {
                return this.role;
            }
            set
            {
                this.role = value;
                this.RaisePropertyChanged("Role");
            }
        }

        public int PRID
        {
            get
            {
                return this.prid;
            }
            set
            {
                this.prid = value;
                this.RaisePropertyChanged("PRID");
            }
        }

        /// <summary>
        /// The roles stored for the crew member on the chart.
        /// </summary>
        public IEnumerable<Crew> MultipleRoles
        {
            get
            {
                return this.multipleRoles;
            }
            set
            {
                this.multipleRoles = value;
                this.RaisePropertyChanged("MultipleRoles");
            }
        }

        public int CertificateUserExportId
        {
            get
            {
                return this.certificateUserExportId;
            }
            set
            {
                this.certificateUserExportId = value;
                this.RaisePropertyChanged("CertificateUserExportId");
            }
        }

        public string CertificateId
        {
            get
            {
                return this.certificateId;
            }
            set
            {
                this.certificateId = value;
                this.RaisePropertyChanged("CertificateId");
            }
        }

        public string CertificateName
        {
            get
            {
                return this.certificateName;
            }
            set
            {
                this.certificateName = value;
                this.RaisePropertyChanged("CertificateName");
            }
        }

        public string CertificateState
        {
            get
            {
                return this.certificateState;
            }
            set
            {
                this.certificateState = value;
                this.RaisePropertyChanged("CertificateState");
            }
        }

        public decimal SelectedCrew1User
        {
            get
            {
                return this.selectedCrew1User;
            }
            set
            {
                this.selectedCrew1User = value;
                this.RaisePropertyChanged("SelectedCrew1User");
            }
        }

        public decimal SelectedCrew2User
        {
            get
            {
                return this.selectedCrew2User;
            }
            set
            {
                this.selectedCrew2User = value;
                this.RaisePropertyChanged("SelectedCrew2User");
            }
        }

        public decimal SelectedCrew3User
        {
            get
            {
                return this.selectedCrew3User;
            }
            set
            {
                this.selectedCrew3User = value;
                this.RaisePropertyChanged("SelectedCrew3User");
            }
        }

        public decimal SelectedCrew4User
        {
            get
            {
                return this.selectedCrew4User;
            }
            set
            {
                this.selectedCrew4User = value;
                this.RaisePropertyChanged("SelectedCrew4User");
            }
        }

        /// <summary>
        /// CrewOther is free text with no link to the id fields. It is stored as given and stays
        /// null until it is set.
        /// </summary>
        public string CrewOther
        {
            get
            {
                return this.crewOther;
            }
            set
            {
                this.crewOther = value;
                this.RaisePropertyChanged("CrewOther");
            }
        }

        #endregion
    }
}
