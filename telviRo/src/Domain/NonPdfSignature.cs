/*
 * Holds one signature captured on a non-PDF form: its image bytes, the form and signature ids,
 * when it was signed, its order and whether it is enabled. Each property reads a private field.
 * Each setter stores the value and calls RaisePropertyChanged from the Model base class with the
 * property name, without comparing old and new values.
 */
using System;
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// A signature captured on a form that is not a PDF.
    /// </summary>
    public class NonPdfSignature : Model
    {
        #region Fields

        /// <summary>
        /// SignatureDate is a non-nullable DateTime, so it reads DateTime.MinValue until assigned.
        /// </summary>
        private DateTime signatureDate;
        private decimal formId;
        private decimal prid;
        /// <summary>
        /// The setter keeps the array reference it is given and the getter hands that same array
        /// back. Changing the bytes in place therefore alters the stored signature without raising
        /// any notification; assign a new array to notify.
        /// </summary>
        private byte[] signature;
        private decimal signatureId;
        private int sequence;
        private int signatureRowId;
        /// <summary>
        /// IsEnabled reads false until set, and like every field here it holds its type's default
        /// until assigned, which is 0 for the numeric ids and counters.
        /// </summary>
        private bool isEnabled;

        #endregion

        #region Properties

        public DateTime SignatureDate
        {
            get
            {
                return this.signatureDate;
            }
            set
            {
                this.signatureDate = value;
                this.RaisePropertyChanged("SignatureDate");
            }
        }

        public decimal FormId
        {
            get
            {
                return this.formId;
            }
            set
            {
                this.formId = value;
                this.RaisePropertyChanged("FormId");
            }
        }

        public decimal PRID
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

        public byte[] Signature
        {
            get
            {
                return this.signature;
            }
            set
            {
                this.signature = value;
                this.RaisePropertyChanged("Signature");
            }
        }

        public decimal SignatureId
        {
            get
            {
                return this.signatureId;
            }
            set
            {
                this.signatureId = value;
                this.RaisePropertyChanged("SignatureId");
            }
        }

        public int Sequence
        {
            get
            {
                return this.sequence;
            }
            set
            {
                this.sequence = value;
                this.RaisePropertyChanged("Sequence");
            }
        }

        public int SignatureRowId
        {
            get
            {
                return this.signatureRowId;
            }
            set
            {
                this.signatureRowId = value;
                this.RaisePropertyChanged("SignatureRowId");
            }
        }

        public bool IsEnabled
        {
            get
            {
                return this.isEnabled;
            }
            set
            {
                this.isEnabled = value;
                this.RaisePropertyChanged("IsEnabled");
            }
        }

        #endregion
    }
}
