
/*
 * Holds one past medical history entry, or one node of the ICD9 tree, as bindable properties. It
 * derives from BasePMHXMedsAllergy, which supplies the RaisePropertyChanged that each setter calls
 * with the property name after storing the value. No setter validates, compares or derives a
 * value. Whatever ParentId or Hidden refer to is therefore kept consistent only by whoever sets
 * them.
 */
namespace telviRo.Domain
{
    /// <summary>
    /// A past medical history entry, or a diagnosis code of the ICD9 tree.
    /// </summary>
    public class PMHX : BasePMHXMedsAllergy
    {
        #region Fields

        /// <summary>
        /// PmhxId and Icd9Id are separate int fields that read 0 until assigned, and setting one
        /// does not touch the other.
        /// </summary>
        private int pmhxId;
        private int icd9Id;
        /// <summary>
        /// Icd9Type is plain text, so values other than those in its summary are accepted
        /// unchecked.
        /// </summary>
        private string icd9Type;
        private decimal prid;
        /// <summary>
        /// EventId is nullable and reads null until assigned.
        /// </summary>
        private decimal? eventId;
        /// <summary>
        /// ParentId is a non-nullable decimal, so it can never be null and reads 0 until set.
        /// </summary>
        private decimal parentId;
        /// <summary>
        /// Hidden is a decimal rather than a bool, so any number can be stored in it.
        /// </summary>
        private decimal hidden;
        private string scode;

        #endregion

        #region Properties

        public int PmhxId
        {
            get
            {
                return this.pmhxId;
            }
            set
            {
                this.pmhxId = value;
                this.RaisePropertyChanged("PmhxId");
            }
        }

        public int Icd9Id
        {
            get
            {
                return this.icd9Id;
            }
            set
            {
                this.icd9Id = value;
                this.RaisePropertyChanged("Icd9Id");
            }
        }

        /// <summary>
        /// "T", "S" or "F": where the code was chosen.
        /// </summary>
        public string Icd9Type
        {
            get
            {
                return this.icd9Type;
            }
            set
            {
                this.icd9Type = value;
                this.RaisePropertyChanged("Icd9Type");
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

        public decimal ParentId
        {
            get
            {
                return this.parentId;
            }
            set
            {
                this.parentId = value;
                this.RaisePropertyChanged("ParentId");
            }
        }

        public decimal Hidden
        {
            get
            {
                return this.hidden;
            }
            set
            {
                this.hidden = value;
                this.RaisePropertyChanged("Hidden");
            }
        }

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

        #endregion
    }
}
