/*
 * Holds one signature captured on a PDF form as properties over private fields: its row, form and
 * sequence numbers, the image bytes, a date and an enabled flag. Each setter stores the value and
 * then calls RaisePropertyChanged from Model with the property's name. No setter checks, copies or
 * derives anything.
 */
using System;
using telviRo.Framework;

namespace telviRo.Domain
{
    /// <summary>
    /// A signature captured on a PDF form.
    /// </summary>
    public class PdfSignature : Model
    {
        #region Fields

        private int signatureRowId;
        private int prid;
        private int formId;
        /// <summary>
        /// Signature and savedSignature are arrays held by reference, so the getter returns the
        /// very array that was set. Changing its bytes in place alters this object's data without
        /// any RaisePropertyChanged call. Assigning a new array is what raises one.
        /// </summary>
        private byte[] signature;
        /// <summary>
        /// Until assigned, SignatureDate is DateTime.MinValue, not null, because the type is not
        /// nullable. A reader cannot tell an unset date from that value.
        /// </summary>
        private DateTime signatureDate;
        private int sequence;
        private byte[] savedSignature;
        /// <summary>
        /// IsEnabled starts false, and the class never sets it on its own.
        /// </summary>
        private bool isEnabled;

        #endregion

        #region Properties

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

        public int FormId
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

        public byte[] SavedSignature
        {
            get
            {
                return this.savedSignature;
            }
            set
            {
                this.savedSignature = value;
                this.RaisePropertyChanged("SavedSignature");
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
