/*
 * Keeps one insurance entry of a patient as settable properties, each backed by a private field.
 * Each setter writes its field first and then passes its own property name to RaisePropertyChanged
 * from Model, so a getter called during that call already returns the new value. Nothing here
 * validates, converts or links values. Ids, priority text and flags are kept exactly as assigned,
 * and setting one property never changes another.
 */
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// An insurance entry of the patient.
    /// </summary>
    public class PatientBillingDetails : Model
    {
        #region Fields

        /// <summary>
        /// The key fields and Active are decimal?, so a new instance holds null in each until
        /// assigned. Null is distinct from 0m, and readers must check for it before using .Value.
        /// </summary>
        private decimal? billingId;
        /// <summary>
        /// Active holds a number rather than a bool. Any decimal, for example 2.5m, is stored
        /// unchanged, because nothing here limits it to particular values.
        /// </summary>
        private decimal? active;
        private string company;
        private string companyCodedName;
        private string groupNumber;
        private string id;
        private string insuredName;
        /// <summary>
        /// Priority is free text. No ordering among entries is enforced here, so two entries can
        /// carry the same priority string.
        /// </summary>
        private string priority;
        private decimal? patientRecordId;
        private decimal? patientId;
        private string groupName;
        /// <summary>
        /// This starts false for every new instance and changes only by explicit assignment.
        /// Nothing in the class derives it from BillingId being null.
        /// </summary>
        private bool isNewBillingRecord;

        #endregion

        #region Properties

        public decimal? BillingId
        {
            get
            {
                return this.billingId;
            }
            set
            {
                this.billingId = value;
                // The string passed is this property's own name. Renaming the property means
                // changing this literal too, since the compiler does not check it.
                this.RaisePropertyChanged("BillingId");
            }
        }

        public decimal? Active
        {
            get
            {
                return this.active;
            }
            set
            {
                this.active = value;
                // There is no equality check. Setting Active to 1m twice gives two
                // RaisePropertyChanged calls with the same name.
                this.RaisePropertyChanged("Active");
            }
        }

        public string Company
        {
            get
            {
                return this.company;
            }
            set
            {
                this.company = value;
                this.RaisePropertyChanged("Company");
            }
        }

        public string CompanyCodedName
        {
            get
            {
                return this.companyCodedName;
            }
            set
            {
                this.companyCodedName = value;
                this.RaisePropertyChanged("CompanyCodedName");
            }
        }

        public string GroupNumber
        {
            get
            {
                return this.groupNumber;
            }
            set
            {
                this.groupNumber = value;
                this.RaisePropertyChanged("GroupNumber");
            }
        }

        public string Id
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

        public string InsuredName
        {
            get
            {
                return this.insuredName;
            }
            set
            {
                this.insuredName = value;
                this.RaisePropertyChanged("InsuredName");
            }
        }

        public string Priority
        {
            get
            {
                return this.priority;
            }
            set
            {
                this.priority = value;
                this.RaisePropertyChanged("Priority");
            }
        }

        public decimal? PatientRecordId
        {
            get
            {
                return this.patientRecordId;
            }
            set
            {
                this.patientRecordId = value;
                this.RaisePropertyChanged("PatientRecordId");
            }
        }

        public decimal? PatientId
        {
            get
            {
                return this.patientId;
            }
            set
            {
                this.patientId = value;
                this.RaisePropertyChanged("PatientId");
            }
        }

        public string GroupName
        {
            get
            {
                return this.groupName;
            }
            set
            {
                this.groupName = value;
                this.RaisePropertyChanged("GroupName");
            }
        }

        public bool IsNewBillingRecord
        {
            get
            {
                return this.isNewBillingRecord;
            }
            set
            {
                this.isNewBillingRecord = value;
                this.RaisePropertyChanged("IsNewBillingRecord");
            }
        }

        #endregion
    }
}
